/*
 * Contract for a wrapper around an editing control that binds it to a data property and key
 * property, keeps a current and an original value, formats the value for display, and reports
 * posting, cancelling and moving on through events.
 */
using System;
using System.Windows.Forms;

namespace LanbeVex
{
    public interface IControlHolder
    {
        String DataPropertyName { get; set; }

        String KeyDataPropertyName { get; set; }

        String Caption { get; set; }

        Boolean ReadOnly { get; set; }

        Boolean Locked { get; set; }
        Boolean Hidden { get; set; }

        Object Value { get; set; }

        Object ValueOriginal { get; }

        String FormattedDisplayValue { get; }

        String ErrorMessage { get; set; }

        String Format { get; set; }

        Boolean IsEdited { get; }

        Control HostedControl { get; }

        Control Control { get; }

        int LeftEditControlPosition { get; set; }
        int DisplayIndex { get; set; }
        int GetPreferedLeftControlPosition();

        void SetProposedValue(Object value);
        void SetInfo(DataColumnInfo value);
        void SetEmptyValue();

        DMControlEditType EditorType { set; get; }

        /// <summary>
        /// OnPost carries DMBoolEventArgs, so handlers can send a boolean answer about the post,
        /// while OnPostSuccess and OnPostError carry no data beyond the sender.
        /// </summary>
        event EventHandler<DMBoolEventArgs> OnPost;
        event EventHandler OnPostSuccess;
        event EventHandler OnPostError;
        event EventHandler OnCancel;

        event EventHandler OnNext;

        GradientColorSet ColorSet { set; get; }

        Control OwnerControl { set; get; }

        Boolean AutoPost { set; get; }

        Boolean AutoFitHostedControl { set; get; }

        int Width { set; get; }

        Boolean Visible { set; get; }
    }
}
