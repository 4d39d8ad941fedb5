using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Dialog around a SettingFieldSetEditor: the column layout of a list.
    /// </summary>
    public partial class FormSettingsFieldSetEdit : Form
    {
        public FormSettingsFieldSetEdit()
        {
            InitializeComponent();
        }

        public void SetFieldSet(SettingFieldsSet fieldSet)
        {
            settingFieldSetEditor1.SetFieldSet(fieldSet);
        }

        public SettingFieldsSet GetFieldSet()
        {
            return settingFieldSetEditor1.GetFieldSet();
        }
    }
}
