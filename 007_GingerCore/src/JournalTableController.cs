using System;
using GingerCore.Config;

namespace GingerCore
{
    /// <summary>
    /// A table of documents for a period: each row names a document by its key field and, where
    /// the journal holds several types, by its type field. Its view is the journal a browser
    /// opens, registers and deletes documents from.
    /// </summary>
    [ConfigDisplayName("Журнал документов")]
    [ConfigDescription("Таблица документов за период: открытие, проводка и удаление документов")]
    public class JournalTableController : PeriodicalTableControllerCommands, IJournal
    {
        [Configurable(typeof(ConfigDocument))]
        [ConfigDisposable(0)]
        [PropertyDisplayName("Тип документа")]
        [PropertyDescription("Тип документов журнала; 0 - тип берется из поля типа")]
        public int DocumentTypeID { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле номера")]
        [PropertyDescription("Поле строки с ключом документа")]
        public string FieldDocumentID { get; set; }

        [Configurable]
        [PropertyDisplayName("Поле типа")]
        [PropertyDescription("Поле строки с типом документа, если журнал держит несколько типов")]
        public string FieldDocumentTypeID { get; set; }

        [Configurable]
        [PropertyDisplayName("Изменять строки")]
        [PropertyDescription("Показывать кнопки добавления, изменения и удаления строк журнала")]
        public bool UseCommands { get; set; }

        [Configurable]
        [PropertyDisplayName("Создавать документы")]
        public bool AllowCreateDocument { get; set; }

        [Configurable]
        [PropertyDisplayName("Удалять документы")]
        public bool AllowDeleteDocument { get; set; }

        [Configurable]
        [PropertyDisplayName("Проводить документы")]
        public bool AllowRegisterDocument { get; set; }

        public override IGingerDataObjectsCollection CreateView()
        {
            return new JournalDataRowsView(this);
        }
    }
}
