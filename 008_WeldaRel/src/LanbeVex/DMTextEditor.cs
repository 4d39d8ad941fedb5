/*
 * A user control pairing a text box with a toolbar to clear, open, save, cut, copy and paste text,
 * and to turn RTF markup into plain text. Opening and saving go through standard file dialogs and
 * read or write whole files. ReadOnly locks the text box together with the buttons that would
 * change its content. The inner TextBox is exposed for callers that need direct access.
 */
#region Using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
#endregion

namespace LanbeVex
{
    public class DMTextEditor : UserControl
    {
        private IContainer components;
        private ToolStrip toolStrip1;
        private TextBox textBox1;
        private ToolStripButton newToolStripButton;
        private ToolStripButton openToolStripButton;
        private ToolStripButton saveToolStripButton;
        private ToolStripButton printToolStripButton;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripButton cutToolStripButton;
        private ToolStripButton copyToolStripButton;
        private ToolStripButton pasteToolStripButton;
        private ToolStripButton toolStripButton1;

        public DMTextEditor()
        {
            InitializeComponent();            
        }

        private void newToolStripButton_Click(object sender, EventArgs e)
        {
            textBox1.Text = string.Empty;
        }

        /// <summary>
        /// Reads the whole file as text. I/O and access errors are shown in a message box and the
        /// current text is kept. The dialog is disposed in every case.
        /// </summary>
        private void openToolStripButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog oDlg = new OpenFileDialog();
            oDlg.Filter = "All files|*.*";
            try
            {
                if (oDlg.ShowDialog() == DialogResult.OK)
                {
                    textBox1.Text = File.ReadAllText(oDlg.FileName);
                }
            }
            catch (IOException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                oDlg.Dispose();
            }
        }

        /// <summary>
        /// Writes the whole text, adding .txt when the user types a name without an extension.
        /// </summary>
        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog oDlg = new SaveFileDialog();
            oDlg.Filter = "Text file|*.txt|All files|*.*";
            oDlg.DefaultExt = "txt";
            if (oDlg.ShowDialog() == DialogResult.OK)
            {
                File.WriteAllText(oDlg.FileName, textBox1.Text);
            }
            oDlg.Dispose();
        }

        private void printToolStripButton_Click(object sender, EventArgs e)
        {

        }

        private void cutToolStripButton_Click(object sender, EventArgs e)
        {
            textBox1.Cut();
        }

        /// <summary>
        /// A selection of fewer than two characters copies the whole text instead, so with "hello"
        /// and one character selected the clipboard receives "hello". Clipboard.SetText rejects
        /// empty text, which is why an empty box copies nothing.
        /// </summary>
        private void copyToolStripButton_Click(object sender, EventArgs e)
        {
            if (textBox1.SelectionLength < 2)
            {
                if (!string.IsNullOrEmpty(textBox1.Text))
                {
                    Clipboard.SetText(textBox1.Text);
                }
            }
            else
            {
                textBox1.Copy();
            }
        }

        private void pasteToolStripButton_Click(object sender, EventArgs e)
        {
            textBox1.Paste();
        }

        /// <summary>
        /// Save and copy stay enabled because they do not change the text.
        /// </summary>
        void setReadOnly(bool value)
        {
            textBox1.ReadOnly = value;
            newToolStripButton.Enabled = !value;
            openToolStripButton.Enabled = !value;            
            cutToolStripButton.Enabled = !value;
            pasteToolStripButton.Enabled = !value;
        }

        public TextBox TextBox
        {
            get
            {
                return textBox1;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return textBox1.ReadOnly;
            }
            set
            {
                setReadOnly(value);
            }
        }

        /// <summary>
        /// Text starting with the RTF header "{\rtf" is loaded into a temporary RichTextBox and
        /// replaced by its plain text; any other text is left alone.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (textBox1.Text.StartsWith(@"{\rtf"))
            {
                RichTextBox rtb = new RichTextBox();
                rtb.Rtf = textBox1.Text;
                textBox1.Text = rtb.Text;
                rtb.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and captions come from the control's resource file through ApplyResources, while
        /// the last button's image is taken from the application's resources instead.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DMTextEditor));
            this.toolStrip1 = new ToolStrip();
            this.newToolStripButton = new ToolStripButton();
            this.openToolStripButton = new ToolStripButton();
            this.saveToolStripButton = new ToolStripButton();
            this.printToolStripButton = new ToolStripButton();
            this.toolStripSeparator = new ToolStripSeparator();
            this.cutToolStripButton = new ToolStripButton();
            this.copyToolStripButton = new ToolStripButton();
            this.pasteToolStripButton = new ToolStripButton();
            this.toolStripButton1 = new ToolStripButton();
            this.textBox1 = new TextBox();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.newToolStripButton,
                this.openToolStripButton,
                this.saveToolStripButton,
                this.printToolStripButton,
                this.toolStripSeparator,
                this.cutToolStripButton,
                this.copyToolStripButton,
                this.pasteToolStripButton,
                this.toolStripButton1});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // newToolStripButton
            // 
            resources.ApplyResources(this.newToolStripButton, "newToolStripButton");
            this.newToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Click += new EventHandler(this.newToolStripButton_Click);
            // 
            // openToolStripButton
            // 
            resources.ApplyResources(this.openToolStripButton, "openToolStripButton");
            this.openToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Click += new EventHandler(this.openToolStripButton_Click);
            // 
            // saveToolStripButton
            // 
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new EventHandler(this.saveToolStripButton_Click);
            // 
            // printToolStripButton
            // 
            resources.ApplyResources(this.printToolStripButton, "printToolStripButton");
            this.printToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.printToolStripButton.Name = "printToolStripButton";
            this.printToolStripButton.Click += new EventHandler(this.printToolStripButton_Click);
            // 
            // toolStripSeparator
            // 
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            this.toolStripSeparator.Name = "toolStripSeparator";
            // 
            // cutToolStripButton
            // 
            resources.ApplyResources(this.cutToolStripButton, "cutToolStripButton");
            this.cutToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.cutToolStripButton.Name = "cutToolStripButton";
            this.cutToolStripButton.Click += new EventHandler(this.cutToolStripButton_Click);
            // 
            // copyToolStripButton
            // 
            resources.ApplyResources(this.copyToolStripButton, "copyToolStripButton");
            this.copyToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.copyToolStripButton.Name = "copyToolStripButton";
            this.copyToolStripButton.Click += new EventHandler(this.copyToolStripButton_Click);
            // 
            // pasteToolStripButton
            // 
            resources.ApplyResources(this.pasteToolStripButton, "pasteToolStripButton");
            this.pasteToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.pasteToolStripButton.Name = "pasteToolStripButton";
            this.pasteToolStripButton.Click += new EventHandler(this.pasteToolStripButton_Click);
            // 
            // toolStripButton1
            // 
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = WeldaRel.Properties.Resources.refresh_16;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // DMTextEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "DMTextEditor";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
