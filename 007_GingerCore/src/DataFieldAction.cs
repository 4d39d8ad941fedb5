using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A button or link column that runs an action for its row: a command, a component method,
    /// a check by a component, or opening a link.
    /// </summary>
    [ConfigDisplayName("Действие")]
    [ConfigDescription("Кнопка или ссылка, выполняющая действие для строки")]
    public class DataFieldAction : DataField
    {
        public DataFieldAction()
        {
            Action = DataActionType.Command;
            DisplayText = string.Empty;
            MethodName = string.Empty;
            IsQuickFiltering = false;
            LockSorting = true;
            Width = 25;
        }

        [Configurable]
        public DataActionType Action { get; set; }

        /// <summary>
        /// The command or component the action runs.
        /// </summary>
        [Configurable]
        public int ActionComponentID { get; set; }

        /// <summary>
        /// The component method to run, or the address a link opens.
        /// </summary>
        [Configurable]
        public string MethodName { get; set; }

        [Configurable]
        public bool AsLink { get; set; }

        /// <summary>
        /// The button shows the row's value of the field; otherwise it shows DisplayText.
        /// </summary>
        [Configurable]
        public bool UseDataProperty { get; set; }

        [Configurable]
        public string DisplayText { get; set; }

        [Configurable(typeof(ConfigImageResource))]
        public int ConfigImageID { get; set; }

        public override bool IsAction
        {
            get { return true; }
        }

        public override bool IsVirtual
        {
            get { return !UseDataProperty || base.IsVirtual; }
        }

        public override string DataPropertyName
        {
            get { return UseDataProperty ? FieldName : GetVirtualFieldName(); }
        }

        /// <summary>
        /// The name of the action's own column, which no table has.
        /// </summary>
        public string GetVirtualFieldName()
        {
            string name = string.IsNullOrEmpty(FieldName) ? ActionComponentID.ToString() : FieldName;
            return "Action_" + name;
        }
    }
}
