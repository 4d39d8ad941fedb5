/*
 * Describes a grid button column that holds an entity's config info and an EntityAction, and
 * derives the button caption from that action. LinkedColumn keeps a reference to another column.
 */
using GingerCore.Config;
using System;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// A custom button column type which hold Entity Name and Action
    /// </summary>
    public class DataGridViewButtonColumnEntiy : DataGridViewButtonColumn
    {
        public GingerCore.EntityAction _action;

        public ConfigEntityInfo EnitiInfo { get; set; }
        private void SetEntityAAction(GingerCore.EntityAction action)
        {
            _action = action;
            // The caption is "+" for New, "0" for EntitDefValues, and "..." for every other
            // action.
            string text = "...";
            if (action == GingerCore.EntityAction.New)
                text = "+";
            else if (action == GingerCore.EntityAction.EntitDefValues)
                text = "0";

            this.Text = text;
        }
        private DataGridViewTriState GetResizable()
        {
            return DataGridViewTriState.False;
        }

        /// <summary>
        /// The getter always reports False, whatever was assigned. The setter still passes the
        /// value on to the base column.
        /// </summary>
        public override DataGridViewTriState Resizable
        {
            get
            {
                return GetResizable();
            }
            set
            {
                base.Resizable = value;
            }
        }
        public GingerCore.EntityAction Action
        {
            get
            {
                return _action;
            }
            set
            {
                // Setting Action also rewrites the column's Text caption.
                SetEntityAAction(value);
            }
        }
        public DataGridViewColumn LinkedColumn { get; set; }
    }
}
