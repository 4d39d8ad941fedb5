namespace WeldaRel
{
    public partial class GingerDataObjectsGridBroswer : System.Windows.Forms.UserControl, GingerCore.IVisualGingerTabElement, GingerCore.IVisualGingerElement, global::System.IDisposable, GingerCore.IGingerElement, GingerCore.IVisualGingerDataBrowser, GingerCore.IHelperSuggestAcceptable, GingerCore.ILocatable
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbShowGroups = new System.Windows.Forms.ToolStripButton();
            this.tsbShowAcceptSender = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbSendGlobalContext = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbEdit = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCopy = new System.Windows.Forms.ToolStripButton();
            this.tsbPaste = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmPasteFromExchange = new System.Windows.Forms.ToolStripMenuItem();
            this.tsnPasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbPasteFromFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbFirst = new System.Windows.Forms.ToolStripButton();
            this.tsbFastPrev = new System.Windows.Forms.ToolStripButton();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.tsbFastNext = new System.Windows.Forms.ToolStripButton();
            this.tsbLast = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.tsbReload = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbListenHelperSuggestion = new System.Windows.Forms.ToolStripDropDownButton();
            this.notListenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.confirmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.acceptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbEditableMode = new System.Windows.Forms.ToolStripButton();
            this.tsbColumnsSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCheckList = new System.Windows.Forms.ToolStripButton();
            this.tsbFind = new System.Windows.Forms.ToolStripButton();
            this.tsbFilter = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbEnableFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmQuickFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmExtendedFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmExtendedFilterTop = new System.Windows.Forms.ToolStripMenuItem();
            this.clearFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbBrush = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbExport = new System.Windows.Forms.ToolStripDropDownButton();
            this.excelViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.excelDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainerRight = new System.Windows.Forms.SplitContainer();
            this.splitContainerLeft = new System.Windows.Forms.SplitContainer();
            this.PanelLeft = new System.Windows.Forms.Panel();
            this.panelheaderLeft = new System.Windows.Forms.Panel();
            this.lblLeftCaption = new System.Windows.Forms.Label();
            this.btnCloseLeft = new System.Windows.Forms.Button();
            this.splitContainerTop = new System.Windows.Forms.SplitContainer();
            this.PanelTop = new System.Windows.Forms.Panel();
            this.panelHeaderTop = new System.Windows.Forms.Panel();
            this.lblTopCaption = new System.Windows.Forms.Label();
            this.btnCloseTopPanel = new System.Windows.Forms.Button();
            this.splitContainerBottom = new System.Windows.Forms.SplitContainer();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.PanelBottom = new System.Windows.Forms.Panel();
            this.panelBottomHeader = new System.Windows.Forms.Panel();
            this.btnCloseBottomPanel = new System.Windows.Forms.Button();
            this.PanelRight = new System.Windows.Forms.Panel();
            this.tabControlRight = new System.Windows.Forms.TabControl();
            this.panelHeaderRight = new System.Windows.Forms.Panel();
            this.lblRightCaption = new System.Windows.Forms.Label();
            this.btnCloseRightPanel = new System.Windows.Forms.Button();
            this.gridContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteFromExchangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editCellsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSplitEditBlock = new System.Windows.Forms.ToolStripSeparator();
            this.copyValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addWithCurrentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSplitCopyPasteBlock = new System.Windows.Forms.ToolStripSeparator();
            this.quickFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterByValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuQuickSort = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSplitRefreshBlock = new System.Windows.Forms.ToolStripSeparator();
            this.goToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendContextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerSearchBuffer = new System.Windows.Forms.Timer(this.components);
            this.ToolStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerRight)).BeginInit();
            this.splitContainerRight.Panel1.SuspendLayout();
            this.splitContainerRight.Panel2.SuspendLayout();
            this.splitContainerRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerLeft)).BeginInit();
            this.splitContainerLeft.Panel1.SuspendLayout();
            this.splitContainerLeft.Panel2.SuspendLayout();
            this.splitContainerLeft.SuspendLayout();
            this.panelheaderLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTop)).BeginInit();
            this.splitContainerTop.Panel1.SuspendLayout();
            this.splitContainerTop.Panel2.SuspendLayout();
            this.splitContainerTop.SuspendLayout();
            this.panelHeaderTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerBottom)).BeginInit();
            this.splitContainerBottom.Panel1.SuspendLayout();
            this.splitContainerBottom.Panel2.SuspendLayout();
            this.splitContainerBottom.SuspendLayout();
            this.panelBottomHeader.SuspendLayout();
            this.PanelRight.SuspendLayout();
            this.panelHeaderRight.SuspendLayout();
            this.gridContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ToolStrip
            // 
            this.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbShowGroups,
            this.tsbShowAcceptSender,
            this.tsbSendGlobalContext,
            this.toolStripSeparator5,
            this.tsbAdd,
            this.tsbEdit,
            this.tsbDelete,
            this.toolStripSeparator1,
            this.tsbCopy,
            this.tsbPaste,
            this.toolStripSeparator2,
            this.tsbFirst,
            this.tsbFastPrev,
            this.toolStripTextBox1,
            this.tsbFastNext,
            this.tsbLast,
            this.toolStripSeparator3,
            this.tsbSave,
            this.tsbReload,
            this.toolStripSeparator4,
            this.tsbListenHelperSuggestion,
            this.tsbEditableMode,
            this.tsbColumnsSetup,
            this.toolStripSeparator6,
            this.tsbCheckList,
            this.tsbFind,
            this.tsbFilter,
            this.tsbBrush,
            this.toolStripSeparator7,
            this.tsbExport});
            this.ToolStrip.Location = new System.Drawing.Point(0, 0);
            this.ToolStrip.Name = "ToolStrip";
            this.ToolStrip.Size = new System.Drawing.Size(1248, 27);
            this.ToolStrip.TabIndex = 0;
            this.ToolStrip.Text = "toolStrip1";
            // 
            // tsbShowGroups
            // 
            this.tsbShowGroups.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbShowGroups.Image = global::WeldaRel.Properties.Resources.folders_explore_16r;
            this.tsbShowGroups.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbShowGroups.Name = "tsbShowGroups";
            this.tsbShowGroups.Size = new System.Drawing.Size(29, 24);
            this.tsbShowGroups.Text = "Группы";
            this.tsbShowGroups.Visible = false;
            // 
            // tsbShowAcceptSender
            // 
            this.tsbShowAcceptSender.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbShowAcceptSender.Image = global::WeldaRel.Properties.Resources.window_split_ver;
            this.tsbShowAcceptSender.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbShowAcceptSender.Name = "tsbShowAcceptSender";
            this.tsbShowAcceptSender.Size = new System.Drawing.Size(34, 24);
            this.tsbShowAcceptSender.Text = "Подбор";
            this.tsbShowAcceptSender.ToolTipText = "Открыть внизу окно подбора";
            // 
            // tsbSendGlobalContext
            // 
            this.tsbSendGlobalContext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSendGlobalContext.Image = global::WeldaRel.Properties.Resources.bell_16;
            this.tsbSendGlobalContext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSendGlobalContext.Name = "tsbSendGlobalContext";
            this.tsbSendGlobalContext.Size = new System.Drawing.Size(29, 24);
            this.tsbSendGlobalContext.Text = "В контекст";
            this.tsbSendGlobalContext.ToolTipText = "Автоматическая отправка в контекст приложения";
            this.tsbSendGlobalContext.Click += new System.EventHandler(this.tsbSendGlobalContext_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 27);
            // 
            // tsbAdd
            // 
            this.tsbAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAdd.Image = global::WeldaRel.Properties.Resources.add_new_16;
            this.tsbAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAdd.Name = "tsbAdd";
            this.tsbAdd.Size = new System.Drawing.Size(29, 24);
            this.tsbAdd.Text = "Добавить";
            this.tsbAdd.ToolTipText = "Добавить новые данные";
            this.tsbAdd.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbEdit
            // 
            this.tsbEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbEdit.Image = global::WeldaRel.Properties.Resources.accept_new_16;
            this.tsbEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEdit.Name = "tsbEdit";
            this.tsbEdit.Size = new System.Drawing.Size(29, 24);
            this.tsbEdit.Text = "Изменить";
            this.tsbEdit.ToolTipText = "Изменить данные в текущй строке";
            this.tsbEdit.Click += new System.EventHandler(this.tsbEdit_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDelete.Image = global::WeldaRel.Properties.Resources.delete_new_16;
            this.tsbDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Size = new System.Drawing.Size(29, 24);
            this.tsbDelete.Text = "Удалить";
            this.tsbDelete.ToolTipText = "Удалить запись(и) таблицы";
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // tsbCopy
            // 
            this.tsbCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCopy.Image = global::WeldaRel.Properties.Resources.table_multiple_16;
            this.tsbCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCopy.Name = "tsbCopy";
            this.tsbCopy.Size = new System.Drawing.Size(29, 24);
            this.tsbCopy.Text = "Копировать запись";
            this.tsbCopy.ToolTipText = "Копировать запись(и) для обмена внутри программы";
            this.tsbCopy.Click += new System.EventHandler(this.tsbCopy_Click);
            // 
            // tsbPaste
            // 
            this.tsbPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPaste.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmPasteFromExchange,
            this.tsnPasteFromClipboard,
            this.tsbPasteFromFile});
            this.tsbPaste.Image = global::WeldaRel.Properties.Resources.table_add_16;
            this.tsbPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPaste.Name = "tsbPaste";
            this.tsbPaste.Size = new System.Drawing.Size(34, 24);
            this.tsbPaste.Text = "Вставить данные";
            this.tsbPaste.ToolTipText = "Добавить данные из внешнего источника или обмена записями программы";
            // 
            // tsmPasteFromExchange
            // 
            this.tsmPasteFromExchange.Image = global::WeldaRel.Properties.Resources.table_multiple_16;
            this.tsmPasteFromExchange.Name = "tsmPasteFromExchange";
            this.tsmPasteFromExchange.Size = new System.Drawing.Size(212, 26);
            this.tsmPasteFromExchange.Text = "Обмен записями";
            this.tsmPasteFromExchange.Click += new System.EventHandler(this.tsbPaste_Click);
            // 
            // tsnPasteFromClipboard
            // 
            this.tsnPasteFromClipboard.Image = global::WeldaRel.Properties.Resources.paste_plain_16;
            this.tsnPasteFromClipboard.Name = "tsnPasteFromClipboard";
            this.tsnPasteFromClipboard.Size = new System.Drawing.Size(212, 26);
            this.tsnPasteFromClipboard.Text = "Буфер обмена";
            this.tsnPasteFromClipboard.Click += new System.EventHandler(this.fromClipboardToolStripMenuItem_Click);
            // 
            // tsbPasteFromFile
            // 
            this.tsbPasteFromFile.Image = global::WeldaRel.Properties.Resources.table_excel_16;
            this.tsbPasteFromFile.Name = "tsbPasteFromFile";
            this.tsbPasteFromFile.Size = new System.Drawing.Size(212, 26);
            this.tsbPasteFromFile.Text = "Файл";
            this.tsbPasteFromFile.Click += new System.EventHandler(this.fromFileToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // tsbFirst
            // 
            this.tsbFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFirst.Image = global::WeldaRel.Properties.Resources.resultset_first_16;
            this.tsbFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFirst.Name = "tsbFirst";
            this.tsbFirst.Size = new System.Drawing.Size(29, 24);
            this.tsbFirst.Text = "Первая запись";
            this.tsbFirst.Click += new System.EventHandler(this.tsbFirst_Click);
            // 
            // tsbFastPrev
            // 
            this.tsbFastPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFastPrev.Image = global::WeldaRel.Properties.Resources.resultset_previous_16;
            this.tsbFastPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFastPrev.Name = "tsbFastPrev";
            this.tsbFastPrev.Size = new System.Drawing.Size(29, 24);
            this.tsbFastPrev.Text = "Предыдущая";
            this.tsbFastPrev.ToolTipText = "Предыдущая страница";
            this.tsbFastPrev.Visible = false;
            this.tsbFastPrev.Click += new System.EventHandler(this.tsbFastPrev_Click);
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.ReadOnly = true;
            this.toolStripTextBox1.Size = new System.Drawing.Size(132, 27);
            this.toolStripTextBox1.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolStripTextBox1.ToolTipText = "Количество строк";
            // 
            // tsbFastNext
            // 
            this.tsbFastNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFastNext.Image = global::WeldaRel.Properties.Resources.resultset_next_16;
            this.tsbFastNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFastNext.Name = "tsbFastNext";
            this.tsbFastNext.Size = new System.Drawing.Size(29, 24);
            this.tsbFastNext.Text = "Следующая";
            this.tsbFastNext.ToolTipText = "Следующая страница";
            this.tsbFastNext.Visible = false;
            this.tsbFastNext.Click += new System.EventHandler(this.tsbFastNext_Click);
            // 
            // tsbLast
            // 
            this.tsbLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLast.Image = global::WeldaRel.Properties.Resources.resultset_last_16;
            this.tsbLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLast.Name = "tsbLast";
            this.tsbLast.Size = new System.Drawing.Size(29, 24);
            this.tsbLast.Text = "Последняя запись";
            this.tsbLast.Click += new System.EventHandler(this.tsbLast_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // tsbSave
            // 
            this.tsbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSave.Image = global::WeldaRel.Properties.Resources.disk_blue;
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(29, 24);
            this.tsbSave.Text = "Сохранить изменения";
            // 
            // tsbReload
            // 
            this.tsbReload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbReload.Image = global::WeldaRel.Properties.Resources.table_lightning_16;
            this.tsbReload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbReload.Name = "tsbReload";
            this.tsbReload.Size = new System.Drawing.Size(29, 24);
            this.tsbReload.Text = "Обновить";
            this.tsbReload.ToolTipText = "Загружает свежие данные в таблицу";
            this.tsbReload.Click += new System.EventHandler(this.tsbReload_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 27);
            // 
            // tsbListenHelperSuggestion
            // 
            this.tsbListenHelperSuggestion.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbListenHelperSuggestion.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.notListenToolStripMenuItem,
            this.confirmToolStripMenuItem,
            this.acceptToolStripMenuItem});
            this.tsbListenHelperSuggestion.Image = global::WeldaRel.Properties.Resources.bell_delete_16;
            this.tsbListenHelperSuggestion.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbListenHelperSuggestion.Name = "tsbListenHelperSuggestion";
            this.tsbListenHelperSuggestion.Size = new System.Drawing.Size(34, 24);
            this.tsbListenHelperSuggestion.Text = "toolStripButton1";
            // 
            // notListenToolStripMenuItem
            // 
            this.notListenToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.bell_delete_16;
            this.notListenToolStripMenuItem.Name = "notListenToolStripMenuItem";
            this.notListenToolStripMenuItem.Size = new System.Drawing.Size(193, 26);
            this.notListenToolStripMenuItem.Text = "Игнорировать";
            this.notListenToolStripMenuItem.ToolTipText = "Игнорировать выбор из  контекстных подсказок";
            this.notListenToolStripMenuItem.Click += new System.EventHandler(this.notListenToolStripMenuItem_Click);
            // 
            // confirmToolStripMenuItem
            // 
            this.confirmToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.bell_error_16;
            this.confirmToolStripMenuItem.Name = "confirmToolStripMenuItem";
            this.confirmToolStripMenuItem.Size = new System.Drawing.Size(193, 26);
            this.confirmToolStripMenuItem.Text = "Справшивать";
            this.confirmToolStripMenuItem.ToolTipText = "Задать вопрос при выборе значения из контекстной подсказки";
            this.confirmToolStripMenuItem.Click += new System.EventHandler(this.confirmToolStripMenuItem_Click);
            // 
            // acceptToolStripMenuItem
            // 
            this.acceptToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.bell_add_16;
            this.acceptToolStripMenuItem.Name = "acceptToolStripMenuItem";
            this.acceptToolStripMenuItem.Size = new System.Drawing.Size(193, 26);
            this.acceptToolStripMenuItem.Text = "Принимать";
            this.acceptToolStripMenuItem.ToolTipText = "Записывать выбранное значение из контекстной подсказки";
            this.acceptToolStripMenuItem.Click += new System.EventHandler(this.acceptToolStripMenuItem_Click);
            // 
            // tsbEditableMode
            // 
            this.tsbEditableMode.CheckOnClick = true;
            this.tsbEditableMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbEditableMode.Image = global::WeldaRel.Properties.Resources.table_select_row_16;
            this.tsbEditableMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEditableMode.Name = "tsbEditableMode";
            this.tsbEditableMode.Size = new System.Drawing.Size(29, 24);
            this.tsbEditableMode.Text = "Режим";
            this.tsbEditableMode.ToolTipText = "Режим просмотра / редактирования";
            this.tsbEditableMode.Click += new System.EventHandler(this.tsbEditableMode_Click);
            // 
            // tsbColumnsSetup
            // 
            this.tsbColumnsSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbColumnsSetup.Image = global::WeldaRel.Properties.Resources.table_select_column_16;
            this.tsbColumnsSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbColumnsSetup.Name = "tsbColumnsSetup";
            this.tsbColumnsSetup.Size = new System.Drawing.Size(29, 24);
            this.tsbColumnsSetup.Text = "Настройка колонок";
            this.tsbColumnsSetup.Click += new System.EventHandler(this.tsbColumnsSetup_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 27);
            // 
            // tsbCheckList
            // 
            this.tsbCheckList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCheckList.Image = global::WeldaRel.Properties.Resources.script_lightning_16;
            this.tsbCheckList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCheckList.Name = "tsbCheckList";
            this.tsbCheckList.Size = new System.Drawing.Size(29, 24);
            this.tsbCheckList.Text = "Сверить";
            this.tsbCheckList.ToolTipText = "Сверка записей с внешним источником";
            this.tsbCheckList.Click += new System.EventHandler(this.tsbCheckList_Click);
            // 
            // tsbFind
            // 
            this.tsbFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFind.Image = global::WeldaRel.Properties.Resources.find_new_image_16;
            this.tsbFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFind.Name = "tsbFind";
            this.tsbFind.Size = new System.Drawing.Size(29, 24);
            this.tsbFind.Text = "Поиск";
            this.tsbFind.Click += new System.EventHandler(this.tsbFind_Click);
            // 
            // tsbFilter
            // 
            this.tsbFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbEnableFilter,
            this.toolStripMenuItem1,
            this.tsmQuickFilter,
            this.tsmExtendedFilter,
            this.tsmExtendedFilterTop,
            this.clearFilterToolStripMenuItem});
            this.tsbFilter.Image = global::WeldaRel.Properties.Resources.funnel;
            this.tsbFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbFilter.Name = "tsbFilter";
            this.tsbFilter.Size = new System.Drawing.Size(34, 24);
            this.tsbFilter.Text = "Расширенный фильтр";
            this.tsbFilter.ToolTipText = "Расширенный фильтр";
            this.tsbFilter.DropDownOpening += new System.EventHandler(this.tsbFilter_DropDownOpening);
            // 
            // tsbEnableFilter
            // 
            this.tsbEnableFilter.Checked = true;
            this.tsbEnableFilter.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbEnableFilter.Name = "tsbEnableFilter";
            this.tsbEnableFilter.Size = new System.Drawing.Size(308, 26);
            this.tsbEnableFilter.Text = "Включить";
            this.tsbEnableFilter.ToolTipText = "Включить/отключить действующий фильтр";
            this.tsbEnableFilter.Click += new System.EventHandler(this.tsbEnableFilter_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(305, 6);
            // 
            // tsmQuickFilter
            // 
            this.tsmQuickFilter.Image = global::WeldaRel.Properties.Resources.find;
            this.tsmQuickFilter.Name = "tsmQuickFilter";
            this.tsmQuickFilter.Size = new System.Drawing.Size(308, 26);
            this.tsmQuickFilter.Text = "Быстрый фильтр";
            this.tsmQuickFilter.Click += new System.EventHandler(this.tsbQuickFilter_Click);
            // 
            // tsmExtendedFilter
            // 
            this.tsmExtendedFilter.Image = global::WeldaRel.Properties.Resources.funnel_preferences;
            this.tsmExtendedFilter.Name = "tsmExtendedFilter";
            this.tsmExtendedFilter.Size = new System.Drawing.Size(308, 26);
            this.tsmExtendedFilter.Text = "Расширенный фильтр (справа)";
            this.tsmExtendedFilter.Click += new System.EventHandler(this.tsbFilter_Click);
            // 
            // tsmExtendedFilterTop
            // 
            this.tsmExtendedFilterTop.Image = global::WeldaRel.Properties.Resources.funnel_preferences;
            this.tsmExtendedFilterTop.Name = "tsmExtendedFilterTop";
            this.tsmExtendedFilterTop.Size = new System.Drawing.Size(308, 26);
            this.tsmExtendedFilterTop.Text = "Расширенный фильтр (сверху)";
            this.tsmExtendedFilterTop.Click += new System.EventHandler(this.tsmExtendedFilterTop_Click);
            // 
            // clearFilterToolStripMenuItem
            // 
            this.clearFilterToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.funnel_delete;
            this.clearFilterToolStripMenuItem.Name = "clearFilterToolStripMenuItem";
            this.clearFilterToolStripMenuItem.Size = new System.Drawing.Size(308, 26);
            this.clearFilterToolStripMenuItem.Text = "Очистить фильтр";
            this.clearFilterToolStripMenuItem.Visible = false;
            this.clearFilterToolStripMenuItem.Click += new System.EventHandler(this.clearFilterToolStripMenuItem_Click);
            // 
            // tsbBrush
            // 
            this.tsbBrush.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbBrush.Image = global::WeldaRel.Properties.Resources.brush2;
            this.tsbBrush.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbBrush.Name = "tsbBrush";
            this.tsbBrush.Size = new System.Drawing.Size(29, 24);
            this.tsbBrush.Text = "Выделить цветом";
            this.tsbBrush.Click += new System.EventHandler(this.tsbBrush_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 27);
            // 
            // tsbExport
            // 
            this.tsbExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.excelViewToolStripMenuItem,
            this.excelDataToolStripMenuItem,
            this.textToolStripMenuItem,
            this.xMLToolStripMenuItem});
            this.tsbExport.Image = global::WeldaRel.Properties.Resources.export1;
            this.tsbExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbExport.Name = "tsbExport";
            this.tsbExport.Size = new System.Drawing.Size(34, 24);
            this.tsbExport.Text = "Экспорт";
            // 
            // excelViewToolStripMenuItem
            // 
            this.excelViewToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.ExportToExcel_16x16;
            this.excelViewToolStripMenuItem.Name = "excelViewToolStripMenuItem";
            this.excelViewToolStripMenuItem.Size = new System.Drawing.Size(245, 26);
            this.excelViewToolStripMenuItem.Text = "Excel (представление)";
            this.excelViewToolStripMenuItem.Click += new System.EventHandler(this.excelViewToolStripMenuItem_Click);
            // 
            // excelDataToolStripMenuItem
            // 
            this.excelDataToolStripMenuItem.Name = "excelDataToolStripMenuItem";
            this.excelDataToolStripMenuItem.Size = new System.Drawing.Size(245, 26);
            this.excelDataToolStripMenuItem.Text = "Excel (данные)";
            this.excelDataToolStripMenuItem.Click += new System.EventHandler(this.excelDataToolStripMenuItem_Click);
            // 
            // textToolStripMenuItem
            // 
            this.textToolStripMenuItem.Enabled = false;
            this.textToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.ExportToTXT_16x16;
            this.textToolStripMenuItem.Name = "textToolStripMenuItem";
            this.textToolStripMenuItem.Size = new System.Drawing.Size(245, 26);
            this.textToolStripMenuItem.Text = "Текстовый файл";
            // 
            // xMLToolStripMenuItem
            // 
            this.xMLToolStripMenuItem.Enabled = false;
            this.xMLToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.ExportToXML_16x16;
            this.xMLToolStripMenuItem.Name = "xMLToolStripMenuItem";
            this.xMLToolStripMenuItem.Size = new System.Drawing.Size(245, 26);
            this.xMLToolStripMenuItem.Text = "XML файл";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainerRight);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 27);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1248, 569);
            this.panel1.TabIndex = 1;
            // 
            // splitContainerRight
            // 
            this.splitContainerRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerRight.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerRight.Location = new System.Drawing.Point(0, 0);
            this.splitContainerRight.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainerRight.Name = "splitContainerRight";
            // 
            // splitContainerRight.Panel1
            // 
            this.splitContainerRight.Panel1.Controls.Add(this.splitContainerLeft);
            // 
            // splitContainerRight.Panel2
            // 
            this.splitContainerRight.Panel2.Controls.Add(this.PanelRight);
            this.splitContainerRight.Panel2.Controls.Add(this.panelHeaderRight);
            this.splitContainerRight.Size = new System.Drawing.Size(1248, 569);
            this.splitContainerRight.SplitterDistance = 1041;
            this.splitContainerRight.SplitterWidth = 5;
            this.splitContainerRight.TabIndex = 0;
            this.splitContainerRight.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainerRight_SplitterMoved);
            // 
            // splitContainerLeft
            // 
            this.splitContainerLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerLeft.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerLeft.Location = new System.Drawing.Point(0, 0);
            this.splitContainerLeft.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainerLeft.Name = "splitContainerLeft";
            // 
            // splitContainerLeft.Panel1
            // 
            this.splitContainerLeft.Panel1.Controls.Add(this.PanelLeft);
            this.splitContainerLeft.Panel1.Controls.Add(this.panelheaderLeft);
            // 
            // splitContainerLeft.Panel2
            // 
            this.splitContainerLeft.Panel2.Controls.Add(this.splitContainerTop);
            this.splitContainerLeft.Size = new System.Drawing.Size(1041, 569);
            this.splitContainerLeft.SplitterDistance = 213;
            this.splitContainerLeft.SplitterWidth = 5;
            this.splitContainerLeft.TabIndex = 0;
            this.splitContainerLeft.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainerLeft_SplitterMoved);
            // 
            // PanelLeft
            // 
            this.PanelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelLeft.Location = new System.Drawing.Point(0, 25);
            this.PanelLeft.Margin = new System.Windows.Forms.Padding(4);
            this.PanelLeft.Name = "PanelLeft";
            this.PanelLeft.Size = new System.Drawing.Size(213, 544);
            this.PanelLeft.TabIndex = 1;
            this.PanelLeft.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.PanelLeft_ControlAdded);
            this.PanelLeft.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.PanelLeft_ControlRemoved);
            // 
            // panelheaderLeft
            // 
            this.panelheaderLeft.BackColor = System.Drawing.Color.LightSlateGray;
            this.panelheaderLeft.Controls.Add(this.lblLeftCaption);
            this.panelheaderLeft.Controls.Add(this.btnCloseLeft);
            this.panelheaderLeft.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelheaderLeft.ForeColor = System.Drawing.Color.White;
            this.panelheaderLeft.Location = new System.Drawing.Point(0, 0);
            this.panelheaderLeft.Margin = new System.Windows.Forms.Padding(4);
            this.panelheaderLeft.Name = "panelheaderLeft";
            this.panelheaderLeft.Size = new System.Drawing.Size(213, 25);
            this.panelheaderLeft.TabIndex = 0;
            // 
            // lblLeftCaption
            // 
            this.lblLeftCaption.AutoSize = true;
            this.lblLeftCaption.Location = new System.Drawing.Point(4, 5);
            this.lblLeftCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLeftCaption.Name = "lblLeftCaption";
            this.lblLeftCaption.Size = new System.Drawing.Size(44, 16);
            this.lblLeftCaption.TabIndex = 1;
            this.lblLeftCaption.Text = "label2";
            // 
            // btnCloseLeft
            // 
            this.btnCloseLeft.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCloseLeft.FlatAppearance.BorderSize = 0;
            this.btnCloseLeft.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnCloseLeft.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.btnCloseLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCloseLeft.Location = new System.Drawing.Point(186, 0);
            this.btnCloseLeft.Margin = new System.Windows.Forms.Padding(4);
            this.btnCloseLeft.Name = "btnCloseLeft";
            this.btnCloseLeft.Size = new System.Drawing.Size(27, 25);
            this.btnCloseLeft.TabIndex = 0;
            this.btnCloseLeft.Text = "X";
            this.btnCloseLeft.UseVisualStyleBackColor = true;
            this.btnCloseLeft.Click += new System.EventHandler(this.btnCloseLeft_Click);
            // 
            // splitContainerTop
            // 
            this.splitContainerTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTop.Location = new System.Drawing.Point(0, 0);
            this.splitContainerTop.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainerTop.Name = "splitContainerTop";
            this.splitContainerTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerTop.Panel1
            // 
            this.splitContainerTop.Panel1.Controls.Add(this.PanelTop);
            this.splitContainerTop.Panel1.Controls.Add(this.panelHeaderTop);
            // 
            // splitContainerTop.Panel2
            // 
            this.splitContainerTop.Panel2.Controls.Add(this.splitContainerBottom);
            this.splitContainerTop.Size = new System.Drawing.Size(823, 569);
            this.splitContainerTop.SplitterDistance = 132;
            this.splitContainerTop.SplitterWidth = 5;
            this.splitContainerTop.TabIndex = 0;
            this.splitContainerTop.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitContainerTop_SplitterMoved);
            // 
            // PanelTop
            // 
            this.PanelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelTop.Location = new System.Drawing.Point(0, 25);
            this.PanelTop.Margin = new System.Windows.Forms.Padding(4);
            this.PanelTop.Name = "PanelTop";
            this.PanelTop.Size = new System.Drawing.Size(823, 107);
            this.PanelTop.TabIndex = 1;
            this.PanelTop.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.PanelTop_ControlAdded);
            this.PanelTop.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.PanelTop_ControlRemoved);
            // 
            // panelHeaderTop
            // 
            this.panelHeaderTop.BackColor = System.Drawing.Color.LightSlateGray;
            this.panelHeaderTop.Controls.Add(this.lblTopCaption);
            this.panelHeaderTop.Controls.Add(this.btnCloseTopPanel);
            this.panelHeaderTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeaderTop.ForeColor = System.Drawing.Color.White;
            this.panelHeaderTop.Location = new System.Drawing.Point(0, 0);
            this.panelHeaderTop.Margin = new System.Windows.Forms.Padding(4);
            this.panelHeaderTop.Name = "panelHeaderTop";
            this.panelHeaderTop.Size = new System.Drawing.Size(823, 25);
            this.panelHeaderTop.TabIndex = 0;
            // 
            // lblTopCaption
            // 
            this.lblTopCaption.AutoSize = true;
            this.lblTopCaption.Location = new System.Drawing.Point(4, 5);
            this.lblTopCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTopCaption.Name = "lblTopCaption";
            this.lblTopCaption.Size = new System.Drawing.Size(44, 16);
            this.lblTopCaption.TabIndex = 1;
            this.lblTopCaption.Text = "label1";
            // 
            // btnCloseTopPanel
            // 
            this.btnCloseTopPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCloseTopPanel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnCloseTopPanel.FlatAppearance.BorderSize = 0;
            this.btnCloseTopPanel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnCloseTopPanel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.btnCloseTopPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCloseTopPanel.Location = new System.Drawing.Point(796, 0);
            this.btnCloseTopPanel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCloseTopPanel.Name = "btnCloseTopPanel";
            this.btnCloseTopPanel.Size = new System.Drawing.Size(27, 25);
            this.btnCloseTopPanel.TabIndex = 0;
            this.btnCloseTopPanel.Text = "X";
            this.btnCloseTopPanel.UseVisualStyleBackColor = true;
            this.btnCloseTopPanel.Click += new System.EventHandler(this.btnCloseTopPanel_Click);
            // 
            // splitContainerBottom
            // 
            this.splitContainerBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerBottom.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerBottom.Location = new System.Drawing.Point(0, 0);
            this.splitContainerBottom.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainerBottom.Name = "splitContainerBottom";
            this.splitContainerBottom.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerBottom.Panel1
            // 
            this.splitContainerBottom.Panel1.Controls.Add(this.panelGrid);
            // 
            // splitContainerBottom.Panel2
            // 
            this.splitContainerBottom.Panel2.Controls.Add(this.PanelBottom);
            this.splitContainerBottom.Panel2.Controls.Add(this.panelBottomHeader);
            this.splitContainerBottom.Size = new System.Drawing.Size(823, 432);
            this.splitContainerBottom.SplitterDistance = 368;
            this.splitContainerBottom.SplitterWidth = 5;
            this.splitContainerBottom.TabIndex = 0;
            this.splitContainerBottom.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainerBottom_SplitterMoved);
            // 
            // panelGrid
            // 
            this.panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGrid.Location = new System.Drawing.Point(0, 0);
            this.panelGrid.Margin = new System.Windows.Forms.Padding(4);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(823, 368);
            this.panelGrid.TabIndex = 0;
            // 
            // PanelBottom
            // 
            this.PanelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelBottom.Location = new System.Drawing.Point(0, 0);
            this.PanelBottom.Margin = new System.Windows.Forms.Padding(4);
            this.PanelBottom.Name = "PanelBottom";
            this.PanelBottom.Size = new System.Drawing.Size(796, 59);
            this.PanelBottom.TabIndex = 1;
            this.PanelBottom.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.PanelBottom_ControlAdded);
            this.PanelBottom.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.PanelBottom_ControlRemoved);
            // 
            // panelBottomHeader
            // 
            this.panelBottomHeader.Controls.Add(this.btnCloseBottomPanel);
            this.panelBottomHeader.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelBottomHeader.Location = new System.Drawing.Point(796, 0);
            this.panelBottomHeader.Margin = new System.Windows.Forms.Padding(4);
            this.panelBottomHeader.Name = "panelBottomHeader";
            this.panelBottomHeader.Size = new System.Drawing.Size(27, 59);
            this.panelBottomHeader.TabIndex = 0;
            // 
            // btnCloseBottomPanel
            // 
            this.btnCloseBottomPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnCloseBottomPanel.FlatAppearance.BorderSize = 0;
            this.btnCloseBottomPanel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnCloseBottomPanel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.btnCloseBottomPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCloseBottomPanel.Location = new System.Drawing.Point(0, 0);
            this.btnCloseBottomPanel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCloseBottomPanel.Name = "btnCloseBottomPanel";
            this.btnCloseBottomPanel.Size = new System.Drawing.Size(27, 25);
            this.btnCloseBottomPanel.TabIndex = 0;
            this.btnCloseBottomPanel.Text = "X";
            this.btnCloseBottomPanel.UseVisualStyleBackColor = true;
            this.btnCloseBottomPanel.Click += new System.EventHandler(this.btnCloseBottomPanel_Click);
            // 
            // PanelRight
            // 
            this.PanelRight.Controls.Add(this.tabControlRight);
            this.PanelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelRight.Location = new System.Drawing.Point(0, 25);
            this.PanelRight.Margin = new System.Windows.Forms.Padding(4);
            this.PanelRight.Name = "PanelRight";
            this.PanelRight.Size = new System.Drawing.Size(202, 544);
            this.PanelRight.TabIndex = 1;
            // 
            // tabControlRight
            // 
            this.tabControlRight.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControlRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlRight.Location = new System.Drawing.Point(0, 0);
            this.tabControlRight.Margin = new System.Windows.Forms.Padding(4);
            this.tabControlRight.Name = "tabControlRight";
            this.tabControlRight.SelectedIndex = 0;
            this.tabControlRight.Size = new System.Drawing.Size(202, 544);
            this.tabControlRight.TabIndex = 0;
            this.tabControlRight.SelectedIndexChanged += new System.EventHandler(this.tabControlRight_SelectedIndexChanged);
            // 
            // panelHeaderRight
            // 
            this.panelHeaderRight.BackColor = System.Drawing.Color.LightSlateGray;
            this.panelHeaderRight.Controls.Add(this.lblRightCaption);
            this.panelHeaderRight.Controls.Add(this.btnCloseRightPanel);
            this.panelHeaderRight.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeaderRight.ForeColor = System.Drawing.Color.White;
            this.panelHeaderRight.Location = new System.Drawing.Point(0, 0);
            this.panelHeaderRight.Margin = new System.Windows.Forms.Padding(4);
            this.panelHeaderRight.Name = "panelHeaderRight";
            this.panelHeaderRight.Size = new System.Drawing.Size(202, 25);
            this.panelHeaderRight.TabIndex = 0;
            // 
            // lblRightCaption
            // 
            this.lblRightCaption.AutoSize = true;
            this.lblRightCaption.Location = new System.Drawing.Point(4, 5);
            this.lblRightCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRightCaption.Name = "lblRightCaption";
            this.lblRightCaption.Size = new System.Drawing.Size(44, 16);
            this.lblRightCaption.TabIndex = 1;
            this.lblRightCaption.Text = "label1";
            // 
            // btnCloseRightPanel
            // 
            this.btnCloseRightPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCloseRightPanel.FlatAppearance.BorderSize = 0;
            this.btnCloseRightPanel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnCloseRightPanel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.btnCloseRightPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCloseRightPanel.Location = new System.Drawing.Point(170, 0);
            this.btnCloseRightPanel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCloseRightPanel.Name = "btnCloseRightPanel";
            this.btnCloseRightPanel.Size = new System.Drawing.Size(32, 25);
            this.btnCloseRightPanel.TabIndex = 0;
            this.btnCloseRightPanel.Text = "X";
            this.btnCloseRightPanel.UseVisualStyleBackColor = true;
            this.btnCloseRightPanel.Click += new System.EventHandler(this.btnCloseRightPanel_Click);
            // 
            // gridContextMenuStrip
            // 
            this.gridContextMenuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.gridContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.pasteFromExchangeToolStripMenuItem,
            this.updateToolStripMenuItem,
            this.editCellsToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripMenuItemSplitEditBlock,
            this.copyValueToolStripMenuItem,
            this.copyTextToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.addWithCurrentToolStripMenuItem,
            this.toolStripMenuItemSplitCopyPasteBlock,
            this.quickFilterToolStripMenuItem,
            this.findToolStripMenuItem,
            this.filterByValueToolStripMenuItem,
            this.menuQuickSort,
            this.refreshToolStripMenuItem,
            this.toolStripMenuItemSplitRefreshBlock,
            this.goToToolStripMenuItem,
            this.sendContextToolStripMenuItem});
            this.gridContextMenuStrip.Name = "gridContextMenuStrip";
            this.gridContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.gridContextMenuStrip.Size = new System.Drawing.Size(330, 502);
            this.gridContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.gridContextMenuStrip_Opening);
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.table_sql_add;
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            this.addToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.addToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.addToolStripMenuItem.Text = "Add";
            this.addToolStripMenuItem.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // pasteFromExchangeToolStripMenuItem
            // 
            this.pasteFromExchangeToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.table_add_16;
            this.pasteFromExchangeToolStripMenuItem.Name = "pasteFromExchangeToolStripMenuItem";
            this.pasteFromExchangeToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.pasteFromExchangeToolStripMenuItem.Text = "Вставить из обмена";
            this.pasteFromExchangeToolStripMenuItem.ToolTipText = "Добавить данные из скипрованных ранее записей";
            this.pasteFromExchangeToolStripMenuItem.Click += new System.EventHandler(this.tsbPaste_Click);
            // 
            // updateToolStripMenuItem
            // 
            this.updateToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.table_sql_check;
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            this.updateToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.updateToolStripMenuItem.Text = "Update";
            this.updateToolStripMenuItem.Click += new System.EventHandler(this.tsbEdit_Click);
            // 
            // editCellsToolStripMenuItem
            // 
            this.editCellsToolStripMenuItem.Name = "editCellsToolStripMenuItem";
            this.editCellsToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.editCellsToolStripMenuItem.Text = "Изменить значения";
            this.editCellsToolStripMenuItem.ToolTipText = "Изменить значение в выделенном диапазоне ячеек";
            this.editCellsToolStripMenuItem.Click += new System.EventHandler(this.editCellsToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.table_sql_delete;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // toolStripMenuItemSplitEditBlock
            // 
            this.toolStripMenuItemSplitEditBlock.Name = "toolStripMenuItemSplitEditBlock";
            this.toolStripMenuItemSplitEditBlock.Size = new System.Drawing.Size(326, 6);
            // 
            // copyValueToolStripMenuItem
            // 
            this.copyValueToolStripMenuItem.Name = "copyValueToolStripMenuItem";
            this.copyValueToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.copyValueToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.copyValueToolStripMenuItem.Text = "Копировать значение";
            this.copyValueToolStripMenuItem.Click += new System.EventHandler(this.copyValueToolStripMenuItem_Click);
            // 
            // copyTextToolStripMenuItem
            // 
            this.copyTextToolStripMenuItem.Name = "copyTextToolStripMenuItem";
            this.copyTextToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.copyTextToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.copyTextToolStripMenuItem.Text = "Копировать текст";
            this.copyTextToolStripMenuItem.Click += new System.EventHandler(this.copyTextToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)
            | System.Windows.Forms.Keys.Alt)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.copyToolStripMenuItem.Text = "Copy to exchange";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.tsbCopy_Click);
            // 
            // addWithCurrentToolStripMenuItem
            // 
            this.addWithCurrentToolStripMenuItem.Name = "addWithCurrentToolStripMenuItem";
            this.addWithCurrentToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Back) 
            | (System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt))));
            this.addWithCurrentToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.addWithCurrentToolStripMenuItem.Text = "Add with current";
            this.addWithCurrentToolStripMenuItem.Click += new System.EventHandler(this.tsbPaste_Click);
            // 
            // toolStripMenuItemSplitCopyPasteBlock
            // 
            this.toolStripMenuItemSplitCopyPasteBlock.Name = "toolStripMenuItemSplitCopyPasteBlock";
            this.toolStripMenuItemSplitCopyPasteBlock.Size = new System.Drawing.Size(326, 6);
            // 
            // quickFilterToolStripMenuItem
            // 
            this.quickFilterToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.funnel_up;
            this.quickFilterToolStripMenuItem.Name = "quickFilterToolStripMenuItem";
            this.quickFilterToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.quickFilterToolStripMenuItem.Text = "Быстрый фильтр";
            this.quickFilterToolStripMenuItem.Click += new System.EventHandler(this.quickFilterToolStripMenuItem_Click);
            // 
            // findToolStripMenuItem
            // 
            this.findToolStripMenuItem.Name = "findToolStripMenuItem";
            this.findToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
            this.findToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.findToolStripMenuItem.Text = "Поиск";
            this.findToolStripMenuItem.Click += new System.EventHandler(this.findToolStripMenuItem_Click);
            // 
            // filterByValueToolStripMenuItem
            // 
            this.filterByValueToolStripMenuItem.Name = "filterByValueToolStripMenuItem";
            this.filterByValueToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.filterByValueToolStripMenuItem.Text = "Фильтр по значению";
            this.filterByValueToolStripMenuItem.Click += new System.EventHandler(this.filterByValueToolStripMenuItem_Click);
            // 
            // menuQuickSort
            // 
            this.menuQuickSort.Name = "menuQuickSort";
            this.menuQuickSort.Size = new System.Drawing.Size(329, 30);
            this.menuQuickSort.Text = "Сортировка";
            this.menuQuickSort.Click += new System.EventHandler(this.menuQuickSort_Click);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.refreshToolStripMenuItem.Text = "Обновить";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // toolStripMenuItemSplitRefreshBlock
            // 
            this.toolStripMenuItemSplitRefreshBlock.Name = "toolStripMenuItemSplitRefreshBlock";
            this.toolStripMenuItemSplitRefreshBlock.Size = new System.Drawing.Size(326, 6);
            // 
            // goToToolStripMenuItem
            // 
            this.goToToolStripMenuItem.Name = "goToToolStripMenuItem";
            this.goToToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.goToToolStripMenuItem.Text = "Перейти";
            this.goToToolStripMenuItem.Click += new System.EventHandler(this.goToToolStripMenuItem_Click);
            // 
            // sendContextToolStripMenuItem
            // 
            this.sendContextToolStripMenuItem.Image = global::WeldaRel.Properties.Resources.bell_go_16;
            this.sendContextToolStripMenuItem.Name = "sendContextToolStripMenuItem";
            this.sendContextToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F9;
            this.sendContextToolStripMenuItem.Size = new System.Drawing.Size(329, 30);
            this.sendContextToolStripMenuItem.Text = "Обновить контекст";
            this.sendContextToolStripMenuItem.Click += new System.EventHandler(this.sendContextToolStripMenuItem_Click);
            // 
            // timerSearchBuffer
            // 
            this.timerSearchBuffer.Interval = 2000;
            this.timerSearchBuffer.Tick += new System.EventHandler(this.timerSearchBuffer_Tick);
            // 
            // GingerDataObjectsGridBroswer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ToolStrip);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "GingerDataObjectsGridBroswer";
            this.Size = new System.Drawing.Size(1248, 596);
            this.ToolStrip.ResumeLayout(false);
            this.ToolStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.splitContainerRight.Panel1.ResumeLayout(false);
            this.splitContainerRight.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerRight)).EndInit();
            this.splitContainerRight.ResumeLayout(false);
            this.splitContainerLeft.Panel1.ResumeLayout(false);
            this.splitContainerLeft.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerLeft)).EndInit();
            this.splitContainerLeft.ResumeLayout(false);
            this.panelheaderLeft.ResumeLayout(false);
            this.panelheaderLeft.PerformLayout();
            this.splitContainerTop.Panel1.ResumeLayout(false);
            this.splitContainerTop.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTop)).EndInit();
            this.splitContainerTop.ResumeLayout(false);
            this.panelHeaderTop.ResumeLayout(false);
            this.panelHeaderTop.PerformLayout();
            this.splitContainerBottom.Panel1.ResumeLayout(false);
            this.splitContainerBottom.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerBottom)).EndInit();
            this.splitContainerBottom.ResumeLayout(false);
            this.panelBottomHeader.ResumeLayout(false);
            this.PanelRight.ResumeLayout(false);
            this.panelHeaderRight.ResumeLayout(false);
            this.panelHeaderRight.PerformLayout();
            this.gridContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
