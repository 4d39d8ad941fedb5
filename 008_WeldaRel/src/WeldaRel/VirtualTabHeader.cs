/*
 * Header control whose panels and scroll buttons are all built by InitializeComponent.
 */
using System.Windows.Forms;

namespace WeldaRel
{    
    public partial class VirtualTabHeader : UserControl
    {
        public VirtualTabHeader()
        {
            InitializeComponent();
        }
    }
}
