using System;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A text field edited by a form or control of its own: an IGingerStringEditor class
    /// (EditorTypeName) or a configured IDataFieldEditorComponent (EditorComponentID).
    /// </summary>
    [ConfigDisplayName("Поле с редактором")]
    [ConfigDescription("Поле, значение которого вводится собственным редактором")]
    public class DataFieldWithCustomEditor : DataField
    {
        private Type _editorType;

        public DataFieldWithCustomEditor()
        {
            ValueType = GingerValueType.Text;
            EditRule = DataFieldEditRule.InventContent;
        }

        [Configurable]
        public string EditorTypeName
        {
            get { return _editorType == null ? string.Empty : _editorType.AssemblyQualifiedName; }
            set { _editorType = ReflectionUtils.FindTypeInDomain(value, true, true); }
        }

        public Type EditorType
        {
            get { return _editorType; }
            set { _editorType = value; }
        }

        [Configurable(typeof(ConfigGingerComponent))]
        public int EditorComponentID { get; set; }
    }
}
