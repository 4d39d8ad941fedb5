using System.ComponentModel;
using System.Windows.Forms;

namespace WeldaRel {
	public partial class MenuSetupControl : UserControl {
		private IContainer components = null;

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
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
			components = new Container();
			panel1 = new Panel();
			panel2 = new Panel();
			treeView1 = new TreeView();
			button1 = new Button();
			button2 = new Button();
			imageList1 = new ImageList(components);
			panel1.SuspendLayout();
			panel2.SuspendLayout();
			SuspendLayout();
			// 
			// panel1
			// 
			panel1.Controls.Add(button2);
			panel1.Controls.Add(button1);
			panel1.Dock = DockStyle.Bottom;
			panel1.Location = new System.Drawing.Point(0, 337);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(293, 40);
			panel1.TabIndex = 0;
			// 
			// panel2
			// 
			panel2.Controls.Add(treeView1);
			panel2.Dock = DockStyle.Fill;
			panel2.Location = new System.Drawing.Point(0, 0);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(293, 337);
			panel2.TabIndex = 1;
			// 
			// treeView1
			// 
			treeView1.CheckBoxes = true;
			treeView1.Dock = DockStyle.Fill;
			treeView1.ImageIndex = 0;
			treeView1.ImageList = imageList1;
			treeView1.Location = new System.Drawing.Point(0, 0);
			treeView1.Name = "treeView1";
			treeView1.SelectedImageIndex = 0;
			treeView1.Size = new System.Drawing.Size(293, 337);
			treeView1.TabIndex = 0;
			treeView1.AfterCheck += TreeView1_AfterCheck;
			// 
			// button1
			// 
			button1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
			button1.Location = new System.Drawing.Point(3, 3);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(246, 34);
			button1.TabIndex = 0;
			button1.Text = "Применить";
			button1.UseVisualStyleBackColor = true;
			button1.Click += Button1_Click;
			// 
			// button2
			// 
			button2.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right);
			button2.Location = new System.Drawing.Point(255, 3);
			button2.Name = "button2";
			button2.Size = new System.Drawing.Size(35, 34);
			button2.TabIndex = 1;
			button2.Text = "X";
			button2.UseVisualStyleBackColor = true;
			button2.Click += Button2_Click;
			// 
			// imageList1
			// 
			imageList1.ColorDepth = ColorDepth.Depth8Bit;
			imageList1.ImageSize = new System.Drawing.Size(16, 16);
			imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// MenuSetupControl
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(panel2);
			Controls.Add(panel1);
			Name = "MenuSetupControl";
			Size = new System.Drawing.Size(293, 377);
			panel1.ResumeLayout(false);
			panel2.ResumeLayout(false);
			ResumeLayout(false);

		}

		#endregion

		private Panel panel1;
		private Button button2;
		private Button button1;
		private Panel panel2;
		private TreeView treeView1;
		private ImageList imageList1;
	}
}
