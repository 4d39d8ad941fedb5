using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;

namespace chznak
{
    /// <summary>
    /// A shipment of marked goods: the parties, the transfer document and the goods with their
    /// codes; for an incoming shipment also the codes accepted on arrival. Written and read as
    /// the marking system's shipment XML (&lt;shipment&gt;).
    /// </summary>
    public class ShipmentDocument
    {
        private const string DateFormat = "dd.MM.yyyy";

        private CZService _service;

        public string shipment_id { get; set; }

        public string trade_participant_inn_sender { get; set; }

        public string trade_participant_inn_receiver { get; set; }

        public DateTime transfer_date { get; set; }

        public DateTime move_document_date { get; set; }

        public string move_document_number { get; set; }

        public bool to_not_participant { get; set; }

        /// <summary>
        /// The name of the other side: the receiver's, the sender's once the document is incoming.
        /// </summary>
        public string PartnerName { get; set; }

        public string SenderName { get; set; }

        public ShipmentDocumentType SDType { get; set; }

        public bool Incoming { get; private set; }

        public List<ShipmentProduct> products_list { get; } = new List<ShipmentProduct>();

        public List<string> accepted_cis_lis { get; } = new List<string>();

        public CZService Service
        {
            get { return _service; }
        }

        public void SetService(CZService service)
        {
            _service = service;
        }

        public void SetIncoming()
        {
            Incoming = true;
            PartnerName = SenderName;
        }

        public static ShipmentDocument Load(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            return CZDocLoader.LoadTransferXMLDocument(document);
        }

        public ShipmentProduct FindProductByGTIN(string gtin)
        {
            if (string.IsNullOrEmpty(gtin))
            {
                return null;
            }
            return products_list.Find(p => p.GetGTIN() == gtin);
        }

        public bool ContainsGTIN(string gtin)
        {
            return FindProductByGTIN(gtin) != null;
        }

        /// <summary>
        /// Adds a code to the goods line of its GTIN, making the line when there is none.
        /// </summary>
        public ShipmentProduct AddCode(string code, int codeType)
        {
            string gtin = CZService.ExtractGTIN(code, true);
            ShipmentProduct product = FindProductByGTIN(gtin);
            if (product == null)
            {
                product = new ShipmentProduct { GTIN = gtin, CodeType = codeType };
                products_list.Add(product);
            }
            if (!product.KIList.Contains(code))
            {
                product.KIList.Add(code);
            }
            return product;
        }

        /// <summary>
        /// Puts each code to the line of its GTIN (a new line takes the code's product name);
        /// the code's customs declaration and country fill a line that has none.
        /// </summary>
        public void FillProducts(ProductKI[] items)
        {
            foreach (ProductKI item in items)
            {
                ShipmentProduct product = AddCode(item.CIS, item.CodeType);
                if (string.IsNullOrEmpty(product.ProductName))
                {
                    product.ProductName = item.ProductName;
                }
                if (string.IsNullOrEmpty(product.GTD))
                {
                    product.GTD = item.GTD;
                }
                if (product.CountryCode == 0)
                {
                    product.CountryCode = item.CountryCode;
                    product.CountryName = item.CountryName;
                }
            }
        }

        /// <summary>
        /// One item per code; with checkAccepted an accepted code is checked.
        /// </summary>
        public ProductKI[] GetKI(bool checkAccepted)
        {
            List<ProductKI> result = new List<ProductKI>();
            foreach (ShipmentProduct product in products_list)
            {
                foreach (string code in product.KIList)
                {
                    result.Add(new ProductKI
                    {
                        CIS = code,
                        FullCode = code,
                        ProductName = product.ProductName,
                        CodeType = product.CodeType,
                        GTD = product.GTD,
                        CountryCode = product.CountryCode,
                        CountryName = product.CountryName,
                        Checked = checkAccepted && accepted_cis_lis.Contains(code)
                    });
                }
            }
            return result.ToArray();
        }

        public string[] GetCIS()
        {
            List<string> result = new List<string>();
            foreach (ShipmentProduct product in products_list)
            {
                result.AddRange(product.KIList);
            }
            return result.ToArray();
        }

        /// <summary>
        /// One row per code with the line's data, in the columns named CZService.DN_*.
        /// </summary>
        public DataTable GetCISTable()
        {
            DataTable table = new DataTable("CIS");
            table.Columns.Add(CZService.DN_CIS, typeof(string));
            table.Columns.Add(CZService.DN_GTIN, typeof(string));
            table.Columns.Add(CZService.DN_PRODUCT_NAME, typeof(string));
            table.Columns.Add(CZService.DN_CODE_TYPE, typeof(int));
            table.Columns.Add(CZService.DN_GTD, typeof(string));
            table.Columns.Add(CZService.DN_COUNTRY_CODE, typeof(int));
            table.Columns.Add(CZService.DN_COUNTRY_NAME, typeof(string));
            foreach (ShipmentProduct product in products_list)
            {
                foreach (string code in product.KIList)
                {
                    table.Rows.Add(code, product.GetGTIN(), product.ProductName, product.CodeType, product.GTD, product.CountryCode, product.CountryName);
                }
            }
            return table;
        }

        /// <summary>
        /// The shipment XML: the parties and the document, then one product element per code with
        /// its price and VAT in kopecks.
        /// </summary>
        public XmlDocument ToShipmentXML()
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlElement root = document.CreateElement("shipment");
            document.AppendChild(root);
            AddElement(root, "trade_participant_inn_sender", trade_participant_inn_sender);
            AddElement(root, "trade_participant_inn_receiver", trade_participant_inn_receiver);
            AddElement(root, "transfer_date", transfer_date.ToString(DateFormat, CultureInfo.InvariantCulture));
            AddElement(root, "move_document_number", move_document_number);
            AddElement(root, "move_document_date", move_document_date.ToString(DateFormat, CultureInfo.InvariantCulture));
            AddElement(root, "to_not_participant", to_not_participant ? "true" : "false");
            XmlElement products = document.CreateElement("products_list");
            root.AppendChild(products);
            foreach (ShipmentProduct product in products_list)
            {
                foreach (string code in product.KIList)
                {
                    XmlElement element = document.CreateElement("product");
                    products.AppendChild(element);
                    AddElement(element, "ki", code);
                    AddElement(element, "cost", product.cost.ToString(CultureInfo.InvariantCulture));
                    AddElement(element, "vat_value", product.vat_value.ToString(CultureInfo.InvariantCulture));
                }
            }
            return document;
        }

        private static void AddElement(XmlElement parent, string name, string value)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = value ?? string.Empty;
            parent.AppendChild(element);
        }

        /// <summary>
        /// A date as the UPD and this XML write it (dd.MM.yyyy), or as ISO (yyyy-MM-dd).
        /// </summary>
        internal static bool TryParseDate(string text, out DateTime value)
        {
            return DateTime.TryParseExact(text, new[] { DateFormat, "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
        }
    }
}
