/*
 * Maps a TokenDate onto two date pickers, dtpValue for Value and dtpValueTo for ValueTo, with the
 * dash between them. The base class decides through LayoutRange how they are laid out for the
 * chosen method.
 */
using GingerCore.Data;

namespace WeldaRel
{
    /// <summary>
    /// Edits a date condition; Between takes the last day of the period as well.
    /// </summary>
    public partial class DataFieldFilterTokenDateControl : DataFieldFilterTokenEditControl
    {
        public DataFieldFilterTokenDateControl()
        {
            InitializeComponent();
        }

        protected override void ReadTokenValues()
        {
            TokenDate token = (TokenDate)Token;
            dtpValue.Value = token.Value;
            dtpValueTo.Value = token.ValueTo;
        }

        protected override void WriteTokenValues()
        {
            TokenDate token = (TokenDate)Token;
            token.Value = dtpValue.Value;
            token.ValueTo = dtpValueTo.Value;
        }

        protected override void ResetValueEditors(TokenMethod method)
        {
            LayoutRange(dtpValue, lblDash, dtpValueTo, method);
        }

        private void dtpValue_ValueChanged(object sender, System.EventArgs e)
        {
            ValueEdited();
        }

        /// <summary>
        /// Commit waits for the dropdown to close; ValueChanged only reports the edit, so changes
        /// typed with keys in the picker are not committed one by one.
        /// </summary>
        private void dtpValue_CloseUp(object sender, System.EventArgs e)
        {
            CommitValue();
        }
    }
}
