using System;
using System.Collections.Generic;
using System.Data;
using GingerCore;

namespace PMLibCore
{
    /// <summary>
    /// Строка таблицы с описанием товара, определённым по его названию: упаковка, тип продукта
    /// (концентрация) и объём в терминах PriceMaster
    /// </summary>
    public class DefineInfoDataRow
    {
        private readonly List<DefineInfoDataRow> _definedBefore;

        /// <param name="service">Сервис парфюмерии</param>
        /// <param name="row">Строка</param>
        /// <param name="keyColumnName">Колонка ключа строки</param>
        /// <param name="nameFieldName">Колонка названия товара</param>
        /// <param name="definedBefore">Строки, разобранные до этой</param>
        public DefineInfoDataRow(ParfumService service, DataRow row, string keyColumnName, string nameFieldName, List<DefineInfoDataRow> definedBefore)
        {
            Service = service;
            Row = row;
            KeyValue = row[keyColumnName];
            ItemName = !string.IsNullOrEmpty(nameFieldName) && row.Table.Columns.Contains(nameFieldName) ? row[nameFieldName].ValueToString().Trim() : string.Empty;
            _definedBefore = definedBefore ?? new List<DefineInfoDataRow>();
        }

        public ParfumService Service { get; }

        public DataRow Row { get; }

        /// <summary>
        /// Значение ключа строки
        /// </summary>
        public object KeyValue { get; }

        /// <summary>
        /// Название товара
        /// </summary>
        public string ItemName { get; }

        /// <summary>
        /// PMID упаковки, 0 - не определена
        /// </summary>
        public int PackPMID { get; set; }

        /// <summary>
        /// PMID типа продукта (концентрации), 0 - не определён
        /// </summary>
        public int ProductTypePMID { get; set; }

        /// <summary>
        /// Объём, мл; 0 - не определён
        /// </summary>
        public decimal Volume { get; set; }

        /// <summary>
        /// Определено хоть что-то из описания
        /// </summary>
        public bool IsDefined
        {
            get { return PackPMID > 0 || ProductTypePMID > 0 || Volume > 0; }
        }

        /// <summary>
        /// Сбросить описание
        /// </summary>
        public void ResetSpecification()
        {
            PackPMID = 0;
            ProductTypePMID = 0;
            Volume = 0;
        }

        /// <summary>
        /// Разобранная ранее строка с тем же названием, или null
        /// </summary>
        public DefineInfoDataRow FindDefinedBefore(string name)
        {
            return _definedBefore.Find(item => item != this && string.Equals(item.ItemName, name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Взять описание другой строки
        /// </summary>
        public void CopySpecification(DefineInfoDataRow source)
        {
            PackPMID = source.PackPMID;
            ProductTypePMID = source.ProductTypePMID;
            Volume = source.Volume;
        }
    }
}
