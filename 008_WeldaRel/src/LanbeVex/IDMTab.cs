/*
 * Contract for one tab that hosts a control and carries a caption, image and colour set. It
 * reports selection, deselection, closing and requests to close through events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeVex
{
    public interface IDMTab
    {
        void AddLinkedForm(Form f);

        Boolean AllowClose { set; get; }

        String Caption { set; get; }

        void Clear();

        GradientColorSet ColorSet { set; get; }

        Control HostedControl { get; }

        Image Image { set; get; }
                
        event EventHandler OnClosed;

        event EventHandler OnSelected;

        event EventHandler OnUnselected;
       
        /// <summary>
        /// Carries DMBoolEventArgs, so handlers can give a boolean answer to the request to close.
        /// </summary>
        event EventHandler<DMBoolEventArgs> OnWantToClose;

        Boolean Selected { get; set; }

        void SetFocusToHostedControl();

        void TryToClose();
    }
}
