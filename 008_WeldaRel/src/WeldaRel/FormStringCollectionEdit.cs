using System.Linq;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Edits a list of strings as text, one string a line. Empty lines are dropped.
    /// </summary>
    public partial class FormStringCollectionEdit : Form
    {
        public FormStringCollectionEdit()
        {
            InitializeComponent();
        }

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = string.IsNullOrEmpty(value) ? "Введите строки, по одной в строке" : value; }
        }

        public string[] Items
        {
            get
            {
                return tbItems.Lines.Where(line => !string.IsNullOrWhiteSpace(line)).ToArray();
            }
            set
            {
                tbItems.Lines = value ?? new string[0];
            }
        }
    }
}
