using System;
using GingerCore;
using GingerCore.Config;

namespace PMLibCore.Models
{
    /// <summary>
    /// Display name and description are shown in the configuration UI as they stand.
    /// </summary>
    [ConfigDisplayName("Бренды PM - справочник")]
    [ConfigDescription("Справочник списка брендов с PriceMaster")]
    public class BrandsPMReferenceBook : BrandsPMPresentation, IReferenceBook
    {
        /// <summary>
        /// Returns the entity of the reference book at the specified index
        /// </summary>
        /// <param name="index">reference book index</param>
        /// <returns>entity of the reference book at the specified index</returns>
        IReferenceItem IReferenceBook.this[int index]
        {
            get
            {
                // Each read wraps the brand in a new item, so two reads of the same index give
                // different objects.
                BrandPM brand = GetBrandPM(index);
                return new BrandsPMReferenceItem(brand, owner: this);
            }
        }

        #region IReferenceBook

        /// <summary>
        /// Displayed element on UI
        /// </summary>
        public string DisplayMember
        {
            // Must name a real property of the item type, since the UI binds to it by this string.
            get { return "ItemName"; }
        }

        public string KeyMember
        {
            // Key values passed to KeyValueToDisplayName are looked up against this member.
            get { return "ItemID"; }
        }

        public bool KeepActual
        {
            get { return false; }
        }

        public bool IsTree
        {
            get { return false; }
        }

        public bool IsChild
        {
            get { return false; }
        }

        public bool FilterAllowed
        {
            // Filtering is offered only while a filter object is set on the presentation.
            get { return (this.Filter != null); }
        }

        public bool UseEnityManagerForSelectedItem
        {
            get { return false; }
        }

        /// <summary>
        /// Checks if the list contains the needle string
        /// </summary>
        /// <param name="index">item index</param>
        /// <param name="pattern">pattern</param>
        /// <param name="allFields">finds in all object fields</param>
        /// <returns>true if found the needle string</returns>
        public bool ContainsString(int index, string pattern, bool allFields = false)
        {
            var brand = GetBrandPM(index);
            // allFields is accepted but only the brand name is searched, with case ignored in the
            // current culture.
            return brand.name.Contains(pattern, StringComparison.CurrentCultureIgnoreCase);
        }

        public void ApplyContext(GingerContext selectContext)
        {

        }

        public bool ExecuteRefresh(GingerContext context = null)
        {
            return false;
        }

        /// <summary>
        /// Finds the index of the item in the list by the set criteria
        /// </summary>
        /// <param name="pattern">search insert</param>
        /// <param name="contains">true if the need contains the search string</param>
        /// <param name="allFields">finds in all object fields</param>
        /// <returns>index or -1 - if the object is not found</returns>
        public int FindIndex(string pattern, bool contains = false, bool allFields = false)
        {
            // The first match in list order wins, so duplicate brand names always resolve to the
            // lowest index.
            for (int i = 0; i < this.Count; i++)
            {
                // Exact mode compares the whole name ignoring case in the current culture, so
                // "ACME" matches "acme" but not "acme ltd".
                if (contains == false)
                {
                    if (GetBrandPM(i).name.Equals(pattern, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return i;
                    }
                } else
                {
                    // Partial mode delegates to ContainsString, so both search paths share the
                    // same culture-aware, case-insensitive comparison.
                    if (ContainsString(index: i, pattern: pattern, allFields: allFields))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets the names of the properties which are not defined in the entity but are added to the list
        /// </summary>
        /// <returns>array of property names</returns>
        public string[] GetAddedPropertyNames()
        {
            // These columns are in the list but not on BrandPM itself.
            return new string[] { "link", "originalLink" };
        }

        /// <summary>
        /// Returns new IReferenceItemComparer
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.IComparer<IReferenceItem> GetComparer()
        {
            return new ReferenceItemSortComparer();
        }

        /// <summary>
        /// Gets the data field description for the property
        /// </summary>
        /// <param name="dataProperty">data property name</param>
        /// <returns></returns>
        public DataField GetDataField(string dataProperty)
        {
            return this.DataFields.Find(dataProperty);
        }

        /// <summary>
        /// Returns the data source controller
        /// </summary>
        /// <returns>
        /// Controller
        /// </returns>
        public object GetDataSourceController()
        {
            return this.Controller;
        }

        public IEntityManager GetEntityManager()
        {
            var configResourceBook = this.AppManager.ConfigManager.ReferenceBooks.Find(this.ConfigID);
            // Returns null when the reference book is not registered in the configuration under
            // this ConfigID.
            return configResourceBook != null ? this.AppManager.GetEntityManager(configResourceBook.EntityInfoID) : null;
        }

        /// <summary>
        /// Returns the image index of the list entity
        /// </summary>
        /// <param name="item">List entity</param>
        /// <returns>always -1, the list has no images</returns>
        public int GetReferenceItemImageIndex(IReferenceItem item)
        {
            return -1;
        }

        /// <summary>
        /// Gets the display name of the list entity by the key
        /// </summary>
        /// <param name="keyValue">key value</param>
        /// <param name="displayName">displayed name</param>
        /// <returns>true if the item with the key is found else false</returns>
        public bool KeyValueToDisplayName(object keyValue, out string displayName)
        {
            // The out value is set first so callers get an empty name, never null, when the key is
            // not found.
            displayName = string.Empty;
            BrandPM brand;
            // A null Controller returns false without searching.
            if (this.Controller != null && Controller.TryFindByKey(keyValue, out brand))
            {
                displayName = brand.name;
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion //IReferenceBook
    }
}
