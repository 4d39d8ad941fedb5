/*
 * Shows a one-line description of the attached filter engine's current filter. The edit button,
 * the clear button and a double-click on the text only raise events for the host to handle; the
 * control itself never changes the filter. Assigning FilterEngine moves the FilterChanged
 * subscription from the old engine to the new one and redraws the text, so the line follows every
 * filter change. Release detaches the engine by assigning null, which drops that subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Data;

namespace WeldaRel
{
    /// <summary>
    /// One line saying which filter the list has, with buttons asking the host to open the filter
    /// editor or to drop the filter.
    /// </summary>
    public partial class DataFieldFiilterInfoControl : UserControl, IFixedHeightControl, IVisualGingerElementFilter
    {
        /// <summary>
        /// Backing field for FilterEngine. Always set it through the property, so the event
        /// subscription stays paired with it.
        /// </summary>
        private IGingerFilterEngine _filterEngine;

        public DataFieldFiilterInfoControl()
        {
            InitializeComponent();
            // No engine is attached yet, so the line starts with the not-set text and Clear
            // disabled.
            ShowFilterText();
        }

        public event EventHandler OnFilterEditRequied;

        public event EventHandler OnFilterClearRequied;

        public event EventHandler FixedHeightChanged;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IGingerFilterEngine FilterEngine
        {
            get
            {
                return _filterEngine;
            }
            set
            {
                // Unsubscribes the old engine first; otherwise it would keep redrawing this
                // control after being replaced.
                if (_filterEngine != null)
                {
                    _filterEngine.FilterChanged -= FilterEngine_FilterChanged;
                }
                _filterEngine = value;
                if (_filterEngine != null)
                {
                    _filterEngine.FilterChanged += FilterEngine_FilterChanged;
                }
                ShowFilterText();
            }
        }

        public int FixedHeight
        {
            // Height of the single line plus top and bottom padding; with the designer values this
            // is 24 + 1 + 1 = 26.
            get { return pnlLine.Height + Padding.Vertical; }
        }

        public string Caption
        {
            get { return "Фильтр"; }
        }

        public bool Closeable
        {
            get { return true; }
        }

        public IGingerFilterEngine Filter
        {
            get { return _filterEngine; }
        }

        public void Release()
        {
            FilterEngine = null;
        }

        /// <summary>
        /// The filter in words: the quick search, or the conditions grouped by field.
        /// </summary>
        private static string GetFilterDescription(IGingerFilterEngine engine)
        {
            if (engine == null || !engine.FilterExists)
            {
                return "Фильтр не задан";
            }
            if (engine.FilterIsQuick)
            {
                string fields = string.Join(", ", engine.GetFilteredFields().Select(f => f.Caption));
                return "Поиск «" + engine.FilterQuickString + "» в полях: " + fields;
            }
            // Only a DataFieldsFilterBuilder exposes its tokens and join settings, so any other
            // engine is described just by the captions of its filtered fields.
            DataFieldsFilterBuilder builder = engine as DataFieldsFilterBuilder;
            if (builder == null)
            {
                return "Отбор по полям: " + string.Join(", ", engine.GetFilteredFields().Select(f => f.Caption));
            }
            List<string> parts = new List<string>();
            foreach (DataField df in builder.GetFilteredFields())
            {
                // Takes the complete tokens on this field. For example, with conditions A and B on
                // one field joined by OR, and a field C with one condition, and fields combined by
                // AND, the result reads (A или B) И C.
                string[] conditions = builder.GetAllTokens()
                    .Where(t => t.IsComplete && t.Field.Equals(df))
                    .Select(t => t.ToString())
                    .ToArray();
                string joined = string.Join(builder.IsFieldJoin(df) ? " или " : " и ", conditions);
                parts.Add(conditions.Length > 1 ? "(" + joined + ")" : joined);
            }
            return string.Join(builder.JoinFieldResults ? " ИЛИ " : " И ", parts);
        }

        private void ShowFilterText()
        {
            string text = GetFilterDescription(_filterEngine);
            lblFilter.Text = text;
            toolTip1.SetToolTip(lblFilter, text);
            // Clear is enabled only when an engine is attached and has a filter.
            btnClear.Enabled = _filterEngine != null && _filterEngine.FilterExists;
        }

        private void FilterEngine_FilterChanged(object sender, EventArgs e)
        {
            ShowFilterText();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            OnFilterEditRequied?.Invoke(this, EventArgs.Empty);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            OnFilterClearRequied?.Invoke(this, EventArgs.Empty);
        }

        private void lblFilter_DoubleClick(object sender, EventArgs e)
        {
            OnFilterEditRequied?.Invoke(this, EventArgs.Empty);
        }

        private void pnlLine_SizeChanged(object sender, EventArgs e)
        {
            // Lets the host re-read FixedHeight after the line's height changes.
            FixedHeightChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
