using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>
    /// Period choice on a month calendar; callers read the range from Calendar after OK.
    /// </summary>
    public partial class FormCalendar : Form
    {
        public FormCalendar()
        {
            InitializeComponent();
            ClientSize = new System.Drawing.Size(monthCalendar1.Right + 12, monthCalendar1.Bottom + 47);
        }

        public MonthCalendar Calendar
        {
            get { return monthCalendar1; }
        }
    }
}
