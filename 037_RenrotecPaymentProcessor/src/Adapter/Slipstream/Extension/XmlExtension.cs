/*
 * XML serialization helpers built on XmlSerializer, as extension methods on any value and on
 * string. Serialize returns text that includes the XML declaration. SerializeXML returns an
 * XmlDocument with no declaration and no root attributes. Deserialize parses a string back into T.
 * Each of the three rethrows any failure as a plain Exception, with the original kept as the inner
 * exception.
 */
#region using

using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

#endregion

namespace Renrotec.PaymentProcessor.Adapter.Slipstream.Extension
{
    public static class XmlExtension
    {
        public static string Serialize<T>(this T value)
        {
            // A null value gives an empty string and no exception.
            if (value == null)
            {
                return string.Empty;
            }

            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof (T));

                // StringWriter reports UTF-16, so the declaration written at the top says
                // encoding="utf-16".
                StringWriter stringWriter = new StringWriter();

                using (XmlWriter writer = XmlWriter.Create(stringWriter))
                {
                    xmlSerializer.Serialize(writer, value);

                    string output = stringWriter.ToString();

                    return output;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error in serialization", ex);
            }
        }

        /// <summary>
        /// Serializes this XML.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="System.Exception">Error in serialization</exception>
        public static XmlDocument SerializeXML<T>(this T value)
        {
            // A null value gives an empty XmlDocument that has no DocumentElement.
            if (value == null)
            {
                return new XmlDocument();
            }

            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

                StringWriter stringWriter = new StringWriter();

                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings()
                {
                    OmitXmlDeclaration = true
                };

                using (XmlWriter writer = XmlWriter.Create(stringWriter, xmlWriterSettings))
                {
                    xmlSerializer.Serialize(writer, value);

                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(stringWriter.ToString());
                    // Removes every attribute on the root element. This includes the xmlns:xsi and
                    // xmlns:xsd declarations that XmlSerializer adds, and also any root property
                    // mapped with XmlAttribute, such as openbatchlisting on RequestMessage.
                    xmlDocument.DocumentElement.RemoveAllAttributes();

                    return xmlDocument;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error in serialization", ex);
            }
        }



        /// <summary>
        /// Deserializes the specified XML.
        /// </summary>
        /// <param name="value">The XML.</param>
        /// <exception cref="System.Exception">Error in deserialization</exception>
        public static T Deserialize<T>(this string value)
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof (T));

                // The text is encoded to UTF-8 bytes and read back as UTF-8, so the serializer
                // sees the same characters. A null string fails in GetBytes and comes out as
                // "Error in deserialization".
                using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(value)))
                {
                    StreamReader streamReader = new StreamReader(memoryStream, Encoding.UTF8);

                    return (T) xmlSerializer.Deserialize(streamReader);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error in deserialization", ex);
            }
        }
    }
}
