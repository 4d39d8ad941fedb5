/*
 * Component that shows a reference book in the inherited grid with single-row selection and hands
 * the chosen row to the application manager. SetAppManager resolves the book from
 * ConfigReferenceBookID and binds it, and only then creates the search timer and hooks keystrokes
 * and the select context, so the search and select handlers assume it has succeeded. Typed letters
 * and digits build search text that jumps to a matching row and clears itself after four seconds
 * without typing.
 */
using System.Windows.Forms;
using GingerCore.Config;
using GingerCore;

namespace WeldaRel
{
    [ConfigDisplayName("Справочник - таблица")]
    [ConfigDescriptionAttribute("Таблица с записями справочника")]
    public class ReferenceDataObjectBrowserComponent : GingerDataObjectsGridBroswer, IVisualGingerReferenceBookComponent, IReferenceControl, IFocusingControl
    {
        private ConfigGingerComponent _config;

        [Configurable(typeof(ConfigReferenceBook))]
        [PropertyDisplayName("Справочник")]
        public int ConfigReferenceBookID { get; set; }

        private IReferenceBook _book;

        public IReferenceBook ReferenceBook
        {
            get { return _book; }
        }

        #region ReferenceGingerControl
        /// <summary>
        /// Text typed so far; grows with each letter or digit and is emptied by the timer.
        /// </summary>
        private string _searchBuffer;
        private Timer _timer;

        /// <summary>
        /// Uses the grid's current row index as an index into the reference book, so grid rows are
        /// taken to follow the book's order. Does nothing when no cell is current.
        /// </summary>
        private void ExecuteSelect()
        {
            if (Grid.CurrentCell == null)
            {
                return;
            }

            IReferenceItem ri = ReferenceBook[Grid.CurrentCell.RowIndex];
            AppManager.ProcessReferenceItem(ri);
        }

        private void Grid_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys are ignored while the grid is in editable mode. Stopping and restarting the
            // timer restarts the 4000 ms countdown, so typing 'a' then 'b' within four seconds
            // searches for "ab", while after a longer pause the buffer has been emptied and the
            // next key starts a new search. The grid only moves when FindIndex returns zero or
            // more.
            if (char.IsLetterOrDigit(e.KeyChar) && !Grid.EditableMode)
            {
                _searchBuffer += e.KeyChar.ToString();
                int row = ReferenceBook.FindIndex(_searchBuffer, false, false);
                if (row >= 0)
                {
                    Grid.GoTo(row);
                }
                if (_timer.Enabled)
                {
                    _timer.Stop();
                }
                _timer.Start();
            }
        }

        private void TimerClearSearchBuffer_Tick(object sender, System.EventArgs e)
        {
            Timer t = ((Timer)sender);
            t.Stop();
            _searchBuffer = string.Empty;

        }
        #endregion

        protected override int GetConfigID()
        {
            return _config.ID;
        }

        protected override void InitContextMenu()
        {
            base.InitContextMenu();
        }

        private void ReferenceDataObjectBrowserComponent_SelectContext(object sender, GingerCore.GingerContextEventArgs e)
        {
            ExecuteSelect();
        }

        public string GetDescription()
        {
            return _config.Description;
        }

        public string GetDisplayName()
        {
            return _config.DisplayName;
        }

        public bool SetAppManager(GingerAppManager value, ConfigItem config)
        {
            AppManager = value;
            if (AppManager == null)
            {
                return false;
            }

            _config = config as ConfigGingerComponent;
            if (_config == null)
            {
                AppManager.SendConfigurationError(this, config);
                return false;
            }

            _config.GetExtendedConfigProperties().Apply(this);

            // Zero means no reference book is configured and is reported as a configuration error;
            // a book that cannot be obtained is reported as an error message instead.
            if (ConfigReferenceBookID == 0)
            {
                AppManager.SendConfigurationError("Не определен справочник для отображения");
                return false;
            }

            _book = AppManager.GetReferenceBook(ConfigReferenceBookID);
            if (_book == null)
            {
                AppManager.SendMessage("Не удалось создать или получить справочник", GetDisplayName(), MessageLevel.Error, false, false);
                return false;
            }

            SetReferenceBook(_book, DataBrowserSelectionMode.Single);
            _timer = new Timer();
            _timer.Enabled = false;
            _timer.Interval = 4000;
            _timer.Tick += TimerClearSearchBuffer_Tick;
            Grid.KeyPress += Grid_KeyPress;

            SetSelectableMode(null);

            this.SelectContext += ReferenceDataObjectBrowserComponent_SelectContext;

            return true;
        }

        public void SetFocusToBegin()
        {
            Grid.Focus();
        }

        public override void Release()
        {
            // The timer exists only after a successful SetAppManager, hence the null check; it is
            // stopped and disposed before the base release runs.
            if (_timer!=null)
            {
                if (_timer.Enabled)
                {
                    _timer.Stop();
                }
                _timer.Dispose();
            }

            base.Release();
        }
    }
}
