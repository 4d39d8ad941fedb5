/*
 * Builds a checklist of program files and posts the checked ones to an update repository through
 * an adapter from AppManager. Prepare must run after AppManager is set: it gets the adapter and
 * caches the repository's current entries by file name. Rows come from a folder scan or a
 * single-file dialog, and AddFileInfo marks each one "Добавить" (checked) or "Обновить" (checked
 * when the local file is newer). Posting sends each checked row with its edited folder and
 * description, then UpdateStatus reloads the cache and marks every row again. Release clears the
 * cache and drops AppManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel.Config
{
    public partial class UpdateRepositoryCtrl : UserControl, IVisualGingerElement
    {
        public GingerAppManager AppManager { get; set; }

        /// <summary>
        /// Repository entries keyed by TargetFileName, compared case-insensitively; for duplicate
        /// names the first entry is kept. Rows are matched by bare file name, so two local files
        /// with the same name in different folders both match one entry.
        /// </summary>
        Dictionary<string, GinModUpdateInfo> _existUpdates = new Dictionary<string, GinModUpdateInfo>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Set in Prepare; when it is null, the load and add buttons stay disabled.
        /// </summary>
        IUpdatesAdapter _updateAdapter;

        public UpdateRepositoryCtrl()
        {
            InitializeComponent();
        }

        public bool Closeable => true;
        public string Caption
        {
            get { return "Обновить репозиторий"; }
        }

        public void Release()
        {
            _existUpdates.Clear();
            AppManager = null;
        }

        /// <summary>
        /// Unlike UpdateStatus, this fills the cache without clearing it, so keys already present
        /// keep their earlier entry.
        /// </summary>
        public void Prepare()
        {
            if (AppManager == null) throw new Exception("App manager requied");
            _updateAdapter = AppManager.CreateUpdatesAdapter();
            if (_updateAdapter == null)
            {
                tsbPathLoad.Enabled = false;
                tsbAddFile.Enabled = false;
                return;
            }

            tsbPathLoad.Enabled = true;
            tsbAddFile.Enabled = true;
            var existUpdates = _updateAdapter.GetRepositoryItems();
            for (int i = 0; i < existUpdates.Length; i++)
            {
                if (!_existUpdates.ContainsKey(existUpdates[i].TargetFileName))
                {
                    _existUpdates.Add(existUpdates[i].TargetFileName, existUpdates[i]);
                }
            }
        }

        /// <summary>
        /// .dll files are collected from every subfolder, but .exe files come from the chosen
        /// folder itself. For example, sub\a.dll is listed while sub\b.exe is not.
        /// </summary>
        List<FileInfo> GetUpdateProgramFilesList(string folder)
        {
            var result = new List<FileInfo>();
            var pathInfo = new DirectoryInfo(folder);
            result.AddRange(pathInfo.GetFiles("*.dll", SearchOption.AllDirectories));
            result.AddRange(pathInfo.GetFiles("*.exe", SearchOption.TopDirectoryOnly));

            return result; 
        }

        /// <summary>
        /// HomePath is tested before BinPath, and the result keeps its leading separator. For
        /// example, HomePath "C:\App" and file "C:\App\plugins\x.dll" give "\plugins". A file under
        /// neither path gets its absolute directory.
        /// </summary>
        string GetOutputFolder(FileInfo info)
        {
            if (info.FullName.StartsWith(AppManager.HomePath, StringComparison.CurrentCultureIgnoreCase))
            {
                return info.DirectoryName.Substring(AppManager.HomePath.Length);
            }
            if (info.FullName.StartsWith(AppManager.BinPath, StringComparison.CurrentCultureIgnoreCase))
            {
                return info.DirectoryName.Substring(AppManager.BinPath.Length);
            }

            return info.DirectoryName;
        }

        /// <summary>
        /// Uses the same test order as GetOutputFolder. AddFileInfo uses the numeric enum value
        /// directly as an index into imageList1, so the enum order and the image list order must
        /// stay aligned.
        /// </summary>
        GinModUpdatePath GetUpdatePath(FileInfo info)
        {
            if (info.FullName.StartsWith(AppManager.HomePath, StringComparison.CurrentCultureIgnoreCase))
            {
                return GinModUpdatePath.Ginger;
            }
            if (info.FullName.StartsWith(AppManager.BinPath, StringComparison.CurrentCultureIgnoreCase))
            {
                return GinModUpdatePath.Bin;
            }

            return GinModUpdatePath.GingerBin;
        }

        /// <summary>
        /// Subitem positions are fixed: 0 name, 1 full path, 2 target folder, 3 status, 4
        /// description. UpdateStatus and tsbRunUpdate_Click read columns 2–4 by index. Adding the
        /// same file twice gives two rows.
        /// </summary>
        void AddFileInfo(FileInfo info)
        {
            var item = new ListViewItem(info.Name);
            item.SubItems.Add(info.FullName);
            item.SubItems.Add(GetOutputFolder(info));
            if (_existUpdates.ContainsKey(info.Name))
            {
                item.SubItems.Add("Обновить");
                // A row is checked only when the local write time is later than the stored date.
                // An equal or older file stays unchecked.
                item.Checked = _existUpdates[info.Name].FileDate < info.LastWriteTime;
                item.SubItems.Add(_existUpdates[info.Name].FileDescription);
            }
            else
            {
                item.SubItems.Add("Добавить");
                item.Checked = true;
                item.SubItems.Add("");
            }

            // The FileInfo in Tag is what UpdateStatus and the post loop read back later.
            item.Tag = info;
            item.ImageIndex = (int)GetUpdatePath(info);
            item.StateImageIndex = item.ImageIndex;
            listView1.Items.Add(item);
        }

        /// <summary>
        /// Rebuilds the cache from the adapter and recomputes status, check state and description
        /// for every row. Edited descriptions are replaced by repository values, or emptied for
        /// files not yet in the repository. Edited target folders in column 2 are left as they are.
        /// </summary>
        void UpdateStatus()
        {
            _existUpdates.Clear();
            var existUpdates = _updateAdapter.GetRepositoryItems();
            for (int i = 0; i < existUpdates.Length; i++)
            {
                if (!_existUpdates.ContainsKey(existUpdates[i].TargetFileName))
                {
                    _existUpdates.Add(existUpdates[i].TargetFileName, existUpdates[i]);
                }
            }

            for (int i = 0; i < listView1.Items.Count; i++)
            {
                var info = listView1.Items[i].Tag as FileInfo;
                if (_existUpdates.ContainsKey(info.Name))
                {
                    listView1.Items[i].SubItems[3].Text = "Обновить";
                    listView1.Items[i].Checked = _existUpdates[info.Name].FileDate < info.LastWriteTime;
                    listView1.Items[i].SubItems[4].Text = _existUpdates[info.Name].FileDescription;
                }
                else
                {
                    listView1.Items[i].SubItems[3].Text = "Добавить";
                    listView1.Items[i].Checked = true;
                    listView1.Items[i].SubItems[4].Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// In the dialog, Yes appends to the current rows, No clears them and Cancel aborts. With
        /// an empty list no question is asked and the list is simply filled.
        /// </summary>
        private void tsbPathLoad_Click(object sender, EventArgs e)
        {
            var append = false;
            if (listView1.Items.Count > 0)
            {
                var result = MessageBox.Show("Добавить в текущий список?\r\n (Да - очистить Нет - оставить Отмена - ничего не делать)", Properties.Resources.strConfirmRequied, MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }

                if (result == DialogResult.Yes)
                {
                    append = true;
                }
            }

            using (var folderDlg = new FolderBrowserDialog())
            {
                folderDlg.SelectedPath = AppManager.BinPath;
                folderDlg.ShowNewFolderButton = false;
                if (folderDlg.ShowDialog() == DialogResult.OK)
                {
                    // Suspends repainting while many rows are added in one pass.
                    listView1.BeginUpdate();
                    if (!append )
                    {
                        listView1.Items.Clear();
                    }
                    var files = GetUpdateProgramFilesList(folderDlg.SelectedPath);
                    for (int i = 0; i < files.Count; i++)
                    {
                        AddFileInfo(files[i]);
                    }
                    listView1.EndUpdate();
                }
            }
        }
        
        private void tsbAddFile_Click(object sender, EventArgs e)
        {
            using (var fileDlg = new OpenFileDialog())
            {
                fileDlg.Filter = "All Files|*.*";
                if (fileDlg.ShowDialog() == DialogResult.OK)
                {
                    AddFileInfo(new FileInfo(fileDlg.FileName));
                }
            }
        }

        /// <summary>
        /// Edits the target folder of the first selected row only; posting sends this text
        /// unchanged.
        /// </summary>
        private void tsbChangeOutputFolder_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                return;
            }

            var val = listView1.SelectedItems[0].SubItems[2].Text;
            string val1;
            if (InputUtils.EditStringShort(val, listView1.SelectedItems[0].Text, "", out val1))
            {
                listView1.SelectedItems[0].SubItems[2].Text = val1;
            }
        }

        /// <summary>
        /// Edits column 4. After a post, UpdateStatus overwrites this text for files that exist in
        /// the repository.
        /// </summary>
        private void tabChangeDerscription_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                return;
            }

            var val = listView1.SelectedItems[0].SubItems[4].Text;
            string val1;
            if (InputUtils.EditStringShort(val, listView1.SelectedItems[0].Text, "", out val1))
            {
                listView1.SelectedItems[0].SubItems[4].Text = val1;
            }
        }

        /// <summary>
        /// Removes only the first selected row, even when several are selected. The Delete key
        /// shortcut leads here as well.
        /// </summary>
        private void tsbRemove_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                return;
            }

            listView1.Items.Remove(listView1.SelectedItems[0]);
        }

        private void tsbRunUpdate_Click(object sender, EventArgs e)
        {
            if (listView1.Items.Count == 0)
            {
                return;
            }
            if (MessageBox.Show("Загрузить обновление репозитория?", Properties.Resources.strConfirmRequied, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }

            // The progress total is the full row count, although only checked rows report a step.
            AppManager.SendProgressStart("Обновление репозитория", listView1.Items.Count);

            for (int i = 0; i < listView1.Items.Count; i++)
            {
                var item = listView1.Items[i];
                if (item.Checked)
                {
                    var info = item.Tag as FileInfo;
                    // Sends the local full path, the target folder text and the description text.
                    // A row is unchecked only when the adapter reports success, so failed rows
                    // stay checked until UpdateStatus recomputes them.
                    if (_updateAdapter.PostSource(info.FullName, item.SubItems[2].Text, item.SubItems[4].Text))
                    {
                        item.Checked = false;
                    }

                    // Reports the row index, so unchecked rows make the reported position jump
                    // ahead.
                    AppManager.SendProgressStep(i);
                }
            }

            AppManager.SendProgressEnd();
            // Refreshes from the repository so that posted files now show "Обновить" and are
            // checked by date.
            UpdateStatus();
        }
}
}
