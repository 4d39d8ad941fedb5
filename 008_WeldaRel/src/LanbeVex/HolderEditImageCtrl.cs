/*
 * Shows a picture in a hosted PictureBox while keeping the editor's value as raw bytes in _data.
 * getValue hands those bytes back, or DBNull.Value when there are none. setValue stores incoming
 * bytes, or re-encodes an Image as PNG, and then showImage rebuilds the displayed bitmap from
 * _data. The load command, the double click and the clear command pass their new value to
 * SetProposedValue. setHostedReadOnly switches the commands off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace LanbeVex
{
    /// <summary>
    /// Edits a picture kept as the bytes of its file. A double click or the context menu loads a
    /// picture from a file; the menu also clears it.
    /// </summary>
    [ToolboxItem(false)]
    public class HolderEditImageCtrl : HolderEditCtrl
    {
        /// <summary>
        /// The value itself; the displayed image is only a copy decoded from it. Null means no
        /// picture.
        /// </summary>
        private byte[] _data;
        /// <summary>
        /// Needed because the double click calls menuLoad_Click directly, so disabling the menu
        /// item alone would not block it.
        /// </summary>
        private bool _readOnly;
        private readonly ToolStripMenuItem _menuLoad;
        private readonly ToolStripMenuItem _menuClear;

        public HolderEditImageCtrl() : base(new PictureBox { SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle })
        {
            _menuLoad = new ToolStripMenuItem("Загрузить из файла...");
            _menuLoad.Click += menuLoad_Click;
            _menuClear = new ToolStripMenuItem("Очистить");
            _menuClear.Click += menuClear_Click;
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(_menuLoad);
            menu.Items.Add(_menuClear);
            PictureBox.ContextMenuStrip = menu;
            // Double click shares the load handler, and with it the _readOnly check.
            PictureBox.DoubleClick += menuLoad_Click;
            Height = 120;
        }

        private PictureBox PictureBox
        {
            get { return (PictureBox)HostedControl; }
        }

        protected override bool hostedFillsHeight
        {
            get { return true; }
        }

        /// <summary>
        /// Gives the pixel size, e.g. a 640 by 480 picture reads "640 x 480". It is empty when
        /// nothing is shown, which includes bytes that failed to decode.
        /// </summary>
        public override string FormattedDisplayValue
        {
            get
            {
                Image image = PictureBox.Image;
                return image == null ? string.Empty : image.Width + " x " + image.Height;
            }
        }

        protected override object getValue()
        {
            if (_data == null)
            {
                return DBNull.Value;
            }
            return _data;
        }

        /// <summary>
        /// Takes the bytes of a picture file or an Image; bytes that are no picture show nothing.
        /// </summary>
        protected override void setValue(object value)
        {
            Image image = value as Image;
            if (image != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // Re-encoding as PNG keeps _data as file bytes whatever the Image came from.
                    image.Save(stream, ImageFormat.Png);
                    _data = stream.ToArray();
                }
            }
            else
            {
                // Any other value, such as DBNull.Value or a string, leaves _data null, so
                // getValue returns DBNull.Value.
                _data = value as byte[];
            }
            showImage();
        }

        protected override void setHostedReadOnly(bool value)
        {
            _readOnly = value;
            _menuLoad.Enabled = !value;
            _menuClear.Enabled = !value;
        }

        private void showImage()
        {
            // The old image is detached before it is disposed, so the box never holds a disposed
            // image.
            Image old = PictureBox.Image;
            PictureBox.Image = null;
            if (old != null)
            {
                old.Dispose();
            }
            if (_data == null)
            {
                return;
            }
            try
            {
                using (MemoryStream stream = new MemoryStream(_data))
                using (Image loaded = Image.FromStream(stream))
                {
                    // Image.FromStream needs its stream open for the image's whole life; copying
                    // into a new Bitmap lets both the stream and the loaded image be disposed
                    // here.
                    PictureBox.Image = new Bitmap(loaded);
                }
            }
            catch (ArgumentException)
            {
                // FromStream throws ArgumentException for bytes that are not an image. _data is
                // kept, so getValue still returns those bytes.
                PictureBox.Image = null;
            }
        }

        private void menuLoad_Click(object sender, EventArgs e)
        {
            if (_readOnly)
            {
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Изображения|*.png;*.jpg;*.jpeg;*.bmp;*.gif|Все файлы|*.*";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The file's bytes are taken unchanged, not re-encoded; a cancelled dialog
                    // changes nothing.
                    SetProposedValue(File.ReadAllBytes(dialog.FileName));
                }
            }
        }

        private void menuClear_Click(object sender, EventArgs e)
        {
            SetProposedValue(DBNull.Value);
        }
    }
}
