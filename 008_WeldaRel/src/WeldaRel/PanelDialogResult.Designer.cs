using System.ComponentModel;
using System.Windows.Forms;

namespace WeldaRel {
	partial class PanelDialogResult : UserControl {

		private IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary> 
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent() {
			btnCancel = new Button();
			btnOk = new Button();
			SuspendLayout();
			// 
			// btnCancel
			// 
			btnCancel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right;
			btnCancel.Location = new System.Drawing.Point(402, 3);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(75, 24);
			btnCancel.TabIndex = 0;
			btnCancel.Text = "Отмена";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += btnCancel_Click;
			// 
			// btnOk
			// 
			btnOk.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right;
			btnOk.Location = new System.Drawing.Point(321, 3);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(75, 24);
			btnOk.TabIndex = 1;
			btnOk.Text = "OK";
			btnOk.UseVisualStyleBackColor = true;
			btnOk.Click += btnOk_Click;
			// 
			// PanelDialogResult
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(btnOk);
			Controls.Add(btnCancel);
			Name = "PanelDialogResult";
			Size = new System.Drawing.Size(491, 30);
			ResumeLayout(false);
		}

		#endregion

		private Button btnCancel;
		private Button btnOk;
	}
}
