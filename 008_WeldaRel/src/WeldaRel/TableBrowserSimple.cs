/*
 * Shows an array data presentation in a read-only virtual grid and saves the grid's column layout
 * per config ID. The layout is restored when a presentation is attached and stored again in
 * Release.
 */
using GingerCore;
using System.Windows.Forms;

namespace WeldaRel
{
    public partial class TableBrowserSimple : UserControl, IVisualDataElement
    {
        IDataArrayPresentation _presentation = null;

        public IDataArrayPresentation DataPresentation
        {
            get { return _presentation; }
            set
            {
                SetDataPresentation(value);
            }
        }

        private string GetCaption()
        {
            if (DataPresentation == null)
            {
                return string.Empty;
            }
            return DataPresentation.GetDisplayName();
        }

        /// <summary>
        /// The grid is cleared first, so assigning null leaves an empty grid. The column layout is
        /// restored after the data is bound, so the saved settings apply to the new columns.
        /// </summary>
        void SetDataPresentation(IDataArrayPresentation value)
        {
            virtualDataGridView1.Rows.Clear();
            virtualDataGridView1.Columns.Clear();

            _presentation = value;
            if (_presentation == null)
            {
                return;
            }
            virtualDataGridView1.SetDataArrayPresentation(value);

            var settings = new SettingFieldsSet(_presentation.ConfigID);
            _presentation.AppManager.Settings.SettingFieldsRestore(settings);
            GridUtils.ColumnsLayoutRestore(virtualDataGridView1, settings);
        }

        public TableBrowserSimple()
        {
            InitializeComponent();
        }

        public bool Closeable
        {
            get { return true; }
        }

        public string Caption
        {
            get
            {
                return GetCaption();
            }
        }

        /// <summary>
        /// Saves the layout, then releases and disposes the presentation before disposing this
        /// control, so the control cannot be used after this call.
        /// </summary>
        public void Release()
        {
            if (DataPresentation != null)
            {
                var settings = new SettingFieldsSet(DataPresentation.ConfigID);
                GridUtils.ColumnsLayoutSave(virtualDataGridView1, settings);
                DataPresentation.AppManager.Settings.SettingFieldsStore(settings);

                DataPresentation.Release();
                DataPresentation.Dispose();
            }
            Dispose();
        }

        /// <summary>
        /// Accepts only presentations that implement IDataArrayPresentation. Any other presentation
        /// returns false and leaves the current one in place.
        /// </summary>
        public bool SetDataPresentation(IDataPresentation value)
        {
            if (ReflectionUtils.InterfaceImplemented(value.GetType(), typeof(IDataArrayPresentation)))
            {
                SetDataPresentation((IDataArrayPresentation)value);
                return true;
            }
            return false;
        }
    }
}
