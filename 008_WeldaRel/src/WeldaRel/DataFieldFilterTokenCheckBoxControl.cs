/*
 * Shows a TokenCheckBox as one check box whose caption reads да or нет; every click rewrites the
 * caption, reports the edit and commits it.
 */
using GingerCore.Data;

namespace WeldaRel
{
    /// <summary>
    /// Edits a yes/no condition; a builder's token takes a click at once.
    /// </summary>
    public partial class DataFieldFilterTokenCheckBoxControl : DataFieldFilterTokenEditControl
    {
        public DataFieldFilterTokenCheckBoxControl()
        {
            InitializeComponent();
        }

        protected override void ReadTokenValues()
        {
            cbValue.Checked = ((TokenCheckBox)Token).Checked;
        }

        protected override void WriteTokenValues()
        {
            ((TokenCheckBox)Token).Checked = cbValue.Checked;
        }

        /// <summary>
        /// The method is ignored; only the caption is brought in line with the check state.
        /// </summary>
        protected override void ResetValueEditors(TokenMethod method)
        {
            cbValue.Text = cbValue.Checked ? "да" : "нет";
        }

        private void cbValue_CheckedChanged(object sender, System.EventArgs e)
        {
            cbValue.Text = cbValue.Checked ? "да" : "нет";
            ValueEdited();
            CommitValue();
        }
    }
}
