using System.Collections.Generic;
using GingerCore;

using System.Data;

namespace PMLibCore
{
    /// <summary>
    /// Переводчик локального ID парфюмерной сущности в PM ID
    /// </summary>
    internal class PMIDTranslator : Dictionary<int, int>
    {
        /// <summary>
        /// Загрузить данные из потока в формате:
        /// [PMID] ToInt32
        /// [Localid] ToInt32
        /// </summary>
        /// <param name="reader">Поток с данными</param>
        public void Load(IDataReader reader)
        {
            // Сброс кеша
            Clear();

            // Чтение данных
            while (reader.Read())
                Add(reader.GetInt32(0), reader.GetInt32(1));
        }

        /// <summary>
        /// Загрузить данные из таблицы
        /// </summary>
        /// <param name="tableController">Менеджер таблицы</param>
        /// <param name="fieldPMID">Имя поля со значением PMID</param>
        public void Load(IDataTableController tableController, string fieldPMID)
        {
            // Сброс кеша
            Clear();

            // Построчное чтение
            for (int i = 0; i < tableController.Table.Rows.Count; i++)
            {
                // ID
                int pmid = tableController.Table.Rows[i][fieldPMID].ValueAsInteger();
                // Rows with no PMID (zero, negative or empty) are skipped; a duplicate positive
                // PMID makes Add throw.
                if (pmid <= 0)
                    continue;

                // Добавление в список
                Add(pmid, tableController.Table.Rows[i][tableController.KeyFieldName].ValueAsInteger());
            }
        }

        /// <summary>
        /// Загрузить/наполнить данные из коллекции полей
        /// </summary>
        /// <param name="source">Список полей с данными</param>
        /// <param name="fieldPMID">Поле PMID</param>
        /// <param name="fieldID">Поле для хранения результата</param>
        public void Upset(IGingerObjectList source, DataField fieldPMID, DataField fieldID)
        {
            // Построчное чтение
            for (int i = 0; i < source.Count; i++)
            {
                // ID
                int pmid, id;
                // Unlike Load, entries are upserted, so a duplicate PMID keeps the last value
                // instead of throwing; rows whose PMID or ID is not a positive integer are
                // ignored.
                if (!source.GetValue(fieldPMID, i).TryObjectToInt(out pmid) || !source.GetValue(fieldID, i).TryObjectToInt(out id) || pmid <= 0 || id <= 0)
                    continue;

                // Добавление в список
                this[pmid] = id;
            }
        }

        /// <summary>
        /// Транслировать PMID в локальный ID
        /// </summary>
        /// <param name="pmid">PMID</param>
        /// <param name="id">Выходной параметр: локальный</param>
        /// <returns>Результат выполнения</returns>
        public bool Translate(int pmid, out int id)
        {
            // This does two lookups; on a miss the out value is 0, which never collides with a
            // stored ID because only positive IDs are loaded by the table and field loaders.
            if (ContainsKey(pmid))
            {
                id = this[pmid];
                return true;
            }
            id = 0;
            return false;
        }

        /// <summary>
        /// Транслировать PMID в локальный ID
        /// </summary>
        /// <param name="pmid">PMID</param>
        /// <returns>Локальный ID или -1 не найдено</returns>
        public int GetLocalID(int pmid)
        {
            // Returns -1 on a miss, unlike Translate, which reports a miss as 0 with false.
            return ContainsKey(pmid) ? this[pmid] : -1;
        }
    }
}
