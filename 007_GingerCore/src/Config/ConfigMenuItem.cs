/*
 * Describes one menu entry as configurable properties and resolves what it runs. Action picks the
 * configuration type that ConfigObjectID refers to; GetTargetItem looks the ID up under that type,
 * GetObjectExecuteType turns the found item into a runtime type, and GetTargetMethods lists that
 * type's method names for MethodName. The GetPropertyConfigType override passes the same
 * Action-based type to the base ConfigItem. As a result, ConfigObjectID is handled as a reference
 * to a component, command, table, list, document or reference book, not the general ConfigItem
 * named in its attribute.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GingerCore.Config
{
    /// <summary>
    /// A menu item: a root item (ParentMenuItemID 0) of a category's menu (the application menu,
    /// or the menu of the table, document or component OwnerID names), or a child of another
    /// item. What it runs is given by Action and the item ConfigObjectID names (a component, a
    /// command, a table, a document, a reference book), with MethodName and Argument where the
    /// action needs them.
    /// </summary>
    public class ConfigMenuItem : ConfigItem
    {
        /// <summary>
        /// 0 marks a root item of its category's menu; the attribute ties non-zero values to
        /// another ConfigMenuItem.
        /// </summary>
        [Configurable(typeof(ConfigMenuItem)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Родительский пункт")]
        [PropertyDescription("Пункт меню, в который вложен этот пункт; пусто - пункт верхнего уровня")]
        public int ParentMenuItemID { get; set; }

        [Configurable, ConfigImportant]
        [PropertyDisplayName("Категория")]
        [PropertyDescription("Чье это меню: приложения (application), таблицы, документа, компонента")]
        public GingerObjectCategory Category { get; set; }

        [Configurable, ConfigOptional]
        [PropertyDisplayName("Владелец")]
        [PropertyDescription("Идентификатор таблицы, документа или компонента, в меню которого входит пункт; 0 - меню приложения")]
        public int OwnerID { get; set; }

        [Configurable]
        [PropertyDisplayName("Порядок")]
        public int DisplayOrder { get; set; }

        [Configurable, ConfigImportant]
        [PropertyDisplayName("Действие")]
        public MenuActionType Action { get; set; }

        /// <summary>
        /// The attribute names only ConfigItem; the concrete type comes from GetPropertyConfigType
        /// below, so changing Action changes what the same ID points to.
        /// </summary>
        [Configurable(typeof(ConfigItem)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Объект")]
        [PropertyDescription("Компонент, команда, таблица, документ или справочник, который выполняет пункт")]
        public int ConfigObjectID { get; set; }

        /// <summary>
        /// GetValuesMethod names GetTargetMethods as the source of allowed values, so the choices
        /// follow the current Action and ConfigObjectID.
        /// </summary>
        [Configurable(GetValuesMethod = nameof(GetTargetMethods)), ConfigOptional]
        [PropertyDisplayName("Метод")]
        [PropertyDescription("Метод компонента (или владельца списка), который вызывает пункт")]
        public string MethodName { get; set; }

        [Configurable, ConfigOptional]
        [PropertyDisplayName("Параметр")]
        [PropertyDescription("Адрес ссылки или текст, который показывает пункт")]
        public string Argument { get; set; }

        [Configurable(typeof(ConfigImageResource)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Большое изображение")]
        public int ConfigBigImageID { get; set; }

        [Configurable]
        [PropertyDisplayName("Кнопка")]
        [PropertyDescription("Показывать ли пункт кнопкой на панели")]
        public QuickButtonStyle QuickButton { get; set; }

        [Configurable]
        [PropertyDisplayName("Нужна текущая запись")]
        public bool ContextRequied { get; set; }

        [Configurable]
        [PropertyDisplayName("Только для разработки")]
        public bool DevelopeOnly { get; set; }

        [Configurable]
        [PropertyDisplayName("Скрыт")]
        [PropertyDescription("Пункт скрыт; пользователь может показать его в настройке меню")]
        public bool Hidden { get; set; }

        [Configurable, ConfigOptional]
        [PropertyDisplayName("Справка")]
        [PropertyDescription("Адрес или файл справки по пункту")]
        public string HelpLink { get; set; }

        [Configurable(typeof(ConfigGingerComponent)), ConfigOptional, ConfigDisposable(0)]
        [PropertyDisplayName("Компонент настройки")]
        public int SetupComponentID { get; set; }

        public bool IsContextRequied()
        {
            return ContextRequied;
        }

        /// <summary>
        /// The kind of item the action runs; ConfigItem when the action needs none.
        /// </summary>
        public Type GetTargetConfigType()
        {
            // Actions are grouped by the kind of object they work on: six component actions, one
            // command action, DBNavig for table controllers, OpenDataTable for list controllers,
            // three document actions and one reference-book action. Any other action falls back to
            // ConfigItem.
            switch (Action)
            {
                case MenuActionType.TabProperties:
                case MenuActionType.Flash:
                case MenuActionType.RequestComplex:
                case MenuActionType.Batch:
                case MenuActionType.RowsComponentMethodCall:
                case MenuActionType.Form:
                    return typeof(ConfigGingerComponent);
                case MenuActionType.Command:
                    return typeof(ConfigCommand);
                case MenuActionType.DBNavig:
                    return typeof(ConfigDataTableController);
                case MenuActionType.OpenDataTable:
                    return typeof(ConfigDataListController);
                case MenuActionType.Document:
                case MenuActionType.OpenFormCreateDocument:
                case MenuActionType.WindowEntityDocumentBrowser:
                    return typeof(ConfigDocument);
                case MenuActionType.ShowReference:
                    return typeof(ConfigReferenceBook);
                default:
                    return typeof(ConfigItem);
            }
        }

        public ConfigItem GetTargetItem()
        {
            // 0 means no object is chosen, and without a manager the lookup cannot run; in both
            // cases the result is null rather than an exception.
            if (ConfigManager == null || ConfigObjectID == 0)
            {
                return null;
            }
            // The ID is searched under the type for the Action: with Action Command and
            // ConfigObjectID 12, it looks for command 12, not for any item with ID 12.
            return ConfigManager.Find(GetTargetConfigType(), ConfigObjectID);
        }

        /// <summary>
        /// The type of the object the item runs: a component's type, the configured type of
        /// another target, or null.
        /// </summary>
        public Type GetObjectExecuteType()
        {
            ConfigItem target = GetTargetItem();
            if (target == null)
            {
                return null;
            }
            // An extended configurable type, when the target reports one, takes precedence over
            // the CLR type of the configuration item itself.
            return target.GetExtendedConfigurableType() ?? target.GetType();
        }

        /// <summary>
        /// The methods of the type the item runs that are marked [Configurable], or all its public
        /// methods when none is marked.
        /// </summary>
        public string[] GetTargetMethods()
        {
            List<string> result = new List<string>();
            Type type = GetObjectExecuteType();
            if (type == null)
            {
                return result.ToArray();
            }
            // Only public instance methods, inherited ones included, are considered.
            MethodInfo[] methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance);
            // If even one method carries [Configurable], only marked methods are listed; otherwise
            // every method qualifies. A type with a marked Open and an unmarked Close gives only
            // Open; with neither marked, it gives both.
            bool marked = Array.Exists(methods, m => ConfigPropertyUtils.GetAttribute<ConfigurableAttribute>(m) != null);
            foreach (MethodInfo method in methods)
            {
                // Property accessors and operators (special names) and methods declared on object
                // are skipped; the Contains check turns overloads into one name.
                if (method.IsSpecialName || method.DeclaringType == typeof(object) || result.Contains(method.Name))
                {
                    continue;
                }
                if (!marked || ConfigPropertyUtils.GetAttribute<ConfigurableAttribute>(method) != null)
                {
                    result.Add(method.Name);
                }
            }
            // An ordinal sort gives the same order in every culture.
            result.Sort(StringComparer.Ordinal);
            return result.ToArray();
        }

        protected internal override Type GetPropertyConfigType(PropertyInfo property)
        {
            // Only ConfigObjectID is redirected; every other property keeps the base rule.
            if (property.Name == nameof(ConfigObjectID))
            {
                return GetTargetConfigType();
            }
            return base.GetPropertyConfigType(property);
        }
    }
}
