namespace WeldaRel
{
    partial class SimpleMailSenderEditForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleMailSenderEditForm));
            this.label4 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cbCarbonCopy = new System.Windows.Forms.CheckBox();
            this.editableListControl2 = new WeldaRel.EditableListControl();
            this.editableListControl1 = new WeldaRel.EditableListControl();
            this.cbCopyToSender = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(54, 204);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 13);
            this.label4.TabIndex = 19;
            this.label4.Text = "Содержание";
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Location = new System.Drawing.Point(582, 493);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 18;
            this.button2.Text = "Отмена";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(492, 493);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 17;
            this.button1.Text = "ОК";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox2
            // 
            this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox2.Location = new System.Drawing.Point(143, 201);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox2.Size = new System.Drawing.Size(514, 144);
            this.textBox2.TabIndex = 16;
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(143, 165);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(514, 20);
            this.textBox1.TabIndex = 15;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(54, 168);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Тема";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(54, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Получатели";
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(143, 17);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(514, 21);
            this.comboBox1.TabIndex = 11;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(54, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Отправить с";
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(54, 366);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(58, 13);
            this.label5.TabIndex = 21;
            this.label5.Text = "Вложения";
            // 
            // cbCarbonCopy
            // 
            this.cbCarbonCopy.AutoSize = true;
            this.cbCarbonCopy.Location = new System.Drawing.Point(143, 142);
            this.cbCarbonCopy.Name = "cbCarbonCopy";
            this.cbCarbonCopy.Size = new System.Drawing.Size(103, 17);
            this.cbCarbonCopy.TabIndex = 23;
            this.cbCarbonCopy.Text = "Скрытая копия";
            this.cbCarbonCopy.UseVisualStyleBackColor = true;
            // 
            // editableListControl2
            // 
            this.editableListControl2.AllowDelete = true;
            this.editableListControl2.AllowEdit = false;
            this.editableListControl2.AllowNew = true;
            this.editableListControl2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editableListControl2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.editableListControl2.Location = new System.Drawing.Point(143, 366);
            this.editableListControl2.MinimumSize = new System.Drawing.Size(100, 73);
            this.editableListControl2.Name = "editableListControl2";
            this.editableListControl2.Size = new System.Drawing.Size(514, 83);
            this.editableListControl2.TabIndex = 22;
            this.editableListControl2.NewItem += new System.EventHandler(this.editableListControl2_NewItem);
            this.editableListControl2.DeleteItem += new System.EventHandler(this.editableListControl2_DeleteItem);
            // 
            // editableListControl1
            // 
            this.editableListControl1.AllowDelete = true;
            this.editableListControl1.AllowEdit = false;
            this.editableListControl1.AllowNew = true;
            this.editableListControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editableListControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.editableListControl1.Location = new System.Drawing.Point(143, 56);
            this.editableListControl1.MinimumSize = new System.Drawing.Size(100, 73);
            this.editableListControl1.Name = "editableListControl1";
            this.editableListControl1.Size = new System.Drawing.Size(514, 83);
            this.editableListControl1.TabIndex = 20;
            this.editableListControl1.NewItem += new System.EventHandler(this.editableListControl1_NewItem);
            this.editableListControl1.DeleteItem += new System.EventHandler(this.editableListControl1_DeleteItem);
            // 
            // cbCopyToSender
            // 
            this.cbCopyToSender.AutoSize = true;
            this.cbCopyToSender.Location = new System.Drawing.Point(270, 142);
            this.cbCopyToSender.Name = "cbCopyToSender";
            this.cbCopyToSender.Size = new System.Drawing.Size(84, 17);
            this.cbCopyToSender.TabIndex = 24;
            this.cbCopyToSender.Text = "Копия себе";
            this.cbCopyToSender.UseVisualStyleBackColor = true;
            // 
            // SimpleMailSenderEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(726, 528);
            this.Controls.Add(this.cbCopyToSender);
            this.Controls.Add(this.cbCarbonCopy);
            this.Controls.Add(this.editableListControl2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.editableListControl1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimpleMailSenderEditForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Отправить сообщение";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label1;
        private EditableListControl editableListControl1;
        private System.Windows.Forms.Label label5;
        private EditableListControl editableListControl2;
        private System.Windows.Forms.CheckBox cbCarbonCopy;
        private System.Windows.Forms.CheckBox cbCopyToSender;
    }
}
