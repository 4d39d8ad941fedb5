using System;
using System.ComponentModel;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Dialog for choosing a record of a data collection shown in a data browser: the browser's
    /// select command (double click, Enter, the Выбрать button) closes it with the record's
    /// context as ResultContext.
    /// </summary>
    public partial class FormDataCollectionSelector : Form
    {
        public FormDataCollectionSelector()
        {
            InitializeComponent();
            InitialRowIndex = -1;
            ResultContext = new GingerContext();
            gingerDataObjectsGridBroswer1.SelectContext += Browser_SelectContext;
        }

        [Browsable(false)]
        public GingerDataObjectsGridBroswer Browser
        {
            get { return gingerDataObjectsGridBroswer1; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Description
        {
            get
            {
                return lblDescription.Text;
            }
            set
            {
                lblDescription.Text = value;
                lblDescription.Visible = !string.IsNullOrWhiteSpace(value);
            }
        }

        /// <summary>
        /// The row made current when the form shows; -1 leaves the browser's own position.
        /// </summary>
        [DefaultValue(-1)]
        public int InitialRowIndex { get; set; }

        [Browsable(false)]
        public GingerContext ResultContext { get; private set; }

        private void Browser_SelectContext(object sender, GingerContextEventArgs e)
        {
            if (!Visible || !Modal)
            {
                return;
            }
            ResultContext = e.Context ?? new GingerContext();
            DialogResult = DialogResult.OK;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            gingerDataObjectsGridBroswer1.RaiseSelectEvent();
        }

        private void FormDataCollectionSelector_Shown(object sender, EventArgs e)
        {
            ResultContext = new GingerContext();
            if (InitialRowIndex >= 0 && gingerDataObjectsGridBroswer1.Grid != null && InitialRowIndex < gingerDataObjectsGridBroswer1.Grid.RowCount)
            {
                gingerDataObjectsGridBroswer1.Grid.GoTo(InitialRowIndex);
            }
            if (gingerDataObjectsGridBroswer1.Grid != null)
            {
                gingerDataObjectsGridBroswer1.Grid.Focus();
            }
        }
    }
}
