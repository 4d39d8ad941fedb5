/*
 * Stores a set of record IDs of one entity as delimited text and shows it as the records' display
 * names. GetIDs parses the stored text, ToValue writes IDs back in the ';' form, and
 * GetDisplayValue turns each parsed ID into a name. The names come from the entity manager that
 * the EntityManager property looks up lazily from the field set's application manager and
 * EntityID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A text field holding a list of entity record IDs, "3;7;12", shown by the records' names.
    /// </summary>
    [ConfigDisplayName("Список записей сущности")]
    [ConfigDescription("Текстовое поле со списком ссылок на записи сущности")]
    public class DataFieldStringEntityIDCollection : DataField
    {
        /// <summary>
        /// Cache for EntityManager; stays null until a lookup succeeds or a caller sets it.
        /// </summary>
        private IEntityManager _entityManager;

        public DataFieldStringEntityIDCollection()
        {
            ValueType = GingerValueType.Text;
            EditRule = DataFieldEditRule.SelectListFromCollection;
        }

        [Configurable(typeof(ConfigEntityInfo))]
        public int EntityID { get; set; }

        public IEntityManager EntityManager
        {
            get
            {
                // The lookup needs a positive EntityID and an attached field set with an
                // application manager. A null result is retried on the next read, while a found
                // manager is kept until it is replaced through the setter.
                if (_entityManager == null && EntityID > 0 && FieldSet != null && FieldSet.AppManager != null)
                {
                    _entityManager = FieldSet.AppManager.GetEntityManager(EntityID);
                }
                return _entityManager;
            }
            set { _entityManager = value; }
        }

        public override int GetSelectorEntityID()
        {
            return EntityID;
        }

        public int[] GetIDs(object value)
        {
            List<int> ids = new List<int>();
            // Both ';' and ',' separate IDs and empty parts are dropped, so "3; 7,,3" gives the
            // parts "3", " 7" and "3".
            foreach (string part in ValueUtils.ValueToString(value).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int id = ValueUtils.ValueAsInteger(part.Trim(), 0);
                // Parts that read as 0 (the default passed) and repeats are skipped, keeping
                // first-seen order, so the example above yields [3, 7].
                if (id != 0 && !ids.Contains(id))
                {
                    ids.Add(id);
                }
            }
            return ids.ToArray();
        }

        public string ToValue(IEnumerable<int> ids)
        {
            StringBuilder sb = new StringBuilder();
            foreach (int id in ids)
            {
                // The separator goes only between items: [3, 7] gives "3;7", and an empty sequence
                // gives an empty string.
                if (sb.Length > 0)
                {
                    sb.Append(';');
                }
                sb.Append(id);
            }
            return sb.ToString();
        }

        public override string GetDisplayValue(object value)
        {
            IEntityManager manager = EntityManager;
            // Without a manager or formatter, or when the field is formatable, the base text is
            // shown instead of names.
            if (manager == null || manager.Formatter == null || IsFormatable)
            {
                return base.GetDisplayValue(value);
            }
            StringBuilder sb = new StringBuilder();
            foreach (int id in GetIDs(value))
            {
                if (sb.Length > 0)
                {
                    // Names are joined with ", " for display, while ToValue stores IDs with ';'.
                    sb.Append(", ");
                }
                sb.Append(manager.Formatter.GetDisplayValue(id));
            }
            return sb.ToString();
        }
    }
}
