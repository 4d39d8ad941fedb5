using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel.Config
{
    /// <summary>
    /// Edits an update key's properties. The edited object is a copy, so Cancel leaves the
    /// caller's key as it was; the text below the grid is what will be encrypted.
    /// </summary>
    public partial class FormUpdateInfoConfigEdit : Form
    {
        public FormUpdateInfoConfigEdit()
        {
            InitializeComponent();
        }

        public UpdateInfoConfig Info { get; private set; }

        public void SetNew()
        {
            ShowInfo(new UpdateInfoConfig());
        }

        public void SetInfo(UpdateInfoConfig info)
        {
            ShowInfo(new UpdateInfoConfig(info.ToString()));
        }

        private void ShowInfo(UpdateInfoConfig info)
        {
            Info = info;
            propertyGrid1.SelectedObject = Info;
            ShowText();
        }

        private void ShowText()
        {
            tbText.Text = Info == null ? string.Empty : Info.ToString();
        }

        private void PropertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            ShowText();
        }
    }
}
