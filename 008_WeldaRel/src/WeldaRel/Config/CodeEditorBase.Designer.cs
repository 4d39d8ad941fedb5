namespace WeldaRel.Config
{
    partial class CodeEditorBase
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbNew = new System.Windows.Forms.ToolStripButton();
            this.tsbOpen = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSelect = new System.Windows.Forms.ToolStripButton();
            this.tsbCodeGenerator = new System.Windows.Forms.ToolStripButton();
            this.tsbExecute = new System.Windows.Forms.ToolStripButton();
            this.tsbViewResult = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbApply = new System.Windows.Forms.ToolStripButton();
            this.tsbReject = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.lblInfo = new System.Windows.Forms.ToolStripLabel();
            this.textEditorControl1 = new WeldaRel.Config.CodeTextEditor();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbNew,
            this.tsbOpen,
            this.tsbSaveFile,
            this.toolStripSeparator1,
            this.tsbSelect,
            this.tsbCodeGenerator,
            this.tsbExecute,
            this.tsbViewResult,
            this.toolStripSeparator2,
            this.tsbApply,
            this.tsbReject,
            this.toolStripSeparator3,
            this.lblInfo});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(640, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // tsbNew
            // 
            this.tsbNew.Image = global::WeldaRel.Properties.Resources.document_new;
            this.tsbNew.Name = "tsbNew";
            this.tsbNew.Text = "Новый";
            this.tsbNew.ToolTipText = "Новый текст";
            this.tsbNew.Click += new System.EventHandler(this.tsbNew_Click);
            // 
            // tsbOpen
            // 
            this.tsbOpen.Image = global::WeldaRel.Properties.Resources.open_folder_16;
            this.tsbOpen.Name = "tsbOpen";
            this.tsbOpen.Text = "Открыть";
            this.tsbOpen.ToolTipText = "Загрузить текст из файла";
            this.tsbOpen.Click += new System.EventHandler(this.tsbOpen_Click);
            // 
            // tsbSaveFile
            // 
            this.tsbSaveFile.Image = global::WeldaRel.Properties.Resources.saveas_alt_16;
            this.tsbSaveFile.Name = "tsbSaveFile";
            this.tsbSaveFile.Text = "В файл";
            this.tsbSaveFile.ToolTipText = "Сохранить текст в файл";
            this.tsbSaveFile.Click += new System.EventHandler(this.tsbSaveFile_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // tsbSelect
            // 
            this.tsbSelect.Image = global::WeldaRel.Properties.Resources.table_select_16;
            this.tsbSelect.Name = "tsbSelect";
            this.tsbSelect.Text = "Выбрать";
            this.tsbSelect.ToolTipText = "Выбрать элемент для вставки в текст";
            this.tsbSelect.Click += new System.EventHandler(this.tsbSelect_Click);
            // 
            // tsbCodeGenerator
            // 
            this.tsbCodeGenerator.Image = global::WeldaRel.Properties.Resources.text_code;
            this.tsbCodeGenerator.Name = "tsbCodeGenerator";
            this.tsbCodeGenerator.Text = "Генератор кода";
            this.tsbCodeGenerator.Visible = false;
            // 
            // tsbExecute
            // 
            this.tsbExecute.Image = global::WeldaRel.Properties.Resources.table_sql_run;
            this.tsbExecute.Name = "tsbExecute";
            this.tsbExecute.Text = "Выполнить";
            this.tsbExecute.Click += new System.EventHandler(this.tsbExecute_Click);
            // 
            // tsbViewResult
            // 
            this.tsbViewResult.Image = global::WeldaRel.Properties.Resources.table_view;
            this.tsbViewResult.Name = "tsbViewResult";
            this.tsbViewResult.Text = "Результат";
            this.tsbViewResult.ToolTipText = "Показать результат запроса";
            this.tsbViewResult.Visible = false;
            this.tsbViewResult.Click += new System.EventHandler(this.tsbViewResult_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // tsbApply
            // 
            this.tsbApply.Image = global::WeldaRel.Properties.Resources.check2;
            this.tsbApply.Name = "tsbApply";
            this.tsbApply.Text = "Применить";
            this.tsbApply.Click += new System.EventHandler(this.tsbApply_Click);
            // 
            // tsbReject
            // 
            this.tsbReject.Image = global::WeldaRel.Properties.Resources.delete2;
            this.tsbReject.Name = "tsbReject";
            this.tsbReject.Text = "Отменить";
            this.tsbReject.ToolTipText = "Отменить изменения";
            this.tsbReject.Click += new System.EventHandler(this.tsbReject_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // lblInfo
            // 
            this.lblInfo.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblInfo.Name = "lblInfo";
            // 
            // textEditorControl1
            // 
            this.textEditorControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textEditorControl1.Location = new System.Drawing.Point(0, 25);
            this.textEditorControl1.Name = "textEditorControl1";
            this.textEditorControl1.Size = new System.Drawing.Size(640, 455);
            this.textEditorControl1.TabIndex = 1;
            // 
            // CodeEditorBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textEditorControl1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "CodeEditorBase";
            this.Size = new System.Drawing.Size(640, 480);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbNew;
        private System.Windows.Forms.ToolStripButton tsbOpen;
        private System.Windows.Forms.ToolStripButton tsbSaveFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbSelect;
        protected System.Windows.Forms.ToolStripButton tsbCodeGenerator;
        private System.Windows.Forms.ToolStripButton tsbExecute;
        private System.Windows.Forms.ToolStripButton tsbViewResult;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbApply;
        private System.Windows.Forms.ToolStripButton tsbReject;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripLabel lblInfo;
        protected WeldaRel.Config.CodeTextEditor textEditorControl1;
    }
}
