/*
 * Lets the user read the start of a file under any encoding the platform reports. Opening a file
 * stores at most its first 64 KiB in _data; choosing an encoding in the list decodes _data again
 * and shows the text, so switching encodings never rereads the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Shows the start of a file decoded with the encoding chosen in the list, to find out which
    /// encoding a file is written in.
    /// </summary>
    public partial class EncodingPreviewControl : UserControl
    {
        /// <summary>
        /// 65536 bytes; larger files are previewed only up to this point.
        /// </summary>
        private const int PREVIEW_BYTES = 64 * 1024;

        /// <summary>
        /// Empty until a file is opened, so the preview starts as empty text.
        /// </summary>
        private byte[] _data = new byte[0];

        public EncodingPreviewControl()
        {
            InitializeComponent();
            FillEncodings();
        }

        private void FillEncodings()
        {
            // Sorted by code page, matching the number that LbEncodings_Format shows first.
            EncodingInfo[] encodings = Encoding.GetEncodings().OrderBy(info => info.CodePage).ToArray();
            lbEncodings.Items.AddRange(encodings);
            for (int i = 0; i < encodings.Length; i++)
            {
                if (encodings[i].CodePage == Encoding.UTF8.CodePage)
                {
                    // Preselects UTF-8; this already raises SelectedIndexChanged and decodes the
                    // still-empty data.
                    lbEncodings.SelectedIndex = i;
                    break;
                }
            }
        }

        private void LoadFile(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                // The minimum never exceeds PREVIEW_BYTES, so the cast to int cannot overflow even
                // for very large files.
                int length = (int)Math.Min(stream.Length, PREVIEW_BYTES);
                _data = new byte[length];
                int read = 0;
                // Read may return fewer bytes than asked, so loop until the buffer is full,
                // stopping early if the stream ends (Read returns 0).
                while (read < length)
                {
                    int n = stream.Read(_data, read, length - read);
                    if (n == 0)
                    {
                        break;
                    }
                    read += n;
                }
            }
            lblFile.Text = fileName;
            ShowPreview();
        }

        private void ShowPreview()
        {
            EncodingInfo info = lbEncodings.SelectedItem as EncodingInfo;
            if (info == null)
            {
                tbPreview.Text = string.Empty;
                return;
            }
            lblEncoding.Text = info.Name + " (" + info.CodePage + ")";
            try
            {
                // Any exception from getting or applying the encoding is shown as the preview text
                // instead of leaving the event handler.
                tbPreview.Text = info.GetEncoding().GetString(_data);
            }
            catch (Exception ex)
            {
                tbPreview.Text = ex.Message;
            }
        }

        private void TsbOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Все файлы|*.*";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        LoadFile(dlg.FileName);
                    }
                    catch (Exception ex)
                    {
                        // Failures opening or reading the file are reported with the file name as
                        // the caption.
                        MessageBox.Show(ex.Message, dlg.FileName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void LbEncodings_Format(object sender, ListControlConvertEventArgs e)
        {
            EncodingInfo info = (EncodingInfo)e.ListItem;
            // Gives entries such as "65001  utf-8".
            e.Value = info.CodePage + "  " + info.Name;
        }

        private void LbEncodings_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPreview();
        }
    }
}
