using System.ComponentModel;
using System.Windows.Forms;
using WeldaRel.Properties;

namespace LanbeVex
{
    /// <summary>
    /// Edits a yes/no value with a check box that keeps its own width.
    /// </summary>
    [ToolboxItem(false)]
    public class HolderEditYesNoCtrl : HolderEditCtrl
    {
        public HolderEditYesNoCtrl() : base(new CheckBox { AutoSize = true })
        {
            AutoFitHostedControl = false;
        }

        private CheckBox CheckBox
        {
            get { return (CheckBox)HostedControl; }
        }

        public override string FormattedDisplayValue
        {
            get { return CheckBox.Checked ? Resources.strYes : Resources.strNo; }
        }

        protected override object getValue()
        {
            return CheckBox.Checked;
        }

        protected override void setValue(object value)
        {
            CheckBox.Checked = DMConverter.ConvertToBool(value);
        }

        /// <summary>
        /// A read-only box keeps its look but no longer changes on a click.
        /// </summary>
        protected override void setHostedReadOnly(bool value)
        {
            CheckBox.AutoCheck = !value;
        }
    }
}
