using System;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A field holding the ID of an entity record, chosen with the entity's selector and shown
    /// through its formatter.
    /// </summary>
    [ConfigDisplayName("Сущность")]
    [ConfigDescription("Поле со ссылкой на запись сущности")]
    public class DataFieldEntity : DataField
    {
        private IEntityManager _entityManager;

        public DataFieldEntity()
        {
            ValueType = GingerValueType.Entity;
        }

        [Configurable(typeof(ConfigEntityInfo))]
        public int EntityID { get; set; }

        /// <summary>
        /// The choice is made from a drop-down list of all the entity's records.
        /// </summary>
        [Configurable]
        public bool ShowAsList { get; set; }

        /// <summary>
        /// The entity's manager, found through the field set's application manager.
        /// </summary>
        public IEntityManager EntityManager
        {
            get
            {
                if (_entityManager == null && EntityID > 0 && FieldSet != null && FieldSet.AppManager != null)
                {
                    _entityManager = FieldSet.AppManager.GetEntityManager(EntityID);
                }
                return _entityManager;
            }
            set { _entityManager = value; }
        }

        public override bool IsEntity
        {
            get { return true; }
        }

        public override bool IsSimpleListValues
        {
            get { return ShowAsList && EntityManager != null; }
        }

        public override Type DataType
        {
            get { return Column != null ? Column.DataType : typeof(int); }
        }

        public override CompaundSelectType GetCompaundSelectorType()
        {
            return CompaundSelectType.Entity;
        }

        public override int GetSelectorEntityID()
        {
            return EntityID;
        }

        protected override IGingerFormatter GetFormatter()
        {
            IEntityManager manager = EntityManager;
            return manager == null ? null : manager.Formatter;
        }
    }
}
