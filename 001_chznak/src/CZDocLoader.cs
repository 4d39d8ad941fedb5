/*
 * Builds a ShipmentDocument from one of two XML sources. The first is a UPD invoice, whose
 * parties, dates and goods rows are read by XPath. The second is the shipment XML that
 * ShipmentDocument.ToShipmentXML writes; its codes are grouped again by GTIN through AddCode. A
 * missing element or an unparsable number leaves an empty string, zero or the previous value
 * instead of throwing, so a partly filled document can come back. For UPD rows, the per-unit cost
 * and VAT are derived from the row totals in hundredths.
 */
using System;
using System.Globalization;
using System.Xml;

namespace chznak
{
    /// <summary>
    /// Reads shipments from a UPD (format 5.03: Файл/Документ with СвСчФакт and ТаблСчФакт) and
    /// from the marking system's shipment XML.
    /// </summary>
    public static class CZDocLoader
    {
        /// <summary>
        /// Returns the root's ИдФайл attribute, or empty when the root is missing or is not named
        /// Файл. LoadUpdXMLDocument stores the result as shipment_id.
        /// </summary>
        public static string GetUpdFileID(XmlDocument document)
        {
            XmlElement file = document.DocumentElement;
            if (file == null || file.Name != "Файл")
            {
                return string.Empty;
            }
            return file.GetAttribute("ИдФайл");
        }

        /// <summary>
        /// The date of the invoice (СвСчФакт/@ДатаДок, dd.MM.yyyy); null when there is none.
        /// </summary>
        public static DateTime? GetUDPDate(XmlDocument document)
        {
            XmlElement invoice = document.SelectSingleNode("/Файл/Документ/СвСчФакт") as XmlElement;
            DateTime date;
            if (invoice != null && ShipmentDocument.TryParseDate(invoice.GetAttribute("ДатаДок"), out date))
            {
                return date;
            }
            return null;
        }

        /// <summary>
        /// The invoice date fills both move_document_date and transfer_date; without it both keep
        /// DateTime's default. Goods rows are read even when СвСчФакт is missing.
        /// </summary>
        public static ShipmentDocument LoadUpdXMLDocument(XmlDocument document)
        {
            ShipmentDocument result = new ShipmentDocument();
            result.SDType = ShipmentDocumentType.upd;
            result.shipment_id = GetUpdFileID(document);
            XmlElement invoice = document.SelectSingleNode("/Файл/Документ/СвСчФакт") as XmlElement;
            if (invoice != null)
            {
                result.move_document_number = invoice.GetAttribute("НомерДок");
                DateTime? date = GetUDPDate(document);
                if (date.HasValue)
                {
                    result.move_document_date = date.Value;
                    result.transfer_date = date.Value;
                }
                // The seller node supplies the sender INN and SenderName. The buyer node supplies
                // the receiver INN and PartnerName.
                XmlNode seller = invoice.SelectSingleNode("СвПрод/ИдСв");
                XmlNode buyer = invoice.SelectSingleNode("СвПокуп/ИдСв");
                result.trade_participant_inn_sender = ReadInn(seller);
                result.SenderName = ReadName(seller);
                result.PartnerName = ReadName(buyer);
                result.trade_participant_inn_receiver = ReadInn(buyer);
            }
            XmlNodeList rows = document.SelectNodes("/Файл/Документ/ТаблСчФакт/СведТов");
            foreach (XmlElement row in rows)
            {
                result.products_list.Add(ReadProduct(row));
            }
            return result;
        }

