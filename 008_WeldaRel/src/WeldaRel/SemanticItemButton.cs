/*
 * A flat, auto-sizing, left-aligned button showing one SemanticItem's display text. SetItem stores
 * the item with a LexemColorSet and then ResetItem paints it. ResetItem uses the set's selected
 * fore, back and border colors when the item is a key, and the normal ones otherwise.
 */
using GingerCore;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaRel
{
    public partial class SemanticItemButton : Button
    {
        private LexemColorSet _lexemColorSet;

        private SemanticItem _item;

        private bool _notExists = false;

        public SemanticItemButton()
        {
            InitializeComponent();

            AutoSize = true;

            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            TextAlign = ContentAlignment.MiddleLeft;

            FlatStyle = FlatStyle.Flat;

            FlatAppearance.BorderSize = 1;

            // ResetItem later replaces only this border color. The checked and mouse-over back
            // colors set here stay in effect.
            FlatAppearance.BorderColor = Color.LightGray;

            FlatAppearance.CheckedBackColor = Color.White;

            FlatAppearance.MouseOverBackColor = Color.LightBlue;
        }

        public void SetItem(SemanticItem item, LexemColorSet colorSet, bool notExists)
        {
            _lexemColorSet = colorSet;

            _notExists = notExists;

            _item = item;

            // A null item only blanks the text, because ResetItem reads _item without a null
            // check.
            if (_item == null)
            {
                this.Text = string.Empty;
            }
            else
            {
                ResetItem();
            }
        }

        /// <summary>
        /// Requires SetItem to have stored a non-null item and color set, since both are read
        /// without checks. Calling it again repaints from the item's current text and key flag.
        /// </summary>
        public void ResetItem()
        {
            Text = _item.GetDisplayText();

            if (_item.IsKey)
            {
                ForeColor = _lexemColorSet.SelectedForeColor;

                BackColor = _lexemColorSet.SelectedBackColor;

                FlatAppearance.BorderColor = _lexemColorSet.SelectedBorderColor;
            }
            else
            {
                ForeColor = _lexemColorSet.ForeColor;

                BackColor = _lexemColorSet.BackColor;

                FlatAppearance.BorderColor = _lexemColorSet.BorderColor;
            }
        }

        public SemanticItem Item
        {
            get
            {
                return _item;
            }
        }
    }
}
