/*
 * Holds one shipment line item (product identity, money amounts and its marking codes), an
 * event-args wrapper that carries such an item, and an upload component that names a stored file
 * after an attribute read from the file's XML. ShipmentProduct keeps its product id as an int but
 * exposes it as a string, so blank or non-numeric input becomes 0, which IsDefined treats as "no
 * product linked". GetGTIN prefers the explicit GTIN and otherwise derives one from the first
 * marking code.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

using GingerCore;
using DataServices;


namespace chznak
{
    //=============== ShipmentProduct

    [Serializable]
    public class ShipmentProduct
    {
        /// <summary>
        /// Backing value for ProductID; 0 means a free position with no product, and only a
        /// positive value counts as defined.
        /// </summary>
        private int _productID;

        public string GTIN { get; set; }
        /// <summary>
        /// Reads never return null: after setting "abc" the property reads "0".
        /// </summary>
        public string ProductID {
            get { return _productID.ToString(); }
            set { SetProductID(value); }
        }
        public string ProductName { get; set; }
        public int CodeType { get; set; }
        public int cost { get; set; }
        public int vat_value { get; set; }
        public decimal SumWithNDS { get; set; }
        public decimal SumNotNDS { get; set; }
        public decimal PriceNotNDS { get; set; }
        public decimal DeclaredQuantaty { get; set; }
        public decimal NDS { get; set; }
        public string GTD { get; set; }
        public int CountryCode { get; set; }
        public string CountryName { get; set; }

        /// <summary>
        /// Marking codes of this item; order matters because GetGTIN looks only at the first entry.
        /// </summary>
        public List<string> KIList = new List<string>();

        //----------------

        private void SetProductID(string val)
        {
            // Blank input resets the id to 0 instead of keeping the previous value.
            if(String.IsNullOrWhiteSpace(val))
            {
                // свободная позиция
                _productID = 0;
                return;
            }

            // A parse failure or overflow such as "99999999999" also gives 0; "-5" is stored as
            // -5, and IsDefined then reports false.
            if(Int32.TryParse(val, out int id))
            {
                _productID = id;
            }
            else
                _productID = 0;
        }

        //----------------
        public string GetGTIN()
        {
            // An explicit GTIN wins over anything derivable from KIList.
            if(!String.IsNullOrWhiteSpace(GTIN))
                return GTIN;

            if(KIList.Count == 0)
                return String.Empty;

            // Only the first code is used; the other codes are not compared against it.
            return CZService.ExtractGTIN(KIList[0], false);
        }

        //----------------

        public bool IsDefined()
        {
            return _productID > 0;
        }

        //----------------

        public GingerContext GetContext()
        {
            var context = new GingerContext();
            // ProductID goes in as its string form, so an undefined product appears as "0".
            context.Add("ProductID", ProductID);
            context.Add("ProductName", ProductName);
            context.Add("GTIN", GTIN);

            return context;
        }

        //----------------

        public int CodeCount => KIList.Count;

        //----------------
        public decimal PriceWithNDS => SumWithNDS / DeclaredQuantaty;
    }

    //=============== ShipmentProductEventArgs

    public class ShipmentProductEventArgs : EventArgs
    {
        public ShipmentProduct Product
        {
            get;
        }

        public ShipmentProductEventArgs(ShipmentProduct prod)
        {
            Product = prod;
        }
    }

    //================== UploadFileDBComponentCZ

    /// <summary>
    /// Компонент для сохранения входящих файлов:
    /// в качестве значения параметра имени файла используется идентификатор файла (атрибут ИдФайл).
    /// </summary>
    public class UploadFileDBComponentCZ : UploadFileDBComponent
    {
        protected override string GetFileNameParameterValue(string fileName)
        {
            var doc = new XmlDocument();
            // Any exception from XmlDocument.Load (missing or malformed file) reaches the caller.
            doc.Load(fileName);

            // Both lookups must succeed; the value comes from the ИдФайл attribute of the Файл
            // node, and an empty string is returned otherwise.
            if (XMLUtils.FindDocumentSingleNode(doc, "Файл", out XmlNode nodeFound) &&
                XMLUtils.FindAttributeValue(nodeFound, "ИдФайл", out string fileId))
            {
                return fileId;
            }
            else
                return String.Empty;
        }
    }
}
