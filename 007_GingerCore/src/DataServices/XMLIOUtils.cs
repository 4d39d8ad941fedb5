/*
 * Serializes any object to an XML file with XmlSerializer, writing indented XML in the named
 * encoding or in UTF-8. Failure is reported through a false result and an error message instead of
 * an exception.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace DataServices
{
    public static class XMLIOUtils
    {
        /// <summary>
        /// Writes the object as XML to the file in the encoding named (UTF-8 when none).
        /// </summary>
        public static bool Serialize(object source, string fileName, out string errorMessage, string encoding = null)
        {
            errorMessage = string.Empty;
            try
            {
                // A null source throws here, and the catch below turns that into a false result.
                XmlSerializer serializer = new XmlSerializer(source.GetType());
                XmlWriterSettings settings = new XmlWriterSettings
                {
                    Encoding = string.IsNullOrEmpty(encoding) ? Encoding.UTF8 : Encoding.GetEncoding(encoding),
                    Indent = true
                };
                // FileMode.Create overwrites any existing file of that name. The writer is
                // disposed before the stream, which flushes the XML into the file.
                using (FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                using (XmlWriter writer = XmlWriter.Create(file, settings))
                {
                    serializer.Serialize(writer, source);
                }
                return true;
            }
            catch (Exception ex)
            {
                // XmlSerializer reports most failures as an InvalidOperationException that wraps
                // the real cause, so the inner message is appended after a space.
                errorMessage = ex.InnerException == null ? ex.Message : ex.Message + " " + ex.InnerException.Message;
                return false;
            }
        }
    }
}
