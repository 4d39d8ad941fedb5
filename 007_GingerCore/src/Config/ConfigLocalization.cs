/*
 * Supplies Russian captions for configuration tables: for each table name, the caption of the
 * table and the caption of one of its items. The lookup ignores case. A null or unknown table name
 * comes back unchanged, so callers always get some text to show.
 */
using System;
using System.Collections.Generic;

namespace GingerCore.Config
{
    /// <summary>
    /// Russian names of the configuration tables and of their items.
    /// </summary>
    public class ConfigLocalization
    {
        /// <summary>
        /// Each entry holds exactly two strings. Index 0 is the table caption, read by
        /// GetDisplayName; index 1 is the caption of a single item, read by GetItemName. The last
        /// key comes from the ConfigurationManager constant rather than a literal.
        /// </summary>
        private static readonly Dictionary<string, string[]> _names = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "MenuItems", new[] { "Пункты меню", "Пункт меню" } },
            { "Components", new[] { "Компоненты", "Компонент" } },
            { "ImageResources", new[] { "Изображения", "Изображение" } },
            { "DataConnectors", new[] { "Подключения к данным", "Подключение" } },
            { "Commands", new[] { "Команды", "Команда" } },
            { "CommandParameters", new[] { "Параметры команд", "Параметр" } },
            { "DataTableControllers", new[] { "Таблицы", "Таблица" } },
            { "DataListControllers", new[] { "Списки", "Список" } },
            { "DataPresentations", new[] { "Представления", "Представление" } },
            { "Documents", new[] { "Документы", "Документ" } },
            { "ReferenceBooks", new[] { "Справочники", "Справочник" } },
            { "Services", new[] { "Сервисы", "Сервис" } },
            { "TableCheckers", new[] { "Проверки таблиц", "Проверка таблицы" } },
            { "ColumnChecks", new[] { "Проверки колонок", "Проверка колонки" } },
            { "InPlaceEditors", new[] { "Редакторы ячеек", "Редактор ячейки" } },
            { "Entities", new[] { "Сущности", "Сущность" } },
            { "DataFields", new[] { "Поля данных", "Поле" } },
            { "Scripts", new[] { "Скрипты", "Скрипт" } },
            { "Assemblies", new[] { "Сборки", "Сборка" } },
            { ConfigurationManager.PropertiesTableName, new[] { "Свойства конфигурации", "Свойство" } }
        };

        public string GetDisplayName(string tableName)
        {
            // The null check is needed because Dictionary.TryGetValue throws on a null key.
            if (tableName != null && _names.TryGetValue(tableName, out string[] names))
            {
                return names[0];
            }
            return tableName;
        }

        public string GetItemName(string tableName)
        {
            // Same lookup as GetDisplayName, with the second caption.
            if (tableName != null && _names.TryGetValue(tableName, out string[] names))
            {
                return names[1];
            }
            return tableName;
        }
    }
}
