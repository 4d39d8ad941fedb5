using System;
using System.Drawing;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel
{
    /// <summary>
    /// Separate tool window holding one visual element or helper. The window name carries the
    /// element type, so each kind of element keeps its own saved position.
    /// </summary>
    public partial class FormHelper : Form
    {
        private IVisualGingerElement _element;
        private IHelper _helper;

        public FormHelper()
        {
            InitializeComponent();
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Left + (area.Width - Width) / 2, area.Top + (area.Height - Height) / 2);
        }

        public void SetVisualElement(IVisualGingerElement element)
        {
            Control control = (Control)element;
            if (_element != null)
            {
                Controls.Remove((Control)_element);
            }
            _element = element;
            Name = "FormHelper_" + control.GetType().Name;
            Text = element.Caption;
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
        }

        public void SetHelper(IHelper helper)
        {
            _helper = helper;
            SetVisualElement((IVisualGingerElement)helper);
        }

        public IHelper GetHelper()
        {
            return _helper;
        }

        public Control GetHostedControl()
        {
            return _element as Control;
        }

        public IVisualGingerComponent GetComponent()
        {
            return _element as IVisualGingerComponent;
        }

        /// <summary>
        /// 0 when the hosted element is not a configured component.
        /// </summary>
        public int GetComponentID()
        {
            IVisualGingerComponent component = GetComponent();
            return component == null ? 0 : component.ConfigID;
        }

        private void FormHelper_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_element != null)
            {
                _element.Release();
            }
        }
    }
}
