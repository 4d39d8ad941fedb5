/*
 * Shows mail message headers for one account and folder, newer than a start date, in a grid, and
 * lets the user view messages, link senders to partners and import attachments. Setting Service
 * rebuilds the grid columns and the detector drop-down. LoadData then fills a typed table from the
 * service and binds a DataView over it to the grid. Grid event handlers turn a grid row index into
 * a MailMessageInfo through that view, change the object, write it back with UpdateFromObject and
 * repaint. Service and Account must be assigned before LoadData; assigning DateAfter also creates
 * the date picker in the tool strip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Data;
using GingerCore.Mail;
using WeldaRel.Properties;

namespace WeldaRel.Mail
{
	public partial class MailListBrowser : UserControl, IVisualGingerElement
	{
		#region Fields
		private MailService _service;
		/// <summary>
		/// Replaced on each load; objects are read from rows with GetObject and written back with
		/// UpdateFromObject.
		/// </summary>
		private TypedDataTable<MailMessageInfo> _table;
		/// <summary>
		/// Bound to the grid, so row indexes from grid events are resolved through this view, not
		/// directly against _table.
		/// </summary>
		private DataView _view;
		/// <summary>
		/// Lower bound for loaded headers; the picker handler stores only its date part.
		/// </summary>
		private DateTime _dateAfter;
		/// <summary>
		/// Stays null until the user picks an item in the drop-down, and the attachment import
		/// refuses to run while it is null.
		/// </summary>
		private IDocumentMailDetector _selectedDetector = null;
		/// <summary>
		/// Kept so ResetGridColumns can reapply column and button visibility after it recreates the
		/// columns.
		/// </summary>
		private bool _autoDetectEnabled;
		/// <summary>
		/// This column has no DataPropertyName, so it is recognised by reference rather than by
		/// name.
		/// </summary>
		private DataGridViewButtonColumn _viewMessageColumn;
		#endregion

		#region Events
		/// <summary>
		/// Raised with the clicked row's message; the three Partner events are raised only when the
		/// service has no address book.
		/// </summary>
		public event EventHandler<MailMessageInfoEventArgs> AttachmentDownload;
		public event EventHandler<MailMessageInfoEventArgs> PartnerRequied;
		public event EventHandler<MailMessageInfoEventArgs> PartnerNewRequied;
		public event EventHandler<MailMessageInfoEventArgs> PartnerDismissRequied;
		#endregion

		#region Properties
		/// <summary>
		/// Assigning a non-null service rebuilds the columns and the detector list; null is
		/// ignored.
		/// </summary>
		public MailService Service { get { return _service; } set { SetMailService(value); } }
		public MailAccount Account { get; set; }
		/// <summary>
		/// Besides storing the value, the setter creates or updates the date picker in the tool
		/// strip.
		/// </summary>
		public DateTime DateAfter { get { return _dateAfter; } set { SetDateAfter(value); } }
		public String Folder { get; set; }
		/// <summary>
		/// Created in ResetGridColumns, so it is null until Service has been assigned.
		/// </summary>
		public DataGridViewLableEntityActionButtonsColumn PartnerColumn { get; private set; }
		#endregion

		#region Methods
		public MailListBrowser
			()
		{
			InitializeComponent();
		}
		private void SetDateAfter(DateTime value)
		{
			_dateAfter = value;
			SetDateTimePicker(value);
		}
		/// <summary>
		/// Проверка колонки на принадлежность к классу вложеных файлов.
		/// </summary>
		protected bool IsAttachmentColumn(int columnIndex)
		{
			// Columns are found by DataPropertyName, compared case-insensitively, so handlers keep
			// working if column order changes.
			if (!String.IsNullOrEmpty(dataGridView1.Columns[columnIndex].DataPropertyName)
			&& dataGridView1.Columns[columnIndex].DataPropertyName.Equals("AttachmentsCount", System.StringComparison.CurrentCultureIgnoreCase))
				return true;
			return false;
		}
		protected bool IsPartnerColumn(int columnIndex)
		{
			if (!String.IsNullOrEmpty(dataGridView1.Columns[columnIndex].DataPropertyName)
			&& dataGridView1.Columns[columnIndex].DataPropertyName.Equals("PartnerID", System.StringComparison.CurrentCultureIgnoreCase))
				return true;
			return false;
		}
		protected bool IsSelectionColor(int columnIndex)
		{
			if (!String.IsNullOrEmpty(dataGridView1.Columns[columnIndex].DataPropertyName)
			&& dataGridView1.Columns[columnIndex].DataPropertyName.Equals("Selected", System.StringComparison.CurrentCultureIgnoreCase))
			return true;
			return false;
		}
		/// <summary>
		/// Проверка колонки для определения удачно ли скачано письмо
		/// </summary>
		protected  bool IsDowmloadedColumn(int columnIndex)
		{
			if (!String.IsNullOrEmpty(dataGridView1.Columns[columnIndex].DataPropertyName) && dataGridView1.Columns[columnIndex].DataPropertyName.Equals("Downloaded", System.StringComparison.CurrentCultureIgnoreCase))
			return true;
			return false;
		}
		protected bool IsViewMessageColumn(int columnIndex)
		{
			// After ResetGridColumns the field refers to the newly created column, so this
			// comparison tracks the current grid.
			if (dataGridView1.Columns[columnIndex].Equals(_viewMessageColumn))
			return true;
			return false;
		}
		protected bool IsSubjectColumn(int columnIndex)
		{
			if (!String.IsNullOrEmpty(dataGridView1.Columns[columnIndex].DataPropertyName) && dataGridView1.Columns[columnIndex].DataPropertyName.Equals("Subject", System.StringComparison.CurrentCultureIgnoreCase))
				return true;
			return false;
		}
        /// <summary>
        /// Shows or hides every detector-related column and button together; the null checks allow
        /// a call when a column is absent.
        /// </summary>
        private void SetAutoDetectMode(bool value)
        {
            DataGridViewColumn column;

            column = GridUtils.FindGridColumnByDataProperty(dataGridView1, "RejectReason");
            if (column != null)
                column.Visible = value;

            column = GridUtils.FindGridColumnByDataProperty(dataGridView1, "FileNameToExport");
            if (column != null)
                column.Visible = value;

            column = GridUtils.FindGridColumnByDataProperty(dataGridView1, "Selected");
            if (column != null)
                column.Visible = value;

            tsddbDetectors.Visible = value;
            tsbDownloadAttachments.Visible = value;
            _autoDetectEnabled = value;
        }
        /// <summary>
        /// Clears and recreates all columns; with AutoGenerateColumns off only these columns appear
        /// when the view is bound. Order: check box, downloaded icon, attachments button, date,
        /// sender, address, partner, subject, reject reason, export file, view button.
        /// </summary>
        private void ResetGridColumns()
        {
			DataGridViewColumn col;
            dataGridView1.Columns.Clear();
            dataGridView1.AutoGenerateColumns = false;
            GridUtils.StyleGingerGridDefault(dataGridView1);

			//Select column
			var selcol = new DataGridViewCheckBoxColumn()
			{
				DataPropertyName = "Selected",
				HeaderText ="",
				Width = 30,
				Resizable = DataGridViewTriState.False,
				ReadOnly = false
			};
			// The only editable column; its Selected value decides which rows the attachment
			// import processes.
			dataGridView1.Columns.Add(selcol);
			
			//Downloaded images
			col = new DataGridViewTextBoxColumn()
			{
				DataPropertyName = "Downloaded",
				HeaderText = "",
				Width = 30,
				Resizable = DataGridViewTriState.False,
				ReadOnly = true
			};
			dataGridView1.Columns.Add(col);

			//Attachments
			col = new DataGridViewButtonColumn()
			{
				DataPropertyName = "AttachmentsCount",
				HeaderText = "",
				Width = 30,
				Resizable = DataGridViewTriState.False,
				ReadOnly = true
			};
			dataGridView1.Columns.Add(col);

			//Date
			col = new DataGridViewTextBoxColumn()
			{
				DataPropertyName = "Date",
				HeaderText = "Дата",
				Width = 100,
				Resizable = DataGridViewTriState.True,
				ReadOnly = true
			};
			// Two-digit day, month and year, then 24-hour time.
			col.DefaultCellStyle.Format = "dd.MM.yy HH:mm";
			dataGridView1.Columns.Add(col);

			
			//From
			col = new DataGridViewTextBoxColumn()
			{
				DataPropertyName = "From",
				HeaderText = "От",
				Width = 150,
				Resizable = DataGridViewTriState.True,
				ReadOnly = true
			};
			dataGridView1.Columns.Add(col);

			col = new DataGridViewTextBoxColumn()
			{
				DataPropertyName = "FromAdress",
				HeaderText = "Адрес",
				Width = 150,
				Resizable = DataGridViewTriState.True,
				ReadOnly = true
			};
			dataGridView1.Columns.Add(col);
			
			//LableActionButtons for contacnt with partner control
			PartnerColumn = new DataGridViewLableEntityActionButtonsColumn()
			{
				DataPropertyName = "PartnerID",
				HeaderText = "Контрагент",
				Width = 150,
				Resizable = DataGridViewTriState.True,
				AllowNew = false,
				AllowSelect = true,
				AllowDismiss = true
			};
			dataGridView1.Columns.Add(PartnerColumn);
			
			//subject
			col = new DataGridViewTextBoxColumn()
			{
				DataPropertyName = "Subject",
				HeaderText = "Тема",
				Width = 250,
				Resizable = DataGridViewTriState.True,
				ReadOnly = true
			};
			dataGridView1.Columns.Add(col);

			//RejectReason
			col = new DataGridViewTextBoxColumn()
			{
				DataPropertyName = "RejectReason",
				HeaderText = "Причина отказа",
				Width = 150,
				Resizable = DataGridViewTriState.True,
				ReadOnly = true
			};
			dataGridView1.Columns.Add(col);

			//Path to export
			col = new DataGridViewTextBoxColumn()
			{
				DataPropertyName = "FileNameToExport",
				HeaderText = "Файл",
				Width = 150,
				Resizable = DataGridViewTriState.True,
				ReadOnly = true
			};
			dataGridView1.Columns.Add(col);
			
			//ViewMessage images
			_viewMessageColumn = new DataGridViewButtonColumn()
			{
				HeaderText = "",
				Width = 30,
				Resizable = DataGridViewTriState.False,
				ReadOnly = true
			};
			// Unbound; its cells get an image in DataGridView1_CellPainting.
			dataGridView1.Columns.Add(_viewMessageColumn);
			
			// New columns start visible, so the current auto-detect state is applied again.
			SetAutoDetectMode(_autoDetectEnabled);
		}
		/// <summary>
		/// Unbinds the grid before disposing the old view and table so the grid never reads
		/// disposed objects, then loads headers for Account, DateAfter and Folder.
		/// </summary>
		private void GetData()
		{
			dataGridView1.DataSource = null;
			if (_view != null)
				_view.Dispose();
			if (_table != null)
				_table.Dispose();
            
            _table = Service.LoadMessageHeadersSince(Account, DateAfter, Folder);
			_view = new DataView(_table);

			// Runs on the new table before the view is bound, so the grid sees its result on first
			// display.
			new DataFieldSet(_service.AppManager).ParseTable(_table);
			   dataGridView1.DataSource = _view;
		}
		/// <summary>
		/// Maps a grid row through the view to its table row and then to the message object;
		/// returns null before any load.
		/// </summary>
		protected MailMessageInfo GetMailInfo(int rowIndex)
		{
			if (_view == null)
				return null;

			return _table.GetObject(_view[rowIndex].Row);
		}
		/// <summary>
		/// Looks for the picker by name and only updates its value when found. Otherwise it inserts
		/// a new picker at position 0 and subscribes ValueChanged after setting the value, so the
		/// first assignment does not trigger a reload.
		/// </summary>
		private void SetDateTimePicker(DateTime value)
		{
			for (int i = 0; i < toolStrip1.Items.Count; i++)
				if (toolStrip1.Items[i].Name.Equals(dateTimePickerName))
				{
					(((ToolStripControlHost)toolStrip1.Items[i]).Control as DateTimePicker).Value = value;
					return;
				}
			DateTimePicker dateTimePicker = new DateTimePicker();
			ToolStripControlHost host = new ToolStripControlHost(dateTimePicker, dateTimePickerName);
			toolStrip1.Items.Insert(0, host);
			dateTimePicker.Value = value;
			dateTimePicker.ValueChanged += new System.EventHandler(this.Picker_ValueChanged);
		}
		/// <summary>
		/// Reloads only when data was loaded before; until then a change is ignored by this
		/// handler. Time is dropped, so 14:30 on a day becomes midnight of that day.
		/// </summary>
		private void Picker_ValueChanged(object sender, EventArgs e)
		{
			if (_table != null)
			{
				_dateAfter = ((DateTimePicker)sender).Value.Date;
				Cursor = Cursors.WaitCursor;
				GetData();
				Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Rebuilds the drop-down from the service's detectors; an empty list hides all auto-detect
		/// UI. Each item keeps its detector in Tag for DetectorItem_Click.
		/// </summary>
		private void ResetDetectors()
		{
			tsddbDetectors.DropDownItems.Clear();
			IDocumentMailDetector[] detectors = Service.GetAvailableDetectors();
			SetAutoDetectMode(detectors.Length > 0);
			for (int i = 0; i < detectors.Length; i++)
			{
				ToolStripItem item = tsddbDetectors.DropDownItems.Add(detectors[i].GetDisplayName());
				item.Tag = detectors[i];
				item.Click += new System.EventHandler(this.DetectorItem_Click);
			}
		}
		/// <summary>
		/// Gives the chosen detector the service and account, lets it check every loaded message in
		/// table order, then refills the table from the returned objects.
		/// </summary>
		private void DetectorItem_Click(object sender, EventArgs e)
		{
			ToolStripItem item = sender as ToolStripItem;

			_selectedDetector = item.Tag as IDocumentMailDetector;
			_selectedDetector.Mail = Service;
			_selectedDetector.Account = Account;
			tsddbDetectors.Text = _selectedDetector.GetDisplayName();

			MailMessageInfo[] infos = new MailMessageInfo[_table.Rows.Count];
			for (int i = 0; i < _table.Rows.Count; i++)
				infos[i] = _table.GetObject(_table.Rows[i]);
			_selectedDetector.CheckMailInfos(infos);

			// The grid is unbound while rows are cleared and re-added, and AcceptChanges leaves
			// the new rows unmodified.
			dataGridView1.DataSource = null;
			_table.Rows.Clear();
			for (int i = 0; i < infos.Length; i++)
				_table.Add(infos[i]);
			_table.AcceptChanges();
			dataGridView1.Invalidate();
			dataGridView1.DataSource = _view;
		}
		/// <summary>
		/// Because null returns early, Release's Service = null leaves _service set.
		/// </summary>
		private void SetMailService(MailService value)
		{
			if (value == null)
				return;
			_service = value;
			ResetGridColumns();
			ResetDetectors();
		}
		/// <summary>
		/// An empty or null Folder is shown as Inbox after the account email.
		/// </summary>
		private string GetCaption()
		{
			if (String.IsNullOrEmpty(Folder))
				return Account.Email + " (Inbox)";
			return Account.Email + " (" + Folder + ")";
		}
		private Image GetImage()
		{
			return Resources.inbox;
		}
		#endregion

		#region IVisualGingerElement
		public bool Closeable
		{
			get
			{ return true; }
		}
		public string Caption
		{
			get
			{ return GetCaption(); }
		}
		public Image Image
		{
			get
			{ return GetImage(); }
		}
		/// <summary>
		/// Requires Service and Account to be set, since GetData uses both.
		/// </summary>
		public void LoadData()
		{
			GetData();
		}
		/// <summary>
		/// Unbinds and disposes the data; _view and _table still reference the disposed objects
		/// afterwards.
		/// </summary>
		public void Release()
		{
			dataGridView1.DataSource = null;
			if (_view != null)
				_view.Dispose();
			if (_table != null)
				_table.Dispose();
			Service = null;
			Account = null;
		}
		#endregion

		#region Events handlers
		/// <summary>
		/// Reads the full message before building a non-modal window that shows it.
		/// </summary>
		private void ShowMailMessageInfo(MailMessageInfo info)
		{
			Service.ReadMessageFull(info);
			Form form = new Form { Text = "Сообщение", Height = 640, Width = 480, Icon = Resources.mail1_icon };
			MailMessageInfoViewControl ctl = new MailMessageInfoViewControl();
			ctl.Service = Service;
			ctl.MailInfo = info;
			ctl.Dock = DockStyle.Fill;
			form.Controls.Add(ctl);
			form.Show();
		}
		/// <summary>
		/// Dispatches by column; the row check skips header clicks, which report row -1.
		/// </summary>
		private void DataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.RowIndex >= dataGridView1.RowCount)
				return;
			if (IsAttachmentColumn(e.ColumnIndex))
			{
				MailMessageInfo info = GetMailInfo(e.RowIndex);
				if (info != null)
				{
					Cursor = Cursors.WaitCursor;
					AttachmentDownload?.Invoke(this, new MailMessageInfoEventArgs(info));
					Cursor = Cursors.Default;
				}
			}
			else if (IsPartnerColumn(e.ColumnIndex))
			{
				// The cell's Action says which part was clicked; Idle means no action button, so
				// nothing happens.
				DataGridViewLableEntityActionButtonCell cell = (DataGridViewLableEntityActionButtonCell)dataGridView1[e.ColumnIndex, e.RowIndex];
				if (cell.Action == EntityAction.Idle)
					return;

				MailMessageInfo info = GetMailInfo(e.RowIndex);
				if (info != null)
				{
					// Without an address book the work is left to event subscribers, which may
					// change info; the row is then written back and repainted.
					if (Service.AdressBook == null)
					{
						if (cell.Action == EntityAction.Select)
							PartnerRequied?.Invoke(this, new MailMessageInfoEventArgs(info));
						else if (cell.Action == EntityAction.New)
							PartnerNewRequied?.Invoke(this, new MailMessageInfoEventArgs(info));
						else if (cell.Action == EntityAction.Dismiss)
							PartnerDismissRequied?.Invoke(this, new MailMessageInfoEventArgs(info));
						_table.UpdateFromObject(info);
						dataGridView1.InvalidateRow(e.RowIndex);
						return;
					}
					// SelectPartnerID returning null means nothing was chosen; otherwise the
					// sender address is attached to that partner and the id converted to int.
					if (cell.Action == EntityAction.Select)
					{
						object partnerId = Service.AdressBook.SelectPartnerID();
						if (partnerId == null)
							return;
						Service.AdressBook.AddEmailForPartner(partnerId, info.FromAdress);
						info.PartnerID = (int)Convert.ChangeType(partnerId, typeof(int));
					}
					else if (cell.Action == EntityAction.Dismiss)
					{
						// PartnerID 0 means no linked partner, so there is nothing to remove;
						// removal needs the user's confirmation.
						if (info.PartnerID == 0)
							return;
						if (MessageBox.Show("Удалить " + info.FromAdress + " из адресной книги?", Service.GetDisplayName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
						{
							Service.AdressBook.RemoveEmailFromPartner(info.PartnerID, info.FromAdress);
							info.PartnerID = 0;
						}
					}
					else
					{
						object partnerId;
						// The partner is linked only when CreatePartner reports success.
						if ((cell.Action == EntityAction.New) && Service.AdressBook.CreatePartner(out partnerId))
						{ 
							Service.AdressBook.AddEmailForPartner(partnerId, info.FromAdress);
							info.PartnerID = Convert.ToInt32(partnerId);
						}
					}
					// Writes the changed info back into its row so the grid shows the new partner.
					_table.UpdateFromObject(info);
					dataGridView1.InvalidateRow(e.RowIndex);
					return;
				}
			}
			else if (IsViewMessageColumn(e.ColumnIndex))
			{
				MailMessageInfo info = GetMailInfo(e.RowIndex);
				if (info != null)
					ShowMailMessageInfo(info);
			}
		 }
		/// <summary>
		/// Attachment icon: count 0 gives an empty cell; any export file name gives the highlighted
		/// icon whatever the count; otherwise 1 gives a single document and, say, 3 gives the
		/// multi-document icon. The downloaded column shows the same icon for downloaded or seen
		/// mail.
		/// </summary>
		private void DataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex >= 0 && e.RowIndex < dataGridView1.RowCount)
			{
				if (IsAttachmentColumn(e.ColumnIndex))
				{
					int count = (int)_view[e.RowIndex].Row["AttachmentsCount"];
					string exportFilePath = _view[e.RowIndex].Row["FileNameToExport"].ToString();
					if (count == 0)
						GraphicUtils.DrawEmptyCell(dataGridView1, e, false);
					else if (!String.IsNullOrEmpty(exportFilePath))
						GraphicUtils.DrawImageOnButtonCell(dataGridView1, Resources.document_heart, e);
					else if (count == 1)
						GraphicUtils.DrawImageOnButtonCell(dataGridView1, Resources.document_plain, e);
					else
						GraphicUtils.DrawImageOnButtonCell(dataGridView1, Resources.documents, e);
				}
				else if (IsDowmloadedColumn(e.ColumnIndex))
				{
					if ((bool)_view[e.RowIndex].Row["Downloaded"])
						GraphicUtils.DrawImageCell(dataGridView1, Resources.mail, e);
					else if ((bool)_view[e.RowIndex].Row["Seen"])
						GraphicUtils.DrawImageCell(dataGridView1, Resources.mail, e);
					else
						GraphicUtils.DrawImageCell(dataGridView1, Resources.mail2, e);
				}
				else if (IsViewMessageColumn(e.ColumnIndex))
					GraphicUtils.DrawImageOnButtonCell(dataGridView1, Resources.document_view, e);
				// Applies to every column, so unseen messages show as bold rows.
				if (!(bool)_view[e.RowIndex].Row["Seen"])
					e.CellStyle.Font = new Font(dataGridView1.DefaultCellStyle.Font, FontStyle.Bold);
			}
		}
		/// <summary>
		/// Imports attachments of checked rows that have an export file. The MailTmp folder under
		/// the application path is deleted and recreated each run, so earlier files and logs are
		/// lost. The controller for the detector's import id must implement IMailPriceListImporter.
		/// </summary>
		private void TsbDownloadAttachments_Click(object sender, EventArgs e)
		{
			if (_selectedDetector == null)
			{
				MessageBox.Show("Не выбран определитель");
				return;
			}

			List<string> log = new List<string>();
			string path = Path.Combine(Service.GetApplicationPath(), "MailTmp");
			if (Directory.Exists(path))
				Directory.Delete(path, true);
			Application.DoEvents();
			Directory.CreateDirectory(path);
			Application.DoEvents();
			IDataSetConverter controller = Service.AppManager.GetDataController(_selectedDetector.ImportControllerID, null) as IDataSetConverter;
			if (!ReflectionUtils.InterfaceImplemented(controller.GetType(), typeof(IMailPriceListImporter)))
			{
				MessageBox.Show("Не реализован интерфейс IMailPriceListImporter");
				return;
			}
			IMailPriceListImporter productor = controller as IMailPriceListImporter;
			List<MailMessageInfo> messages = new List<MailMessageInfo>();
			Cursor = Cursors.WaitCursor;
			// Walks rows in table order; each message stops at its first failing step and logs it
			// with the sender address.
			for (int i = 0; i < _table.Rows.Count; i++)
			{
				MailMessageInfo info = _table.GetObject(i);
				if (!String.IsNullOrEmpty(info.FileNameToExport) && info.Selected == true)
				{
					string fname = Path.GetFileName(info.FileNameToExport);
					string fnptr = Path.Combine(path, fname);
					if (!Service.MailProducer.DownloadAttachmentFile(info, info.FileNameToExport, fnptr))
						log.Add("Error downloading " + info.FromAdress);
					else if (!controller.LoadDataSet(fnptr))
						log.Add("Unable to read " + fname + " " + info.FromAdress);
					else if (!controller.RunImportTable(info.Script))
						log.Add("Error executing script " + info.FromAdress);
					else if (controller.Table.Rows.Count == 0)
						log.Add("No data loaded " + info.FromAdress);
					else
					{
						// Reset before each CreateTitle call, so every message starts from TitleID
						// 0.
						controller.TitleID = 0;
						productor.MailInfo = info;
						if (!productor.CreateTitle())
							log.Add("Unable to create title for " + info.FromAdress);
						else if (!productor.UploadTable())
							log.Add("Unable to upload table from " + info.FromAdress);
						else
						{
							// Only fully imported messages are flagged downloaded and then marked
							// seen.
							info.Downloaded = true;
							messages.Add(info);
						}
					}
				}
			}
			Cursor = Cursors.Default;
			// Called even when no message succeeded, with an empty array.
			Service.MailProducer.SetSeen(messages.ToArray(), Folder);
			for (int i = 0; i < messages.Count; i++)
				_table.UpdateFromObject(messages[i]);
			dataGridView1.Invalidate();
			// The log file is written even when empty; its count picks the final message box.
			File.WriteAllLines(Path.Combine(path, "log.txt"), log.ToArray());
			if (log.Count > 0)
				MessageBox.Show("Check the log file", Service.GetDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			else
				MessageBox.Show("All downloaded", Service.GetDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		private void DataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
		}
		/// <summary>
		/// Double-clicking the downloaded icon marks that message seen and repaints the row.
		/// </summary>
		private void dataGridView1_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && e.RowIndex < dataGridView1.RowCount && IsDowmloadedColumn(e.ColumnIndex))
			{
				MailMessageInfo info = _table.GetObject(_view[e.RowIndex].Row);
				Service.MailProducer.SetSeen(new MailMessageInfo[] { info }, Folder);
				_table.UpdateFromObject(info);
				dataGridView1.InvalidateRow(e.RowIndex);
			}
		}
		/// <summary>
		/// Marks one message seen in the current folder and repaints the whole grid.
		/// </summary>
		public void SetSeen(MailMessageInfo info)
		{
			Service.MailProducer.SetSeen(new MailMessageInfo[] { info }, Folder);
			_table.UpdateFromObject(info);
			dataGridView1.Invalidate();
		}
		/// <summary>
		/// Appended after existing items; the date picker stays at position 0.
		/// </summary>
		public void AddToolStripButton(ToolStripItem btn)
		{
			toolStrip1.Items.Add(btn);
		}
		#endregion

		/// <summary>
		/// Lets SetDateTimePicker find its picker among tool strip items.
		/// </summary>
		private static readonly string dateTimePickerName = "startDatePicker";

		private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Skips header rows and indexes outside the view.
			if (e.RowIndex < 0 || e.RowIndex >= _view.Count)
				return;
			if (IsPartnerColumn(e.ColumnIndex))
			{
				// Ids above 0 are shown by partner name when there is an address book. Otherwise a
				// placeholder is shown, and the address book is not queried.
				int partnerID = (int)_view[e.RowIndex].Row["PartnerID"];
				if (partnerID > 0 && Service.AdressBook != null)
					e.Value = Service.AdressBook.GetPartnerNameByID(partnerID).ToString();
				else
					e.Value = "<...>";
			}
		}

		/// <summary>
		/// Acts on the current cell's row; any exception, including having no current cell, is
		/// reported as a popup.
		/// </summary>
		private void menuDownloadRawMessage_Click(object sender, EventArgs e)
		{
			try
			{
				MailMessageInfo info = _table.GetObject(_view[dataGridView1.CurrentCell.RowIndex].Row);
				if (info != null)
				{
					_service.DownloadRawMessage(Account, info);
				}
			}
			catch (Exception ex)
			{
				_service.AppManager.SendPopupMessage(ex, _service.GetDisplayName());
			}
		}
	}
}
