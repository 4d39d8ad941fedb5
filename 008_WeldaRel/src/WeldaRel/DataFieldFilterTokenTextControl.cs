/*
 * Edits a single text value on a TokenText. The box spans the value panel's width, is centred
 * vertically, and is hidden for methods that need no value.
 */
using GingerCore.Data;

namespace WeldaRel
{
    /// <summary>
    /// Edits a text condition.
    /// </summary>
    public partial class DataFieldFilterTokenTextControl : DataFieldFilterTokenEditControl
    {
        public DataFieldFilterTokenTextControl()
        {
            InitializeComponent();
        }

        protected override void ReadTokenValues()
        {
            tbText.Text = ((TokenText)Token).Text;
        }

        /// <summary>
        /// The text is stored exactly as typed, with no trimming, and an empty string is kept as it
        /// is.
        /// </summary>
        protected override void WriteTokenValues()
        {
            ((TokenText)Token).Text = tbText.Text;
        }

        protected override void ResetValueEditors(TokenMethod method)
        {
            System.Drawing.Rectangle area = ValuePanel.DisplayRectangle;
            tbText.SetBounds(area.Left, area.Top + (area.Height - tbText.Height) / 2, area.Width, tbText.Height);
            tbText.Visible = MethodNeedsValue(method);
        }

        /// <summary>
        /// Marks the value as edited so that leaving the control commits it for a builder's token.
        /// </summary>
        private void tbText_TextChanged(object sender, System.EventArgs e)
        {
            ValueEdited();
        }
    }
}
