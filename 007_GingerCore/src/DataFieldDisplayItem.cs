/*
 * Keeps one field's list settings, copying its visibility and width at creation, while its
 * position lives in the manager's DisplayList; moving up or down hands the item and a step of -1
 * or 1 to the manager's Move.
 */
namespace GingerCore
{
    /// <summary>
    /// How one field is shown in a list: visible or not, its width and its place in the order.
    /// </summary>
    public class DataFieldDisplayItem
    {
        private readonly DataFieldDisplayManager _manager;

        internal DataFieldDisplayItem(DataFieldDisplayManager manager, DataField field)
        {
            _manager = manager;
            Field = field;
            Visible = field.Visible;
            Width = field.Width;
        }

        public DataField Field { get; private set; }

        public bool Visible { get; set; }

        public int Width { get; set; }

        public bool CanMoveUp
        {
            get { return _manager.DisplayList.IndexOf(this) > 0; }
        }

        public bool CanMoveDown
        {
            get
            {
                int index = _manager.DisplayList.IndexOf(this);
                // An item missing from DisplayList gets index -1, so it cannot move down; the last
                // item cannot either.
                return index >= 0 && index < _manager.DisplayList.Count - 1;
            }
        }

        public void MoveUp()
        {
            _manager.Move(this, -1);
        }

        public void MoveDown()
        {
            _manager.Move(this, 1);
        }
    }
}
