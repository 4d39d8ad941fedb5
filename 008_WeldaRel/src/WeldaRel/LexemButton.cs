/*
 * A flat, auto-sizing text button whose border color comes from a LexemColorSet. A checked flag
 * chooses between the set's normal and selected back and fore colors.
 */
namespace WeldaRel
{
    public class LexemButton : System.Windows.Forms.Button
    {
        private LexemColorSet _colorSet;

        private bool _checked;

        private void ResetColors()
        {
            // When checked, the Selected back and fore pair is used, otherwise the plain pair. The
            // border color is left as the constructor set it.
            if (_checked)
            {
                BackColor = _colorSet.SelectedBackColor;

                ForeColor = _colorSet.SelectedForeColor;
            }
            else
            {
                BackColor = _colorSet.BackColor;

                ForeColor = _colorSet.ForeColor;
            }
        }

        private void SetChecked(bool value)
        {
            // The flag must be stored before ResetColors runs, because ResetColors reads it to
            // pick the colors.
            _checked = value;

            ResetColors();
        }

        public LexemButton(string text, LexemColorSet colorSet = null)
        {
            // A null argument falls back to a new LexemColorSet with its system-color defaults.
            if (colorSet == null)
            {
                _colorSet = new LexemColorSet();
            }
            else
            {
                _colorSet = colorSet;
            }

            AutoSize = true;

            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;

            Text = text;

            FlatStyle = System.Windows.Forms.FlatStyle.Flat;

            FlatAppearance.BorderSize = 1;

            FlatAppearance.BorderColor = _colorSet.BorderColor;
        }

        public bool Checked
        {
            get
            {
                return _checked;
            }
        }
    }
}
