/*
 * Lists the update entries from the app manager's updates adapter in a virtual ListView, lets the
 * user tick entries and downloads the ticked ones. Prepare must run after AppManager is set. Rows
 * are built on demand from _listUpdates, so every change to that list is followed by resetting
 * VirtualListSize or by Invalidate. After a download, entries that were written are dropped from
 * the list. If the TmpUpdates folder under BinPath then holds any file, the gsu.exe helper is
 * launched and the application exits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    public partial class UpdateGingerCtrl : UserControl, IVisualGingerElement
    {
        /// <summary>
        /// Set by Prepare; when it is null, the download button is disabled.
        /// </summary>
        private IUpdatesAdapter _updateAdapter;

        /// <summary>
        /// Backing store of the virtual list; row index equals list index.
        /// </summary>
        private List<GinModUpdateInfo> _listUpdates = new List<GinModUpdateInfo>();
         public UpdateGingerCtrl()
        {
            InitializeComponent();
        }
         public bool Closeable { get { return true; } }
         public string Caption { get { return Properties.Resources.strUpdatesAvailable; } }

         /// <summary>
         /// The list size is zeroed before clearing, so the ListView never asks for an index that
         /// no longer exists.
         /// </summary>
         public void Release()
         {
             listView1.VirtualListSize = 0;
             _listUpdates.Clear();
         }

        public GingerAppManager AppManager { get; set; }

        public void Prepare()
        {
            listView1.VirtualListSize = 0;
            _listUpdates.Clear();

            // AppManager must already be assigned, otherwise this line throws
            // NullReferenceException.
            _updateAdapter = AppManager.CreateUpdatesAdapter();
            if (_updateAdapter == null)
            {
                tsbDownloadUpdates.Enabled = false;
                return;
            }
            tsbDownloadUpdates.Enabled = true;
            // Every entry gets UpdateExistInfo before VirtualListSize makes any row visible.
            _listUpdates.AddRange(_updateAdapter.GetRepositoryItems());
            for (int i = 0; i < _listUpdates.Count; i++)
            {
               _listUpdates[i].UpdateExistInfo();                  
            }

            listView1.VirtualListSize = _listUpdates.Count;
        }

         /// <summary>
         /// Builds one row per request, with the columns file name, folder, version, date and
         /// description. Indices outside the list return without setting an item.
         /// </summary>
         private void listView1_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
         {
            // -1 fix
            if (e.ItemIndex < 0 || e.ItemIndex >= _listUpdates.Count) return;

            GinModUpdateInfo info = _listUpdates[e.ItemIndex];

            e.Item = new ListViewItem(info.TargetFileName);
             e.Item.SubItems.Add(info.TargetFolder);

             // The TargetPath enum value, cast to int, picks the gear, wrench or document icon in
             // imageList1 by position.
             e.Item.ImageIndex = (int)info.TargetPath;
             
             // When TargetVersion is set, the cell shows both values, for example "2.1 (2.0)",
             // with FileVersion first.
             if (!string.IsNullOrEmpty(info.TargetVersion))
             {
                 e.Item.SubItems.Add(info.FileVersion + " (" + info.TargetVersion + ")");
             }
             else
             {
                 e.Item.SubItems.Add(info.FileVersion); 
             }
             if (info.TargetDate.HasValue)
             {
                 e.Item.SubItems.Add(info.FileDate.ToString() + " (" + info.TargetDate.Value.ToString() + ")");
             }
             else
             {
                 e.Item.SubItems.Add(info.FileDate.ToString());
             }
             e.Item.SubItems.Add(info.FileDescription);

             // State image 0 is the check icon and 1 is the forbidden icon in imageList2.
             if (info.SelectedForDownload)
             {
                 e.Item.StateImageIndex = 0;
             }
             else
             {
                 e.Item.StateImageIndex = 1;
             }

         }

         /// <summary>
         /// Only the flags change; Invalidate makes the ListView request its rows again, so the new
         /// state icons appear.
         /// </summary>
         private void toolStripButton1_Click(object sender, EventArgs e)
         {
             for (int i = 0; i < _listUpdates.Count; i++)
             {
                 _listUpdates[i].SelectedForDownload = true;
             }

             listView1.Invalidate();
         }

         private void tsbUncheckAll_Click(object sender, EventArgs e)
         {
             for (int i = 0; i < _listUpdates.Count; i++)
             {
                 _listUpdates[i].SelectedForDownload = false;
             }

             listView1.Invalidate();
         }

         /// <summary>
         /// Toggles the download flag of every selected row.
         /// </summary>
         private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
         {
             for (int i = 0; i < listView1.SelectedIndices.Count; i++)
             {
                 _listUpdates[listView1.SelectedIndices[i]].SelectedForDownload = !_listUpdates[listView1.SelectedIndices[i]].SelectedForDownload;
                 listView1.Invalidate();
             }
         }

         private void tsbDownloadUpdates_Click(object sender, EventArgs e)
         {
             // An empty list leaves the temp folder untouched.
             if (_listUpdates.Count == 0) return;

             string temp = Path.Combine(AppManager.BinPath, "TmpUpdates");
             // The folder is recreated empty, so the file count after the loop reflects only this
             // run.
             if (Directory.Exists(temp)) Directory.Delete(temp, true);
             Directory.CreateDirectory(temp);

             AppManager.WaitBegin("Загрузка обновлений");
             List<GinModUpdateInfo> Copied = new List<GinModUpdateInfo>();
             for (int i = 0; i < _listUpdates.Count; i++)
             {
                 GinModUpdateInfo info = _listUpdates[i];
                 if (info.SelectedForDownload) 
                 {
                     _updateAdapter.FillSource(info);
                     // An entry that fails WriteSource is unticked and stays in the list; written
                     // entries are collected for removal.
                     if (info.WriteSource()) Copied.Add(info);
                     else info.SelectedForDownload = false;
                 }
             }
             // The size is zeroed before the removals so the virtual list cannot request an index
             // in the middle of the change.
             listView1.VirtualListSize = 0;
             for (int i = 0; i < Copied.Count; i++)
             {
                 _listUpdates.Remove(Copied[i]);
             }
             listView1.VirtualListSize = _listUpdates.Count;
             listView1.Invalidate();
             AppManager.WaitEnd();

             DirectoryInfo dInfo = new DirectoryInfo(temp);
             // A file at any depth under the temp folder starts the copier. Otherwise success is
             // reported, and the control is closed once nothing is left.
             if (dInfo.GetFiles("*.*", SearchOption.AllDirectories).Length > 0)
             {
                 StartCopy();
             }
             else
             {
                 MessageBox.Show("All selected files updated");
                 if (_listUpdates.Count == 0) AppManager.VisualComponentsManager.Close(this);
             }
         }
         /// <summary>
         /// If the helper is missing, an error is reported and the temp folder is opened in the
         /// shell. Otherwise the helper starts and the application exits.
         /// </summary>
         private void StartCopy()
         {
             System.Diagnostics.Process copier = new System.Diagnostics.Process();
             string copyFileName = Path.Combine(Application.StartupPath, "gsu.exe");
             if (!File.Exists(copyFileName))
             {
                 AppManager.SendMessage("Не найден файл '" + copyFileName + "' " + "необходимый для копирования и перезапуска. Загруженные файлы сохранены в папку TmpUpdates.", "Ошибка", MessageLevel.Error, false, false);
                 ShellUtils.OpenFile(Path.Combine(AppManager.BinPath, "TmpUpdates"));
                 return;
             }
            // Four quoted arguments in a fixed order: executable file name, BinPath as source,
            // HomePath as destination, and the temp folder.
            System.Text.StringBuilder parms = new System.Text.StringBuilder();
             parms.Append(" \"");
             parms.Append(Path.GetFileName(Application.ExecutablePath)); // executable name
             parms.Append("\" \"");
             parms.Append(AppManager.BinPath); // source
             parms.Append("\" \"");
             parms.Append(AppManager.HomePath); // destination
             parms.Append("\" \"");
             parms.Append(Path.Combine(AppManager.BinPath, "TmpUpdates")); // temp folder
             parms.Append("\"");

             copier.StartInfo = new System.Diagnostics.ProcessStartInfo(copyFileName, parms.ToString());
             copier.StartInfo.UseShellExecute = true;
             copier.Start();

             Application.Exit();
         }

    }
}
