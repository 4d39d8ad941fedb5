using System.Xml;

namespace GingerCore
{
    public static class XMLUtils
    {
        /// <summary>
        /// The value of the node's attribute; false when the node or the attribute is missing.
        /// </summary>
        public static bool FindAttributeValue(XmlNode node, string attributeName, out string value)
        {
            value = null;
            XmlAttribute attribute = node?.Attributes?[attributeName];
            if (attribute == null)
            {
                return false;
            }
            value = attribute.Value;
            return true;
        }

        /// <summary>
        /// The first element of the document with the name or XPath, searched at any depth.
        /// </summary>
        public static bool FindDocumentSingleNode(XmlDocument document, string nodeName, out XmlNode node)
        {
            node = null;
            if (document == null || string.IsNullOrEmpty(nodeName))
            {
                return false;
            }
            string xpath = nodeName.IndexOfAny(new[] { '/', '[', '@' }) >= 0 ? nodeName : "//" + nodeName;
            node = document.SelectSingleNode(xpath);
            return node != null;
        }
    }
}
