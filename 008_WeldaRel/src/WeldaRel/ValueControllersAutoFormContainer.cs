/*
 * Fills an AutoFormContainer with one input control for each visible controller of a
 * ValueControllerSet. Each call clears the previous controls first, so passing null leaves the
 * form empty and stores no set.
 */
using System.Windows.Forms;
using GingerCore;

namespace WeldaRel
{
    public class ValueControllersAutoFormContainer : AutoFormContainer
    {
        private ValueControllerSet _set;

        public void SetValueControllers(ValueControllerSet value)
        {
            ClearControls();

            _set = value;

            if (_set == null) return;

            ValueController[] controllers = _set.GetVisibleControllers(false);
            InputValueCtrl[] contols = new InputValueCtrl[controllers.Length];

            // Controls are built in the controllers' order and then added together in a single
            // AddControls call.
            for (int i = 0; i < controllers.Length; i++)
            {
                var inputCtrl = InputUtils.ProduceInputControl(controllers[i]);

                contols [i] = inputCtrl;
            }

            AddControls(contols);            
        }

        private void InputCtrl_Apply(object sender, BooleanEventArgs e)
        {
           
        }

        public ValueControllerSet ValueControllers
        {
            get { return _set; }
        }
    }
}
