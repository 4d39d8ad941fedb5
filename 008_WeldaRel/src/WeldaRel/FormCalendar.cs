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
        }

        public MonthCalendar Calendar
        {
            get { return monthCalendar1; }
        }
    }
}
