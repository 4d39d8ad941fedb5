/*
 * Connects a colour format builder to conditionEditor1. Setting ColorFormatBuilder gives the
 * editor the builder's data fields and its condition set. The editor's ConditionSetChanged is
 * passed on as BuilderChanged, with this control as sender. SetDefaultColors and Release act only
 * on the editor and leave the builder in place.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Data;
using WeldaRel.Grids;

namespace WeldaRel
{
    /// <summary>
    /// Edits the colour conditions of a list's colour format builder; BuilderChanged follows each
    /// change so the list can repaint and keep the conditions.
    /// </summary>
    public partial class DataFieldColorFormatBuilderControl : UserControl, IVisualGingerElement
    {
        private DataFieldsColorFormatBuilder _builder;

        public DataFieldColorFormatBuilderControl()
        {
            InitializeComponent();
        }

        public event EventHandler BuilderChanged;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataFieldsColorFormatBuilder ColorFormatBuilder
        {
            get
            {
                return _builder;
            }
            set
            {
                _builder = value;
                // Fields are passed only when the builder has a field list. With a null builder or
                // null list, the editor keeps its earlier fields. Its condition set is still
                // replaced, and becomes null for a null builder.
                if (_builder != null && _builder.DataFields != null)
                {
                    conditionEditor1.SetDataFields(_builder.DataFields.ToArray());
                }
                conditionEditor1.ConditionSet = _builder == null ? null : _builder.Conditions;
            }
        }

        public string Caption
        {
            get { return "Выделить цветом"; }
        }

        public bool Closeable
        {
            get { return true; }
        }

        /// <summary>
        /// Takes the grid's cell colours as the colours a condition leaves unchanged.
        /// </summary>
        public void SetDefaultColors(GingerDataObjectsGridView grid)
        {
            if (grid == null)
            {
                return;
            }
            conditionEditor1.SetDefaultColors(grid.DefaultCellStyle.ForeColor, grid.DefaultCellStyle.BackColor);
        }

        public void Release()
        {
            // Only the editor lets go of the conditions; ColorFormatBuilder still returns the
            // builder.
            conditionEditor1.ConditionSet = null;
        }

        private void conditionEditor1_ConditionSetChanged(object sender, EventArgs e)
        {
            BuilderChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
