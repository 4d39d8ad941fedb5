namespace PMLibCore.Models
{
    /// <summary>
    /// Справочник PriceMaster, к которому относится значение
    /// </summary>
    public enum PriceMasterItemType
    {
        brand = 0,
        gender = 1,
        conc = 2,
        pack = 3
    }
}
