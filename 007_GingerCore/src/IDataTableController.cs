/*
 * Declares how callers drive a configured table: reading and saving Table, changing rows one by
 * one or through dialogs, and counting changes. Events report adds, updates, deletes and data
 * source changes, and collections can be attached to listen to the table and counted.
 */
using GingerCore.Config;
using GingerCore.Data;
using System;
using System.Data;

namespace GingerCore
{
    /// <summary>
    /// A configured table: its rows in Table, its fields, the commands and connector that read and
    /// write it, and the add, edit and delete dialogs.
    /// </summary>
    public interface IDataTableController : IGingerComponent, IDataArrayController
    {
        DataTable Table { get; }

        ConfigDataTableController Configuration { get; }

        DataFieldSet DataFields { get; }

        string KeyFieldName { get; }

        int Count { get; }

        DataExchangeMode ExchangeMode { get; }

        DataLoadModel LoadModel { get; }

        bool AutoSave { get; }

        bool DataLoaded { get; }

        bool AllowAdd { get; }

        bool AllowUpdate { get; }

        bool AllowDelete { get; }

        /// <summary>
        /// Has no setter here; SetListenMapped changes it.
        /// </summary>
        bool ListenMapped { get; }

        /// <summary>
        /// The values the select command is run with.
        /// </summary>
        GingerContext SelectContext { get; }

        ConfigCommandSet CommandsSet { get; }

        event EventHandler<DataControllerEventArgs> AddData;

        event EventHandler<DataControllerEventArgs> UpdateData;

        event EventHandler<DataControllerEventArgs> DeleteData;

        event EventHandler<DataControllerEventArgs> DataSourceChanged;

        /// <summary>
        /// These share their names with AddListenCollection and RemoveListenCollection below.
        /// </summary>
        event EventHandler ListenCollectionAdd;

        event EventHandler ListenCollectionRemoved;

        bool LoadData();

        bool SaveData();

        /// <summary>
        /// Rows changed since the last load or save.
        /// </summary>
        int ChangesCount();

        bool RefreshRow(DataRow row);

        /// <summary>
        /// Add takes a GingerContext and reports success; AddRow takes an IGingerValuesContext and
        /// returns the new row.
        /// </summary>
        bool Add(GingerContext context);

        DataRow AddRow(IGingerValuesContext context);

        bool Update(GingerContext context);

        bool Delete(GingerContext context);

        /// <summary>
        /// Values are read and written through a DataField, not by column name alone.
        /// </summary>
        object GetValue(DataRow row, DataField df);

        bool SetValue(DataRow row, DataField df, object val);

        DataRow ExecuteDialogAdd();

        /// <summary>
        /// Unlike the parameterless form, this one passes a context to the add dialog.
        /// </summary>
        DataRow ExecuteDialogAdd(GingerContext context);

        void ExecuteDialogEdit(DataRow row);

        void ExecuteDialogDelete(DataRow[] rows);

        /// <summary>
        /// Add, edit and import each get their own field set, so each can offer different fields.
        /// </summary>
        DataFieldSet GetDataFieldsForAdd();

        DataFieldSet GetDataFieldsForEdit();

        DataFieldSet GetDataFieldsForImport();

        void Import(DataTable sourceTable);

        DataViewTotalCalculator ProduceTotalCalculator();

        bool IsReadOnly();

        /// <summary>
        /// SetReadOnly takes no argument, so through this interface read-only can be turned on but
        /// not off.
        /// </summary>
        void SetReadOnly();

        void SetListenMapped(bool value);

        void AddListenCollection(IGingerDataRowsCollection collection);

        void RemoveListenCollection(IGingerDataRowsCollection collection);

        int GetListenCollectionCount();
    }
}
