using System.Collections.Generic;
using System.Data;

namespace GingerCore
{
    /// <summary>
    /// The values a row sends to the application's global context: one per field marked
    /// IsAppContextSender, by field name and, for fields that select an entity, by entity ID.
    /// </summary>
    public class GingerEntityContext : GingerContext
    {
        private readonly Dictionary<int, object> _entityValues = new Dictionary<int, object>();

        public GingerEntityContext()
        {
        }

        public GingerEntityContext(DataFieldSet fields, DataRow row)
        {
            if (fields == null || row == null)
            {
                return;
            }
            foreach (DataField field in fields.GetAppContextSenderFields())
            {
                object value = field.GetKeyValue(field.GetValue(row));
                Add(field.FieldName, value);
                int entityID = field.GetSelectorEntityID();
                if (entityID > 0)
                {
                    _entityValues[entityID] = value;
                }
            }
        }

        public int[] EntityIDs
        {
            get { return new List<int>(_entityValues.Keys).ToArray(); }
        }

        public bool ContainsEntity(int entityID)
        {
            return _entityValues.ContainsKey(entityID);
        }

        public object GetEntityValue(int entityID)
        {
            return _entityValues.TryGetValue(entityID, out object value) ? value : null;
        }

        public void AddEntityValue(int entityID, object value)
        {
            _entityValues[entityID] = value;
        }
    }
}
