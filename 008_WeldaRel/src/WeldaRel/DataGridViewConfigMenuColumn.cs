/*
 * A button column bound to a configuration menu item. Setting MenuItem fills the image, column
 * name, tooltip, button text and header from the item. Clone passes the item to the copy so the
 * copy derives the same properties.
 */
using GingerCore.Config;
using WeldaRel.Grids;

namespace WeldaRel
{
    /// <summary>
    /// Button column that runs a configured menu item on the row: the item's image, and its name
    /// too for an item shown as IconGrid.
    /// </summary>
    public class DataGridViewConfigMenuColumn : DataGridViewImageButtonColumn
    {
        private ConfigMenuItem _menuItem;

        public DataGridViewConfigMenuColumn()
        {
            UseColumnTextForButtonValue = true;
            Text = string.Empty;
        }

        public ConfigMenuItem MenuItem
        {
            get
            {
                return _menuItem;
            }
            set
            {
                _menuItem = value;
                // With no item the visible properties are blanked, but Name keeps its previous
                // value.
                if (_menuItem == null)
                {
                    Image = null;
                    Text = string.Empty;
                    HeaderText = string.Empty;
                    ToolTipText = string.Empty;
                    return;
                }
                Image = VisualComponentManagerWinForms.GetImage(_menuItem, false);
                // The item's ID makes the column name distinct for each menu item, for example
                // "ConfigMenu" followed by 12.
                Name = "ConfigMenu" + _menuItem.ID;
                // The tooltip falls back to the display name when the description is null or
                // empty.
                ToolTipText = string.IsNullOrEmpty(_menuItem.Description) ? _menuItem.DisplayName : _menuItem.Description;
                // Only IconGrid items show their name as button text and header; every other style
                // shows the image alone.
                if (_menuItem.QuickButton == QuickButtonStyle.IconGrid)
                {
                    Text = _menuItem.DisplayName;
                    HeaderText = _menuItem.DisplayName;
                }
                else
                {
                    Text = string.Empty;
                    HeaderText = string.Empty;
                }
            }
        }

        public override object Clone()
        {
            // Setting MenuItem on the copy carries the item over and recomputes all the properties
            // derived from it.
            DataGridViewConfigMenuColumn column = (DataGridViewConfigMenuColumn)base.Clone();
            column.MenuItem = _menuItem;
            return column;
        }
    }
}
