/*
 * Shows one status message as an icon and a coloured label. The level picks both the icon and the
 * text colour, and an empty Info message shows no icon.
 */
using GingerCore;
using System.Windows.Forms;
using System.Drawing;

namespace WeldaRel {
	public partial class ResponseInfoControl: UserControl {
		
		private MessageLevel _level;
		
		public ResponseInfoControl() {
			InitializeComponent();
			_level = MessageLevel.Info;
			SetMessageLevel(_level);
		}

		/// <summary>
		/// Levels other than Info, Warning and Error are stored but keep the previous icon and
		/// colour.
		/// </summary>
		private void SetMessageLevel(MessageLevel value) {
			_level = value;
			switch(_level) {
				case MessageLevel.Info: 
					pictureBox1.Image = Properties.Resources.msg_info_16;
					label1.ForeColor = Color.DarkGreen;
					break;
				case MessageLevel.Warning: 
					pictureBox1.Image = Properties.Resources.msg_warn_16;
					label1.ForeColor = Color.DarkOrange;
					break;
				case MessageLevel.Error: 
					pictureBox1.Image = Properties.Resources.msg_stop_16;
					label1.ForeColor = Color.DarkRed;
					break;
			}
		}

		public string Message {
			get {
				return this.label1.Text;
			}
			set {
				this.label1.Text = value;
			}
		}

		public MessageLevel Level {
			get {
				return _level;
			}
			set {
				SetMessageLevel(value);
			}
		}

		public void SetMessage(string msg, MessageLevel level){
			Message = msg;
			// Setting Level always puts the icon back, so the check for an empty Info message has
			// to come after it to clear the icon.
			Level = level;
			if(string.IsNullOrWhiteSpace(Message) && level == MessageLevel.Info) {
				pictureBox1.Image = null;
			}
		}

		public void SetEmpty() {
			Message = string.Empty;
			Level = MessageLevel.Info;
			pictureBox1.Image = null;
		}
	}
}
