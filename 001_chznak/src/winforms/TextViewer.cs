using System;
using System.Windows.Forms;
using GingerCore;

namespace chznak.winforms
{
    /// <summary>
    /// Text shown read-only in a tab: an answer of the marking system, a list of values.
    /// </summary>
    public partial class TextViewer : UserControl, IVisualGingerElement
    {
        public TextViewer()
        {
            InitializeComponent();
        }

        public string Caption { get; set; } = "Текст";

        public bool Closeable { get; set; } = true;

        public void SetText(string text)
        {
            textBox1.Text = text ?? string.Empty;
        }

        public void SetItems(string[] items)
        {
            textBox1.Lines = items ?? new string[0];
        }

        public void Release()
        {
        }
    }
}
