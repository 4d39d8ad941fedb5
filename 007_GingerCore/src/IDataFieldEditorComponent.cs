using System;

namespace GingerCore
{
    /// <summary>
    /// A component that edits the value of one field; it raises Apply or Cancel when done.
    /// </summary>
    public interface IDataFieldEditorComponent
    {
        event EventHandler Apply;

        event EventHandler Cancel;

        int ConfigID { get; }

        DataField Field { get; set; }

        void SetInitialValue(object value, GingerContext context);

        object GetOutputValue();
    }
}
