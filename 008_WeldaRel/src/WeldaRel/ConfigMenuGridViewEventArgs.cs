using System;
using GingerCore.Config;

namespace WeldaRel
{
	public class ConfigMenuGridViewEventArgs : EventArgs
		// Аргументы события, связанного с элементом в представлении данных с сеткой
	{
		// Свойства
		public ConfigMenuItem ConfigMenu { get; } // Элемент меню
		/// <summary>
		/// Row index as passed in by the caller; it is stored without checks.
		/// </summary>
		public int RowIndex { get; } // Номер строки

		// Конструкторы
		public ConfigMenuGridViewEventArgs(ConfigMenuItem menu, int rowIndex)
		{
			// Обработка аргументов
			ConfigMenu = menu;
			RowIndex = rowIndex;
		}
	}
}
