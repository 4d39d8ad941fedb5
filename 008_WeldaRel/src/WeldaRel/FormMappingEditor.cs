/*
 * Wraps a MappingEditor in a dialog with a header and OK and Cancel buttons. The header shows a
 * name and an optional description. On Load the editor gets its AppManager from its target field
 * set when none was given. OK checks the editor's mapping before it closes the dialog with
 * DialogResult.OK, while Cancel closes it through the form's CancelButton.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Dialog around a MappingEditor, with the mapping's name and description above it. OK is
    /// taken only when some table has every required column mapped.
    /// </summary>
    public partial class FormMappingEditor : Form
    {
        public FormMappingEditor()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        public MappingEditor Editor
        {
            get { return mappingEditor1; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string MappingDisplayName
        {
            get { return lblDisplayName.Text; }
            // A null value is stored as an empty string.
            set { lblDisplayName.Text = value ?? string.Empty; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string MappingDescription
        {
            get
            {
                return lblMappingDescription.Text;
            }
            set
            {
                // Whitespace-only text counts as no description, so the second label is hidden.
                bool visible = !string.IsNullOrWhiteSpace(value);
                lblMappingDescription.Text = value ?? string.Empty;
                lblMappingDescription.Visible = visible;
                // The header height is worked out again so that hiding the description shrinks the
                // panel: with padding 4+4 and labels of 22 each, it is 52 when the description is
                // shown and 30 when it is hidden.
                pnlHeader.Height = pnlHeader.Padding.Vertical + lblDisplayName.Height + (visible ? lblMappingDescription.Height : 0);
            }
        }

        [DefaultValue(true)]
        public bool MappingDisplayNameVisible
        {
            get { return pnlHeader.Visible; }
            set { pnlHeader.Visible = value; }
        }

        /// <summary>
        /// The editor offers the configured value converters once it knows the application.
        /// </summary>
        private void FormMappingEditor_Load(object sender, EventArgs e)
        {
            // Fills AppManager only when the caller set none, so a value that was set explicitly
            // is kept; with no TargetFieldSet it stays null.
            if (mappingEditor1.AppManager == null && mappingEditor1.TargetFieldSet != null)
            {
                mappingEditor1.AppManager = mappingEditor1.TargetFieldSet.AppManager;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // A null Source fails at once, so IsAnyValidMappingExists is not called. Returning
            // without setting DialogResult keeps the modal dialog open.
            if (mappingEditor1.Source == null || !mappingEditor1.IsAnyValidMappingExists())
            {
                MessageBox.Show("Сопоставьте с колонками данных все обязательные поля хотя бы в одной таблице", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
