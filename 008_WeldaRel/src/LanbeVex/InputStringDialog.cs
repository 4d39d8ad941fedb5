using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    public static class InputStringDialog
    {
        /// <summary>
        /// Asks for one line of text, starting from value; value receives the text only when the
        /// dialog ends with OK.
        /// </summary>
        public static DialogResult InputString(ref string value, string caption, string prompt)
        {
            using (DMDialogForm form = new DMDialogForm())
            {
                Panel panel = new Panel();
                TextBox textBox = new TextBox { Dock = DockStyle.Top, Text = value };
                Label label = new Label { Dock = DockStyle.Top, Text = prompt, AutoEllipsis = true, Height = 20 };
                // The control added last docks first, so the prompt stays above the text box.
                panel.Controls.Add(textBox);
                panel.Controls.Add(label);

                form.Text = caption;
                form.HostedControl = panel;
                form.SetHostedBounds(new Rectangle(0, 0, 320, label.Height + textBox.Height));

                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                {
                    value = textBox.Text;
                }
                return result;
            }
        }
    }
}
