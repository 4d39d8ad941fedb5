/*
 * Lets the user pick one image resource of a configuration from a list of thumbnails, with a
 * larger preview of the current choice. SetConfig fills the list from a manager, SetItem does the
 * same and preselects one resource, and SelectedItem reads the choice back. The dialog closes with
 * OK only through Accept, and only when a resource is selected; Cancel closes it through the
 * designer's dialog result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel.Config
{
    /// <summary>
    /// Choice of one of the configuration's image resources, shown as pictures.
    /// </summary>
    public partial class FormSelectConfigImage : Form
    {
        public FormSelectConfigImage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the resource of the first selected row, or null when no row is selected; the
        /// list allows one selection at a time.
        /// </summary>
        public ConfigImageResource SelectedItem
        {
            get
            {
                // Read from the items: under Mono SelectedItems stays empty until the list has a window.
                foreach (ListViewItem item in lvImages.Items)
                {
                    if (item.Selected)
                    {
                        return item.Tag as ConfigImageResource;
                    }
                }
                return null;
            }
        }

        public void SetConfig(ConfigurationManager manager)
        {
            lvImages.BeginUpdate();
            lvImages.Items.Clear();
            // The rows and the thumbnails are both rebuilt from scratch on each call.
            imageList1.Images.Clear();
            foreach (ConfigImageResource resource in manager.ImageResources.GetItems())
            {
                Image image = LoadImage(resource);
                // The resource ID as text is the thumbnail key; when the image cannot be loaded
                // nothing is added under that key, so the row still appears but without a picture.
                string key = resource.ID.ToString();
                if (image != null)
                {
                    imageList1.Images.Add(key, image);
                }
                ListViewItem item = new ListViewItem(resource.DisplayName, key);
                item.Tag = resource;
                item.ToolTipText = resource.KeyName;
                lvImages.Items.Add(item);
            }
            lvImages.EndUpdate();
        }

        /// <summary>
        /// Shows the item's configuration with the item selected.
        /// </summary>
        public void SetItem(ConfigImageResource item)
        {
            // The list is rebuilt from the item's own manager, and then the row with the same ID
            // is selected and scrolled into view; if no row matches, nothing is selected.
            SetConfig(item.ConfigManager);
            foreach (ListViewItem listItem in lvImages.Items)
            {
                // The cast holds because SetConfig sets every row's Tag to its resource.
                if (((ConfigImageResource)listItem.Tag).ID == item.ID)
                {
                    listItem.Selected = true;
                    listItem.Focused = true;
                    listItem.EnsureVisible();
                    break;
                }
            }
        }

        private static Image LoadImage(ConfigImageResource resource)
        {
            try
            {
                // Any exception while loading becomes null, so one broken resource neither stops
                // the list from filling nor breaks the preview.
                return VisualComponentManagerWinForms.GetImage(resource);
            }
            catch
            {
                return null;
            }
        }

        private void LvImages_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigImageResource resource = SelectedItem;
            // The preview loads the image again at its own size, centred in the box, instead of
            // using the 32 by 32 thumbnail.
            pictureBox1.Image = resource == null ? null : LoadImage(resource);
            if (resource == null)
            {
                lblInfo.Text = string.Empty;
            }
            else if (pictureBox1.Image == null)
            {
                lblInfo.Text = resource.KeyName + ": изображение не найдено";
            }
            else
            {
                lblInfo.Text = resource.KeyName + ", " + pictureBox1.Image.Width + " x " + pictureBox1.Image.Height;
            }
        }

        private void Accept()
        {
            // With nothing selected the dialog stays open. The OK button has no dialog result in
            // the designer, so this is the only path that closes the dialog with OK, whether by
            // the button, Enter or a double-click.
            if (SelectedItem != null)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void LvImages_DoubleClick(object sender, EventArgs e)
        {
            Accept();
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            Accept();
        }
    }
}
