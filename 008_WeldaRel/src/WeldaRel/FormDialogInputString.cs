/*
 * Text-entry dialog whose label and box are exposed as Description and Value. Optional suggestions
 * turn on append-style autocompletion, and a styler can restyle the form with its two buttons.
 */
using System.Windows.Forms;

namespace WeldaRel
{
    public partial class FormDialogInputString : Form
    {
        public FormDialogInputString()
        {
            InitializeComponent();
        }

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        public string Value
        {
            get { return tbValue.Text; }
            set { tbValue.Text = value; }
        }

        /// <summary>
        /// The box then completes what the user types from these strings.
        /// </summary>
        public void SetSuggestions(string[] suggestions)
        {
            // Clearing first makes a second call replace the earlier suggestions instead of adding
            // to them.
            tbValue.AutoCompleteCustomSource.Clear();
            tbValue.AutoCompleteCustomSource.AddRange(suggestions);
            tbValue.AutoCompleteSource = AutoCompleteSource.CustomSource;
            tbValue.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }

        public void SetVisualStyler(VisualStyler vs)
        {
            vs.Apply(this, btnOk, btnCancel);
        }
    }
}
