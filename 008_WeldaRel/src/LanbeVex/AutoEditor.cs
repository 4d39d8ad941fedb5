/*
 * Builds a column of field editors ("holders") inside a ColumnsFlowLayoutCtrl and keeps them in
 * step through one shared list. Each Add method creates or accepts a holder, sets its data
 * property, key property and caption, and wires its events through mapEventHandlersToHolder. It
 * then adds the holder to the flow panel and records it in _holdersList, which assigns its owner
 * and DisplayIndex. Width, color set, visibility, label alignment, ordering and unsaved-change
 * checks all walk that list. Holder events are re-raised as editor events, and compound-item
 * requests are first filled with a context built from every holder's current value.
 */
using WeldaRel.Properties;
using CompaundItem = GingerCore.CompaundItem;
using CompaundItemEventArgs = GingerCore.CompaundItemEventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LanbeVex
{
    public partial class AutoEditor : UserControl
    {
        /// <summary>
        /// Written only through SetWinTypeID and read through the read-only WinTypeID property.
        /// </summary>
        private int _winTypeID = 0;
        private int _objectID = 0;
        /// <summary>
        /// May be null; each holder receives this value when it is added and again whenever
        /// ColorSet is assigned.
        /// </summary>
        private GradientColorSet _colorSet;
        /// <summary>
        /// Copied into a holder only when that holder is added, so setting AutoPost later leaves
        /// existing holders unchanged.
        /// </summary>
        private bool _autoPost = false;

        /// <summary>
        /// Holds holders in the order they were added; that order sets DisplayIndex, which
        /// OrderHolders later sorts by.
        /// </summary>
        protected List<IControlHolder> _holdersList;

        public AutoEditor()
        {
            // The list is created before the designer code runs, so it is never null, even while
            // InitializeComponent is running.
            _holdersList = new List<IControlHolder>();
            InitializeComponent();
        }



        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The flow panel is resized only while the editor is visible; a hidden editor keeps
            // its old panel width until it is shown or realigned.
            if (this.Visible)
            {
                setPreferedWidth();
            }
        }

        /// <summary>
        /// Default width of each holder; SetUserHolderSetting and CheckHoldersWidth can only raise
        /// it, never lower it.
        /// </summary>
        private int _columnsWidth = 450;
        public int ColumnWidth
        {
            get
            {
                return _columnsWidth;
            }
            set
            {
                // Goes through setColumnsWidth, so assigning a width also resizes auto-fit holders
                // and the flow panel.
                setColumnsWidth(value);
            }
        }

        public GradientColorSet ColorSet
        {
            get
            {
                return _colorSet;
            }
            set
            {
                setColorSet(value);
            }
        }

        public bool AutoPost
        {
            get
            {
                return _autoPost;
            }
            set
            {
                _autoPost = value;
            }
        }


        /// <summary>
        /// Raised only when a non-null color set is assigned, after the toolbar renderer and
        /// BackColor have been updated.
        /// </summary>
        public event EventHandler OnColorSetInstanceChange;



        public ColumnsFlowLayoutCtrl ColumnsFlowLayoutPanel
        {
            get
            {
                return columnsFlowLayoutCtrl1;
            }

        }

        public void Clear()
        {
            clear();
        }

        /// <summary>
        /// Two passes: the first finds the largest preferred left position, the second gives that
        /// value to every holder so all edit controls line up. For example, preferred positions 80,
        /// 120 and 95 all become 120; an empty list does nothing.
        /// </summary>
        public void InvalidateControls()
        {
            //align all left control controls edits;
            int maxWidth = 0;
            for (int i = 0; i < _holdersList.Count; i++)
            {

                int preferedPos = _holdersList[i].GetPreferedLeftControlPosition();
                if (maxWidth < preferedPos)
                {
                    maxWidth = preferedPos;
                }
            }

            for (int i = 0; i < _holdersList.Count; i++)
            {
                _holdersList[i].LeftEditControlPosition = maxWidth;
            }
        }

        public void Reallign()
        {
            setPreferedWidth();
        }

        /// <summary>
        /// Width is computed by the flow panel itself and returned as it stands.
        /// </summary>
        public int CalculateWidth()
        {
            return columnsFlowLayoutCtrl1.CalculateWidth();
        }

        /// <summary>
        /// The list is emptied first, then every control in the flow panel is removed and disposed,
        /// including any that are not holders.
        /// </summary>
        private void clear()
        {
            _holdersList.Clear();

            // Walks backward because each Remove shrinks the Controls collection; walking forward
            // would skip elements.
            for (int i = columnsFlowLayoutCtrl1.Controls.Count - 1; i >= 0; i--)
            {
                Control ctrl = columnsFlowLayoutCtrl1.Controls[i];
                this.columnsFlowLayoutCtrl1.Controls.Remove(ctrl);
                ctrl.Dispose();
            }
        }

        private void setColumnsWidth(int value)
        {

            _columnsWidth = value;
            for (int i = 0; i < _holdersList.Count; i++)
            {
                // Only auto-fit holders follow later width changes. Every holder still got the
                // column width once, when mapEventHandlersToHolder ran.
                if (_holdersList[i].AutoFitHostedControl)
                {
                    _holdersList[i].Width = _columnsWidth;
                }

            }

            setPreferedWidth();
        }

        /// <summary>
        /// Fits the flow panel to its own preferred width; it is called after any change that can
        /// alter holder sizes or count.
        /// </summary>
        protected void setPreferedWidth()
        {
            int preferedWidth = columnsFlowLayoutCtrl1.GetPreferedWidth();
            columnsFlowLayoutCtrl1.Width = preferedWidth;

        }



        private void setColorSet(GradientColorSet value)
        {
            _colorSet = value;

            //go over all holders

            for (int i = 0; i < _holdersList.Count; i++)
            {
                // Holders receive the value even when it is null, while the renderer, BackColor
                // and event below run only for a non-null set.
                _holdersList[i].ColorSet = _colorSet;
            }

            if (_colorSet != null)
            {
                ToolStripColorSetRender render = new ToolStripColorSetRender();
                render.ColorSet = _colorSet;
                this.ToolStripMenu.Renderer = render;
                this.BackColor = _colorSet.FormColor;
                if (this.OnColorSetInstanceChange != null)
                {
                    this.OnColorSetInstanceChange(this, new EventArgs());
                }
            }



        }


        /// <summary>
        /// Returns true at the first holder reporting IsEdited; with no holders it returns false.
        /// </summary>
        private bool hasUnsavedChanges()
        {
            for (int i = 0; i < _holdersList.Count; i++)
            {

                if (_holdersList[i].IsEdited)
                {
                    return true;
                }


            }

            return false;

        }


        /// <summary>
        /// DisplayIndex is the holder's zero-based position at insertion, e.g. the third holder
        /// added gets 2; HolderOrderComparer sorts on it.
        /// </summary>
        private void addHolderToHolderList(IControlHolder holder)
        {
            _holdersList.Add(holder);
            holder.OwnerControl = this;
            holder.DisplayIndex = _holdersList.Count - 1;
        }


        /// <summary>
        /// The only editor with a key property separate from its data property; it also forwards
        /// compound-item select and create requests. Its event wiring runs before the holder joins
        /// the panel and list, as in the other Add methods.
        /// </summary>
        public HolderEditButtonCtrl AddCompaundItemEditor(string dataPropertyName, string keyPropertyName, string caption, int referenceID, string notion)
        {
            HolderEditButtonCtrl holder = new HolderEditButtonCtrl();
            holder.AutoFitHostedControl = true;
            holder.DataPropertyName = dataPropertyName;
            holder.KeyDataPropertyName = keyPropertyName;
            holder.Caption = caption;
            holder.ReferenceID = referenceID;
            holder.Notion = notion;
            mapEventHandlersToHolder(holder);
            this.columnsFlowLayoutCtrl1.Controls.Add(holder);
            addHolderToHolderList(holder);
            holder.OnCompaundItemSelecting += holder_OnCompaundItemSelecting;
            holder.OnCompaundItemCreate += holder_OnCompaundItemCreate;
            return holder;
        }

        /// <summary>
        /// The key property is the same as the data property, as in most editors here.
        /// </summary>
        public HolderEditDateTimeCtrl AddDateTimeEditor(string dataPropertyName, string caption, string format)
        {
            HolderEditDateTimeCtrl holder = new HolderEditDateTimeCtrl();
            holder.AutoFitHostedControl = true;
            holder.DataPropertyName = dataPropertyName;
            holder.KeyDataPropertyName = dataPropertyName;
            holder.Caption = caption;
            holder.Format = format;

            mapEventHandlersToHolder(holder);
            this.columnsFlowLayoutCtrl1.Controls.Add(holder);
            addHolderToHolderList(holder);
            return holder;
        }

        public HolderEditTextLineCtrl AddTextLineEditor(string dataPropertyName, string caption, int maxLen)
        {
            HolderEditTextLineCtrl holder = new HolderEditTextLineCtrl();
            holder.AutoFitHostedControl = true;
            holder.DataPropertyName = dataPropertyName;
            holder.KeyDataPropertyName = dataPropertyName;
            holder.Caption = caption;
            // A maxLen of zero or less leaves the TextBox's own default MaxLength.
            if (maxLen > 0)
            {
                holder.TextBox.MaxLength = maxLen;
            }
            mapEventHandlersToHolder(holder);
            this.columnsFlowLayoutCtrl1.Controls.Add(holder);
            addHolderToHolderList(holder);
            return holder;
        }



        /// <summary>
        /// AutoFitHostedControl is not set here, so the holder's own default decides whether width
        /// changes resize it.
        /// </summary>
        public HolderEditNumericCtrl AddIntegerEditor(string dataPropertyName, string caption)
        {
            HolderEditNumericCtrl holder = new HolderEditNumericCtrl();
            holder.DataPropertyName = dataPropertyName;
            holder.KeyDataPropertyName = dataPropertyName;
            holder.Caption = caption;
            holder.TextBox.TextAlign = HorizontalAlignment.Center;
            holder.TextBox.LockDecimalSeparator = true;

            mapEventHandlersToHolder(holder);
            this.columnsFlowLayoutCtrl1.Controls.Add(holder);
            addHolderToHolderList(holder);
            return holder;
        }

        public HolderEditNumericCtrl AddDoubleEditor(string dataPropertyName, string caption, string format)
        {
            HolderEditNumericCtrl holder = new HolderEditNumericCtrl();
            holder.DataPropertyName = dataPropertyName;
            holder.KeyDataPropertyName = dataPropertyName;
            holder.Caption = caption;
            // A null or empty format falls back to "0.000", three fixed decimals, so 2.5 would
            // display as "2.500".
            if (string.IsNullOrEmpty(format))
            {
                holder.Format = "0.000";
            }
            else
            {
                holder.Format = format;
            }
            holder.TextBox.TextAlign = HorizontalAlignment.Right;
            mapEventHandlersToHolder(holder);
            this.columnsFlowLayoutCtrl1.Controls.Add(holder);
            addHolderToHolderList(holder);
            return holder;
        }

        public HolderEditYesNoCtrl AddYesNoEditor(string dataPropertyName, string caption)
        {
            HolderEditYesNoCtrl holder = new HolderEditYesNoCtrl();

            // Explicitly not auto-fit, so setColumnsWidth leaves its width alone after it is
            // added.
            holder.AutoFitHostedControl = false;
            holder.DataPropertyName = dataPropertyName;
            holder.KeyDataPropertyName = dataPropertyName;
            holder.Caption = caption;
            mapEventHandlersToHolder(holder);
            this.columnsFlowLayoutCtrl1.Controls.Add(holder);
            addHolderToHolderList(holder);
            return holder;
        }

        /// <summary>
        /// Builds a script-capable holder but returns it as its base type HolderEditTextLineCtrl;
        /// its link click raises OnScript.
        /// </summary>
        public HolderEditTextLineCtrl AddTextWithScriptEditor(string dataPropertyName, string caption, string script)
        {
            HolderEditScriptTextLineCtrl holder = new HolderEditScriptTextLineCtrl();
            holder.AutoFitHostedControl = true;
            holder.DataPropertyName = dataPropertyName;
            holder.KeyDataPropertyName = dataPropertyName;
            holder.Caption = caption;
            holder.Script = script;
            mapEventHandlersToHolder(holder);
            holder.OnLinkClick += holder_OnLinkClick;
            this.columnsFlowLayoutCtrl1.Controls.Add(holder);
            addHolderToHolderList(holder);
            return holder;
        }

        private void holder_OnLinkClick(object sender, EventArgs e)
        {
            // The event args carry the clicked holder's Script text.
            HolderEditScriptTextLineCtrl Holder = sender as HolderEditScriptTextLineCtrl;
            if (this.OnScript != null)
            {
                this.OnScript(this, new DMStringEventArgs(Holder.Script));
            }
        }

        /// <summary>
        /// No KeyDataPropertyName is set for image editors.
        /// </summary>
        public HolderEditImageCtrl AddImageEditor(string dataPropertyName, string caption)
        {
            HolderEditImageCtrl holder = new HolderEditImageCtrl();
            holder.DataPropertyName = dataPropertyName;
            holder.Caption = caption;
            mapEventHandlersToHolder(holder);
            this.columnsFlowLayoutCtrl1.Controls.Add(holder);
            addHolderToHolderList(holder);
            return holder;
        }

        public HolderEditLongTextCtrl AddLongTextEditor(string dataPropertyName, string caption, int height)
        {
            HolderEditLongTextCtrl holder = new HolderEditLongTextCtrl();
            holder.DataPropertyName = dataPropertyName;
            holder.KeyDataPropertyName = dataPropertyName;
            holder.Caption = caption;

            // A height of zero or less keeps the holder's default height.
            if (height > 0)
            {
                holder.Height = height;
            }
            mapEventHandlersToHolder(holder);
            this.columnsFlowLayoutCtrl1.Controls.Add(holder);
            addHolderToHolderList(holder);

            return holder;
        }


        /// <summary>
        /// Takes a holder the caller already created and gives it the same wiring as the built-in
        /// editors.
        /// </summary>
        public HolderEditCtrl AddEditor(HolderEditCtrl holderCtrl, string dataPropertyName, string caption)
        {
            holderCtrl.DataPropertyName = dataPropertyName;
            holderCtrl.KeyDataPropertyName = dataPropertyName;
            holderCtrl.Caption = caption;
            mapEventHandlersToHolder(holderCtrl);
            this.columnsFlowLayoutCtrl1.Controls.Add(holderCtrl);
            addHolderToHolderList(holderCtrl);

            return holderCtrl;
        }


        /// <summary>
        /// Creates the holder from info.ControlName through ReflectionUtils. If the instance is not
        /// an IControlHolder, null is returned and nothing is added.
        /// </summary>
        public IControlHolder AddHolderByInfo(DataColumnInfo info)
        {
            IControlHolder holder = ReflectionUtils.ProduceInstance(info.ControlName) as IControlHolder;
            if (holder == null)
            {
                return null;
            }
            holder.Control.Name = info.ControlInstanceName;
            holder.Caption = info.Caption;
            holder.EditorType = DMControlEditType.unkown;
            holder.DataPropertyName = info.ColumnName;
            holder.ErrorMessage = string.Empty;
            holder.KeyDataPropertyName = info.KeyValueColumn;

            if (info.ControlHeight > 0)
            {
                ((Control)holder).Height = info.ControlHeight;
            }

            mapEventHandlersToHolder(holder);
            this.columnsFlowLayoutCtrl1.Controls.Add(holder as Control);
            addHolderToHolderList(holder);
            return holder;
        }

        /// <summary>
        /// Runs for every added holder: it sets the column width, subscribes four events, refits
        /// the panel, and copies the current ColorSet and AutoPost.
        /// </summary>
        private void mapEventHandlersToHolder(IControlHolder holder)
        {
            holder.Width = _columnsWidth;
            holder.OnPost += holder_OnPost;
            holder.OnPostError += holder_OnPostError;
            holder.OnNext += holder_OnNext;
            holder.OnPostSuccess += holder_OnPostSuccess;
            setPreferedWidth();
            holder.ColorSet = ColorSet;
            holder.AutoPost = this.AutoPost;
        }

        private void holder_OnCancel(object sender, EventArgs e)
        {
          
        }

        private void holder_OnPostSuccess(object sender, EventArgs e)
        {
            
        }

        private void holder_OnNext(object sender, EventArgs e)
        {
           
        }

        private void holder_OnPostError(object sender, EventArgs e)
        {
          
        }

        /// <summary>
        /// Re-raised with the holder, not the editor, as sender, so subscribers can tell which
        /// field posted.
        /// </summary>
        private void holder_OnPost(object sender, DMBoolEventArgs e)
        {
            if (this.OnHolderPost != null)
            {
                this.OnHolderPost(sender, e);
            }

        }

        /// <summary>
        /// For each holder, if its hosted control is exactly DMTextBoxWithButtonAndKeyValue
        /// (subclasses do not match), its KeyValue is stored under KeyDataPropertyName. Its Value
        /// is always stored under DataPropertyName. Virtual, so subclasses can widen the context.
        /// </summary>
        protected virtual DMParametersContext collectEnviromentContext()
        {
            DMParametersContext o = new DMParametersContext();
            for (int i = 0; i < _holdersList.Count; i++)
            {

                if (_holdersList[i].HostedControl.GetType().Equals(typeof(DMTextBoxWithButtonAndKeyValue)))
                {
                    DMTextBoxWithButtonAndKeyValue ctrl = _holdersList[i].HostedControl as DMTextBoxWithButtonAndKeyValue;
                    o.AddParameterValue(_holdersList[i].KeyDataPropertyName, ctrl.KeyValue);
                }
                o.AddParameterValue(_holdersList[i].DataPropertyName, _holdersList[i].Value);
            }

            return o;
        }


        private void holder_OnCompaundItemSelecting(object sender, CompaundItemEventArgs e)
        {
            // Context and Item are filled before the event is raised, so subscribers see both;
            // Item is set only when the sender is a HolderEditButtonCtrl.
            e.Context = collectEnviromentContext();
            HolderEditButtonCtrl holder = sender as HolderEditButtonCtrl;
            if (holder != null)
            {
                e.Item = new CompaundItem(holder.KeyValue);
            }

            if (this.OnCompaundItemSelect != null)
            {
                this.OnCompaundItemSelect(sender, e);
            }
        }

        private void holder_OnCompaundItemCreate(object sender, CompaundItemEventArgs e)
        {
            // Builds the same context as collectEnviromentContext but inline, so an override of
            // that method does not affect the create path.
            DMParametersContext o = new DMParametersContext();
            for (int i = 0; i < _holdersList.Count; i++)
            {

                if (_holdersList[i].HostedControl.GetType().Equals(typeof(DMTextBoxWithButtonAndKeyValue)))
                {
                    DMTextBoxWithButtonAndKeyValue ctrl = _holdersList[i].HostedControl as DMTextBoxWithButtonAndKeyValue;
                    o.AddParameterValue(_holdersList[i].KeyDataPropertyName, ctrl.KeyValue);

                }

                o.AddParameterValue(_holdersList[i].DataPropertyName, _holdersList[i].Value);
            }

            e.Context = o;
            HolderEditButtonCtrl holder = sender as HolderEditButtonCtrl;
            if (holder != null)
            {
                e.Item = new CompaundItem(holder.KeyValue);
            }

            if (this.OnCompaundItemCreate != null)
            {
                this.OnCompaundItemCreate(sender, e);
            }

        }






        /// <summary>
        /// Raised for the width prompt, the visibility dialog and the save button, so the host can
        /// persist column width and hidden states.
        /// </summary>
        protected void raiseOnWantToSaveSettings()
        {
            if (this.OnWantToSaveSettings != null)
            {
                this.OnWantToSaveSettings(this, new EventArgs());
            }
        }


        public event EventHandler<CompaundItemEventArgs> OnCompaundItemSelect;
        public event EventHandler<CompaundItemEventArgs> OnCompaundItemCreate;
        public event EventHandler<DMStringEventArgs> OnScript;
        public event EventHandler<DMBoolEventArgs> OnHolderPost;
        public event EventHandler OnWantToSaveSettings;




        /// <summary>
        /// Shows a checked list of holders, checked meaning not hidden. On OK, visibility is
        /// rebuilt from the checks and a save is requested. The dialog is disposed and the panel
        /// refitted whether or not OK was chosen.
        /// </summary>
        protected virtual void design()
        {
            DMDialogForm frm = new DMDialogForm();
            frm.Text = Resources.strVisibleElemetsSelect;
            CheckedListBox ckbHolders = new CheckedListBox();
            frm.HostedControl = ckbHolders;
            frm.SetHostedBounds(ckbHolders.Bounds);
            for (int i = 0; i < _holdersList.Count; i++)
            {
                HolderControlWrapper wrapper = new HolderControlWrapper(_holdersList[i]);
                ckbHolders.Items.Add(wrapper, !wrapper.Holder.Hidden);
            }

            if (frm.ShowDialog() == DialogResult.OK)
            {
                for (int i = 0; i < _holdersList.Count; i++)
                {
                    // Every holder is hidden first, so any item left unchecked stays hidden once
                    // the checked ones are restored.
                    _holdersList[i].Hidden = true;
                }
                for (int i = 0; i < ckbHolders.CheckedItems.Count; i++)
                {
                    ((HolderControlWrapper)ckbHolders.CheckedItems[i]).Holder.Hidden = false;
                }

                // Hidden is only the stored choice; this step applies it to Visible.
                InvalidateHoldersVisible();
                raiseOnWantToSaveSettings();
            }
            frm.Dispose();
            setPreferedWidth();
        }

        /// <summary>
        /// Prompts with the current width. Text that does not parse as an int is ignored without a
        /// message; a valid number goes through ColumnWidth and triggers a save request.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            string txt = this._columnsWidth.ToString();

            if (InputStringDialog.InputString(ref txt, Resources.strInputValue, "Input width of controls") == DialogResult.OK)
            {
                int dblValue;
                if (int.TryParse(txt, out dblValue))
                {
                    this.ColumnWidth = dblValue;
                    raiseOnWantToSaveSettings();
                }
            }
        }

        /// <summary>
        /// TopMost is cleared on the owner form while design() shows its dialog, so the dialog is
        /// not kept behind a topmost owner. It is restored afterward only if it was set before.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            Form ownerForm = this.FindForm();
            bool lastValue = false;
            if (ownerForm != null)
            {
                lastValue = ownerForm.TopMost;
                if (lastValue)
                {
                    ownerForm.TopMost = false;
                }
            }

            design();

            // lastValue can be true only when ownerForm was found, so ownerForm is not null here.
            if (lastValue)
            {
                ownerForm.TopMost = true;
            }
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            raiseOnWantToSaveSettings();
        }
        /// <summary>
        /// Returns a copy; changing the array does not change the editor's list.
        /// </summary>
        public IControlHolder[] HoldersToArray()
        {
            return _holdersList.ToArray();
        }


        /// <summary>
        /// Visible is derived from Hidden for every holder; this is the step that makes stored
        /// hidden flags take effect.
        /// </summary>
        public void InvalidateHoldersVisible()
        {
            for (int i = 0; i < _holdersList.Count; i++)
            {
                _holdersList[i].Visible = !_holdersList[i].Hidden;
            }
        }

        public void SetWinTypeID(int value)
        {
            _winTypeID = value;
        }

        public int WinTypeID
        {
            get
            {
                return _winTypeID;
            }
        }

        public int ObjectID
        {
            get
            {
                return _objectID;
            }
            set
            {
                _objectID = value;
            }
        }



        /// <summary>
        /// Returns the first holder in list order whose Visible is true, or null if there is none.
        /// </summary>
        public Control GetFirstFocusControl()
        {
            for (int i = 0; i < _holdersList.Count; i++)
            {
                if (_holdersList[i].Visible)
                    return _holdersList[i].Control;
            }
            return null;
        }


        /// <summary>
        /// Raises the column width if needed but does not resize other holders. Only the first
        /// case-insensitive match (current culture) gets the width and hidden flag, and the flag
        /// takes effect only once InvalidateHoldersVisible runs.
        /// </summary>
        public void SetUserHolderSetting(string dataPropertyName, int width, bool hidden)
        {
            if (_columnsWidth < width)
            {
                _columnsWidth = width;
            }
            for (int i = 0; i < _holdersList.Count; i++)
            {
                if (_holdersList[i].DataPropertyName.Equals(dataPropertyName, StringComparison.CurrentCultureIgnoreCase))
                {
                    _holdersList[i].Width = width;
                    _holdersList[i].Hidden = hidden;
                    return;
                }
            }

        }

        /// <summary>
        /// First case-insensitive match in the current culture, or null when nothing matches.
        /// </summary>
        public IControlHolder FindHolder(string dataPropertyName)
        {
            for (int i = 0; i < _holdersList.Count; i++)
            {
                if (_holdersList[i].DataPropertyName.Equals(dataPropertyName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return _holdersList[i];
                }
            }
            return null;
        }

        public bool GetUnsavedChangesExists()
        {
            return hasUnsavedChanges();

        }

        /// <summary>
        /// Removes every holder control, sorts the list by DisplayIndex, and re-adds them so the
        /// panel order matches. Layout is suspended so the panel does not lay out between steps.
        /// List.Sort is not stable, so holders with equal DisplayIndex may swap.
        /// </summary>
        public void OrderHolders()
        {
            columnsFlowLayoutCtrl1.SuspendLayout();

            for (int i = 0; i < _holdersList.Count; i++)
            {
                columnsFlowLayoutCtrl1.Controls.Remove(_holdersList[i].Control);

            }

            HolderOrderComparer hco = new HolderOrderComparer();
            _holdersList.Sort(hco);


            for (int i = 0; i < _holdersList.Count; i++)
            {
                columnsFlowLayoutCtrl1.Controls.Add(_holdersList[i].Control);
            }
            columnsFlowLayoutCtrl1.ResumeLayout();

        }

        /// <summary>
        /// Only ever grows _columnsWidth; it neither resizes holders nor refits the panel.
        /// </summary>
        public void CheckHoldersWidth(int width)
        {
            if (_columnsWidth < width)
            {
                _columnsWidth = width;
            }
        }



    }

    /// <summary>
    /// Wraps a holder for the CheckedListBox, which shows items through ToString, here the holder's
    /// Caption.
    /// </summary>
    class HolderControlWrapper
    {
        private IControlHolder _holder;

        public HolderControlWrapper(IControlHolder holder)
        {
            _holder = holder;
        }

        public IControlHolder Holder
        {
            get
            {
                return _holder;
            }
        }

        public override string ToString()
        {
            if (_holder == null)
            {
                // A null holder is shown as an empty entry.
                return string.Empty;
            }
            return _holder.Caption;
        }
    }


    /// <summary>
    /// Orders holders by ascending DisplayIndex.
    /// </summary>
    class HolderOrderComparer : IComparer<IControlHolder>
    {

        public int Compare(IControlHolder x, IControlHolder y)
        {
            // Returns the difference of the two indexes, e.g. 2 and 5 give -3, so x sorts first.
            return x.DisplayIndex - y.DisplayIndex;
        }
    }

}
