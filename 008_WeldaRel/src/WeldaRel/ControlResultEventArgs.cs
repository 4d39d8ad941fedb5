using System;
using System.Windows.Forms;
using GingerCore;
using GingerCore.Config;

namespace WeldaRel
{
	public class ControlResultEventArgs : EventArgs
		// Аргументы события, связанного с элементом управления
	{
		// Свойства
		public Control Control { get; } // Рассматриваемый элемент управления
		/// <summary>
		/// Starts as false, so a handler that never sets it leaves a negative result.
		/// </summary>
		public bool Result { get; set; } // Результат

		// Конструкторы
		public ControlResultEventArgs(Control ctrl)
		{
			// Обработка аргументов
			Control = ctrl;
			// Обработка полей-свойств
			Result = false;
		}
	}
}
