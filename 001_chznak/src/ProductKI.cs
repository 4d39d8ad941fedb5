namespace chznak
{
  /// <summary>
  /// Объект для хранения кода идентификации (если используется расширенный формат с данными о методе производства и статусе товара)
  /// </summary>
  public class ProductKI
  {
    /// <summary>
    /// /// Код маркировки
    /// </summary>
    public string CIS { get; set; }
    /// <summary>
    /// Наименование товара
    /// </summary>
    public string ProductName { get; set; }
    /// <summary>
    /// Является ли товар импортируемым
    /// </summary>
    public bool Checked { get; set; }
    /// <summary>
    /// полное значение кода
    /// </summary>
    public string FullCode { get; set; }
    /// <summary>
    /// тип кода с т.з. ЧЗ
    /// </summary>
    public int CodeType { get; set; }
    /// <summary>
    /// ГТД
    /// </summary>
    public string GTD { get; set; }
    /// <summary>
    /// Код страны
    /// </summary>
    public int CountryCode { get; set; }
    /// <summary>
    /// название страны
    /// </summary>
    public string CountryName { get; set; }
  }
}
