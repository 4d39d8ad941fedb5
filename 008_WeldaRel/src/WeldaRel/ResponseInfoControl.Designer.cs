using System.ComponentModel;
using System.Windows.Forms;

namespace WeldaRel {
	partial class ResponseInfoControl : UserControl {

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
			pictureBox1 = new PictureBox();
			label1 = new Label();
			((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
			SuspendLayout();
			// 
			// pictureBox1
			// 
			pictureBox1.Dock = DockStyle.Left;
			pictureBox1.Location = new System.Drawing.Point(0, 0);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new System.Drawing.Size(24, 22);
			pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
			pictureBox1.TabIndex = 0;
			pictureBox1.TabStop = false;
			// 
			// label1
			// 
			label1.Dock = DockStyle.Fill;
			label1.Location = new System.Drawing.Point(24, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(435, 22);
			label1.TabIndex = 1;
			label1.Text = "label1";
			label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ResponseInfoControl
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(label1);
			Controls.Add(pictureBox1);
			Name = "ResponseInfoControl";
			Size = new System.Drawing.Size(459, 22);
			((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
			ResumeLayout(false);

		}

		#endregion

		private PictureBox pictureBox1;
		private Label label1;
	}
}
