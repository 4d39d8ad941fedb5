using System;
using System.Windows.Forms;

namespace WeldaRel {
	public partial class PanelDialogResult: UserControl {

		public PanelDialogResult() {
			InitializeComponent();
		}

		private void btnOk_Click(object sender, EventArgs e) {
			var form = this.FindForm();
			// The panel must be hosted on a form. The result is set before Close, so closing
			// handlers see it.
			form.DialogResult = DialogResult.OK;
			form.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e) { 
			var form = this.FindForm();
			form.DialogResult = DialogResult.Cancel;
			form.Close();
		}
	}
}
