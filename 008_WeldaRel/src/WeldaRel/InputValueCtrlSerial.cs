/*
 * Input control for a value stored as a serialized string and edited as an IGingerSerialObject.
 * SetValueController turns the controller's value into that object through the field's GetObject
 * and shows its display string in a text box with buttons. The select button opens the
 * application's serial edit dialog on the same object, the dismiss button empties its
 * serialization, and both then call ValueChanged. GetValue turns the object back into its
 * serialized string, so _serialObject is the state shared by all members.
 */
using GingerCore;
using GingerGlobals;
using System;
using System.Windows.Forms;

namespace WeldaRel
{
    /// <summary>Элемент ввода сериализованных данных</summary>
    public class InputValueCtrlSerial : InputValueCtrl
    {
        /// <summary>Конструктор</summary>
        public InputValueCtrlSerial()
        {
            // The text box starts with create off and select on. AfterControllerSet later
            // recomputes these flags from the field.
            _tb = new TextBoxAction();
            _tb.AllowCreate = false;
            _tb.AllowSelect = true;
            HeigthGrowByControl = false;

            PlaceInputControl(_tb);
            _tb.ButtonSelectClick += Tb_ButtonSelectClick;
            _tb.ButtonDismissClick += Tb_ButtonDismissClick;
        }


        /// <summary>Объект, к которому относится значение</summary>
        private IGingerSerialObject _serialObject;

        /// <summary>Текстовое поле со кнопками</summary>
        private TextBoxAction _tb;


        /// <summary>Значение управляемого поля</summary>
        internal override object GetValue()
        {
            // Before any controller is set there is no object, and the value is an empty string.
            if (_serialObject == null)
            {
                return string.Empty;
            }
            return _serialObject.GetSerializeString();
        }

        /// <summary>Отобразить значения</summary>
        internal override void SetValueController(ValueController vc)
        {
            base.SetValueController(vc);

            // Десериализировать объект
            _serialObject = Controller.Field.GetObject(Controller.Value) as IGingerSerialObject;
            // Relies on GetObject returning an IGingerSerialObject for this field's value.
            _tb.Text = _serialObject.ToDisplayString();
        }

        /// <summary>Проверить элемент управления на ошибки</summary>
        internal override bool ValidateValue()
        {
            return _serialObject.Validate();
        }

        /// <summary>Установить дополнительные представления</summary>
        internal override void AfterControllerSet()
        {
            // Dismiss follows the field, select is allowed only for editable fields, and create is
            // always off.
            _tb.AllowDismiss = Controller.Field.AllowDismiss;
            _tb.AllowCreate = false;
            _tb.AllowSelect = Controller.Field.Editable;
            AutoResizeCaption();
        }


        /// <summary>Обработчик сброса выбора</summary>
        private void Tb_ButtonDismissClick(object sender, EventArgs e)
        {
            // The same object is kept and only given an empty serialization, so GetValue then
            // returns that object's serialized string rather than a fixed empty string.
            _serialObject.SetSerializeString(string.Empty);
            ValueChanged();
        }

        /// <summary>Обработчик события вызова диалога сбора значения</summary>
        private void Tb_ButtonSelectClick(object sender, EventArgs e)
        {
            // ValueChanged is raised only when the dialog returns true; a cancelled dialog leaves
            // the value as it was.
            if (Controller.ValueControllers.AppManager.EditSerialDialog(_serialObject, Controller.Field.Caption, Controller.Field.Description) == true)
            {
                ValueChanged();
            }
        }
    }
}
