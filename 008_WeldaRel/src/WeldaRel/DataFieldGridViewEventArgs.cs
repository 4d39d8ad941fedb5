using System;
using GingerCore;

namespace WeldaRel
{
	public class DataFieldGridViewEventArgs : EventArgs
		// Аргументы события, связанного с настройкой столбца представления данных с сеткой
	{
		// Свойства
		public DataField Field { get; } // Поле данных
		/// <summary>
		/// Row index as passed in by the caller; the class does not check its range.
		/// </summary>
		public int RowIndex { get; } // Номер строки

		// Конструкторы
		public DataFieldGridViewEventArgs(DataField df, int rowIndex)
		{
			// Обработка аргументов
			Field = df;
			RowIndex = rowIndex;
		}
	}
}
