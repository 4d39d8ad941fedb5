using System;
using System.Windows.Forms;

namespace WeldaRel {
	public partial class PanelDialogResult: UserControl {

		public PanelDialogResult() {
			InitializeComponent();
		}

		private void btnOk_Click(object sender, EventArgs e) {
			var form = this.FindForm();
			// The panel must be hosted on a form. The result is assigned after Close is called.
			form.Close();
			form.DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, EventArgs e) { 
			var form = this.FindForm();
			form.Close();
			form.DialogResult = DialogResult.Cancel;
		}
	}
}
