/*
 * Shows error, warning and information entries in a virtual-mode list view and can save them as a
 * text file. ShowErrorInfos replaces the held list and sets the virtual size. The list view then
 * asks for each visible row through listView1_RetrieveVirtualItem, which builds the row from that
 * same list. Release empties the view by zeroing the virtual size, but the list keeps its entries,
 * so saving still writes them.
 */
using GingerCore;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace WeldaRel
{
    public partial class MessageLogViewer : UserControl, IVisualGingerElement
    {        
        public MessageLogViewer()
        {
            InitializeComponent();            
        }

        public bool Closeable { get { return true; } }
        public string Caption { get; set; }

        public void Release()
        {
            listView1.VirtualListSize = 0;
        }

        /// <summary>
        /// _lst is the only store of rows. VirtualListSize must equal its count, because virtual
        /// mode fetches rows by index.
        /// </summary>
        List<ErrorInfoItem> _lst = new List<ErrorInfoItem>();
        public void ShowErrorInfos(ErrorInfoItem[] items)
        {
            // Clearing first makes each call replace the entries rather than append to them.
            _lst.Clear();
            _lst.AddRange(items);            
            listView1.VirtualListSize = _lst.Count;
            listView1.Invalidate();
        }

        private void tsbSaveLog_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Text files|*.txt";
                dlg.DefaultExt = ".txt";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    StringBuilder sb = new StringBuilder();
                    // Each entry becomes one line of time, level, caption and message separated by
                    // tabs. Lines are joined by CRLF with none after the last, so an empty list
                    // writes an empty file.
                    for (int i = 0; i < _lst.Count;i++)
                    {
                        if (i > 0)
                        {
                            sb.Append("\r\n");
                        }
                        ErrorInfoItem info = _lst[i];
                        sb.Append(info.OccuredAt.ToString());
                        sb.Append("\t");
                        sb.Append(info.Level.ToString());
                        sb.Append("\t");
                        sb.Append(info.Caption);
                        sb.Append("\t");
                        sb.Append(info.Message);
                    }
                    File.WriteAllText(dlg.FileName, sb.ToString());
                }
            }
        }

        private void listView1_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // An index outside the list returns without building an item.
            if (e.ItemIndex < 0 || e.ItemIndex >= _lst.Count)
            {
                return;
            }

            ErrorInfoItem info = _lst[e.ItemIndex];
            e.Item = new ListViewItem(info.Caption);
            e.Item.SubItems.Add(info.Message);
            e.Item.SubItems.Add(info.OccuredAt.ToShortTimeString());
            // Icon indexes follow the designer's image list order: 0 forbidden for errors, 1
            // warning, 2 information for every other level.
            if (info.Level == MessageLevel.Error)
            {
                e.Item.ImageIndex = 0;
            }
            else if (info.Level == MessageLevel.Warning)
            {
                e.Item.ImageIndex = 1;
            }
            else 
            {
                e.Item.ImageIndex = 2;
            }
        }
    }
}
