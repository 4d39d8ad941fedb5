/*
 * Wraps one cached brand as a reference book entry. The key is the brand's local ID and the
 * display text is its name, with null shown as empty. Property lookups are passed to the owning
 * book's GetBrandValue.
 */
using GingerCore;

namespace PMLibCore.Models
{
    /// <summary>
    /// Бренд PM как запись справочника
    /// </summary>
    public class BrandsPMReferenceItem : IReferenceItem
    {
        /// <summary>
        /// The owner supplies the key member name and the property values.
        /// </summary>
        private readonly BrandsPMReferenceBook _owner;

        public BrandsPMReferenceItem(BrandPM brand, BrandsPMReferenceBook owner)
        {
            Brand = brand;
            _owner = owner;
        }

        public BrandPM Brand { get; }

        /// <summary>
        /// Локальный ID бренда
        /// </summary>
        public long ItemID => Brand.ID;

        /// <summary>
        /// Название бренда
        /// </summary>
        public string ItemName => Brand.name ?? string.Empty;

        public object KeyValue => ItemID;

        public string DisplayValue => ItemName;

        public IReferenceBook ReferenceBook => _owner;

        public string GetKeyPropertyName()
        {
            return _owner.KeyMember;
        }

        /// <summary>
        /// The property name is passed unchanged to the owner.
        /// </summary>
        public object GetPropertyValue(string propertyName)
        {
            return _owner.GetBrandValue(Brand, propertyName);
        }

        public object GetPropertyValue(DataField field)
        {
            return _owner.GetBrandValue(Brand, field.FieldName);
        }

        /// <summary>
        /// Shows the brand name, or an empty string when the brand has none.
        /// </summary>
        public override string ToString()
        {
            return DisplayValue;
        }
    }
}