        /// <summary>
        /// The shipment XML ToShipmentXML writes; its codes are grouped into lines by GTIN.
        /// </summary>
        public static ShipmentDocument LoadTransferXMLDocument(XmlDocument document)
        {
            ShipmentDocument result = new ShipmentDocument();
            result.SDType = ShipmentDocumentType.transfer;
            // An XML document with no root element gives an empty transfer document with no
            // parties and no lines.
            XmlElement root = document.DocumentElement;
            if (root == null)
            {
                return result;
            }
            result.trade_participant_inn_sender = ChildText(root, "trade_participant_inn_sender");
            result.trade_participant_inn_receiver = ChildText(root, "trade_participant_inn_receiver");
            result.move_document_number = ChildText(root, "move_document_number");
            DateTime date;
            if (ShipmentDocument.TryParseDate(ChildText(root, "transfer_date"), out date))
            {
                result.transfer_date = date;
            }
            if (ShipmentDocument.TryParseDate(ChildText(root, "move_document_date"), out date))
            {
                result.move_document_date = date;
            }
            // Only the exact trimmed text "true" sets the flag. "True" or "1" leave it false.
            result.to_not_participant = ChildText(root, "to_not_participant") == "true";
            foreach (XmlElement product in root.SelectNodes("products_list/product"))
            {
                string code = ChildText(product, "ki");
                // A product element without a ki code is skipped, so it never creates an empty
                // goods line.
                if (string.IsNullOrEmpty(code))
                {
                    continue;
                }
                // AddCode files the code under the line for its GTIN, so all codes with the same
                // GTIN share one line with CodeType 0. Each product element then overwrites that
                // line's cost and vat_value, so the last parsable value wins.
                ShipmentProduct line = result.AddCode(code, 0);
                int value;
                // A missing or non-integer value leaves whatever the line already held.
                if (int.TryParse(ChildText(product, "cost"), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    line.cost = value;
                }
                if (int.TryParse(ChildText(product, "vat_value"), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                {
                    line.vat_value = value;
                }
            }
            return result;
        }

        private static ShipmentProduct ReadProduct(XmlElement row)
        {
            ShipmentProduct product = new ShipmentProduct();
            product.ProductName = row.GetAttribute("НаимТов");
            // Missing attributes, and text that is not an invariant-culture number, read as 0
            // through ReadDecimal.
            product.DeclaredQuantaty = ReadDecimal(row.GetAttribute("КолТов"));
            product.PriceNotNDS = ReadDecimal(row.GetAttribute("ЦенаТов"));
            product.SumNotNDS = ReadDecimal(row.GetAttribute("СтТовБезНДС"));
            product.SumWithNDS = ReadDecimal(row.GetAttribute("СтТовУчНал"));
            // The tax sum is the inner СумНал under the outer СумНал. Without it, NDS is 0.
            XmlNode tax = row.SelectSingleNode("СумНал/СумНал");
            product.NDS = tax == null ? 0m : ReadDecimal(tax.InnerText);
            XmlElement declaration = row.SelectSingleNode("СвДТ") as XmlElement;
            if (declaration != null)
            {
                product.GTD = declaration.GetAttribute("НомерДТ");
                int country;
                // A non-numeric origin code leaves CountryCode unchanged.
                if (int.TryParse(declaration.GetAttribute("КодПроисх"), NumberStyles.Integer, CultureInfo.InvariantCulture, out country))
                {
                    product.CountryCode = country;
                }
            }
            XmlElement extra = row.SelectSingleNode("ДопСведТов") as XmlElement;
            if (extra != null)
            {
                // Each КИЗ under НомСредИдентТов becomes one trimmed code, and duplicates are
                // kept.
                foreach (XmlNode code in extra.SelectNodes("НомСредИдентТов/КИЗ"))
                {
                    product.KIList.Add(code.InnerText.Trim());
                }
            }
            // Computes unit price and VAT in hundredths, rounded. Example: SumWithNDS 1200 over
            // quantity 3 gives 400 * 100 = 40000; NDS 200 over 3 gives 6666.67, which rounds to
            // 6667. A zero quantity skips the division and leaves both at the line's defaults.
            if (product.DeclaredQuantaty != 0)
            {
                product.cost = (int)Math.Round(product.SumWithNDS / product.DeclaredQuantaty * 100m);
                product.vat_value = (int)Math.Round(product.NDS / product.DeclaredQuantaty * 100m);
            }
            return product;
        }

        private static string ReadInn(XmlNode party)
        {
            if (party == null)
            {
                return string.Empty;
            }
            // Tries the organisation's ИННЮЛ first, then the individual's ИННФЛ. The result is
            // empty when neither attribute exists.
            XmlNode inn = party.SelectSingleNode("СвЮЛУч/@ИННЮЛ") ?? party.SelectSingleNode("СвИП/@ИННФЛ");
            return inn == null ? string.Empty : inn.Value;
        }

        private static string ReadName(XmlNode party)
        {
            if (party == null)
            {
                return string.Empty;
            }
            XmlNode name = party.SelectSingleNode("СвЮЛУч/@НаимОрг");
            if (name != null)
            {
                return name.Value;
            }
            XmlElement person = party.SelectSingleNode("СвИП/ФИО") as XmlElement;
            if (person == null)
            {
                return string.Empty;
            }
            // An individual's name joins the three ФИО attributes with spaces. The outer Trim
            // drops the spaces left by a missing first or last part.
            return (person.GetAttribute("Фамилия") + " " + person.GetAttribute("Имя") + " " + person.GetAttribute("Отчество")).Trim();
        }

        private static decimal ReadDecimal(string text)
        {
            decimal value;
            // Parsing uses the invariant culture, so the decimal separator must be ".". Empty or
            // unparsable text gives 0.
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0m;
        }

        private static string ChildText(XmlElement parent, string name)
        {
            // The name is a relative XPath, so only the first matching child counts. Its text is
            // trimmed, and a missing node gives an empty string.
            XmlNode node = parent.SelectSingleNode(name);
            return node == null ? string.Empty : node.InnerText.Trim();
        }
    }
}
