/*
 * Dialog that hosts the inputs built for a value controller set, with an optional description
 * above them and OK and Cancel below. Setting ValuesController builds the inputs, marks the
 * read-only ones and sizes the form. OK runs ApplyValues and closes only when it passes. Closing
 * any other way calls RejectChanges on every controller in the set. The height is fitted again on
 * load and when the form is first shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    /// <summary>
    /// Dialog that edits the visible values of a controller set, one input per field. OK takes the
    /// values only when each of them is valid; Cancel puts the controllers back to the values they
    /// were loaded with.
    /// </summary>
    public partial class ValueControllersAutoEditorForm : Form
    {
        /// <summary>
        /// Caps the form height at this share of the screen's working-area height.
        /// </summary>
        private const int MAX_SCREEN_PERCENT = 80;

        public ValueControllersAutoEditorForm()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Description
        {
            get
            {
                return lblDescription.Text;
            }
            set
            {
                lblDescription.Text = value;
                // The label is docked at the top, so when it is hidden for blank text the inputs
                // take its space.
                lblDescription.Visible = !string.IsNullOrWhiteSpace(value);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValueControllerSet ValuesController
        {
            get
            {
                return valueControllersAutoFormContainer1.ValueControllers;
            }
            set
            {
                valueControllersAutoFormContainer1.SetValueControllers(value);
                foreach (Control c in valueControllersAutoFormContainer1.GetControls())
                {
                    InputValueCtrl input = c as InputValueCtrl;
                    if (input != null && input.Controller != null)
                    {
                        // The controller's state decides read-only, so such inputs are also
                        // skipped by the check in ApplyValues.
                        input.ReadOnly = input.Controller.State == ValueControllerState.ReadOnly;
                    }
                }
                // The required height depends on the inputs just built, so the form is fitted
                // after them.
                FitHeight();
            }
        }

        public void SetVisualStyler(VisualStyler visualStyler)
        {
            if (visualStyler == null)
            {
                return;
            }
            visualStyler.Apply(this, btnOk, btnCancel);
        }

        /// <summary>
        /// Grows the form to show every input, up to most of the screen's height.
        /// </summary>
        private void FitHeight()
        {
            // Chrome is the form height not used by the container: title bar, borders, description
            // label and button panel.
            int chrome = Height - valueControllersAutoFormContainer1.Height;
            int wanted = chrome + valueControllersAutoFormContainer1.RequiedHeight + 4;
            int maxHeight = Screen.FromControl(this).WorkingArea.Height * MAX_SCREEN_PERCENT / 100;
            // Example: a 300 form with a 184 container gives chrome 116; a required height of 400
            // wants 520; a 1000 working area caps at 800, so the height is 520. A required height
            // of 20 wants 140, which is raised to the minimum of 160.
            Height = Math.Max(MinimumSize.Height, Math.Min(wanted, maxHeight));
        }

        /// <summary>
        /// Takes the pending edits into the controllers and checks every value; the first wrong
        /// input gets the focus.
        /// </summary>
        private bool ApplyValues()
        {
            foreach (Control c in valueControllersAutoFormContainer1.GetControls())
            {
                InputValueCtrl input = c as InputValueCtrl;
                if (input == null || input.Controller == null)
                {
                    continue;
                }
                // An edited input first pushes its value to the controller; if that fails, the
                // input gets the focus and the dialog stays open.
                if (input.ValueEdited && !input.RaiseApplyEvent())
                {
                    input.Focus();
                    return false;
                }
                string message;
                // The controller's own check runs only on editable inputs. Its message is shown
                // with the dialog's title.
                if (!input.ReadOnly && !input.Controller.ValidateValue(input.Controller.Value, out message))
                {
                    MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    input.Focus();
                    return false;
                }
            }
            return true;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (ApplyValues())
            {
                // Setting DialogResult closes a modal form; when the check fails, the dialog stays
                // open.
                DialogResult = DialogResult.OK;
            }
        }

        private void ValueControllersAutoEditorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // OK keeps the values. Cancel, Esc (through CancelButton) and the title-bar close all
            // roll back every controller.
            if (DialogResult == DialogResult.OK || ValuesController == null)
            {
                return;
            }
            foreach (ValueController vc in ValuesController)
            {
                vc.RejectChanges();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Refits once the form is loaded, since Screen.FromControl picks the screen whose
            // working area sets the cap.
            FitHeight();
        }

        private void ValueControllersAutoEditorForm_Shown(object sender, EventArgs e)
        {
            FitHeight();
            // Focus goes to the first input only after the form is visible.
            valueControllersAutoFormContainer1.SetFocusToFirst();
        }
    }
}
