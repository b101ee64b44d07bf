/*
 * Converts text to and from UTF-8 bytes and Base64, and turns objects into XML text with
 * XmlSerializer. SerializeObject writes through a UTF-8 writer with no byte order mark into a
 * memory stream, then decodes the bytes with UTF8ByteArrayToString. SerializeObjectNoHeader writes
 * to a StringWriter with the XML declaration turned off. The nested writer drops the declaration
 * another way, by ignoring WriteStartDocument.
 */
using System;
using System.Linq;
using System.Text;

namespace Renrotec.Common.Utilities
{
    public class XmlUtils
    {
        /// <summary>
        /// Encodes as UTF-8 and then as Base64, e.g. "hi" gives the bytes 68 69 and the string
        /// "aGk="; any failure, including null input, is rethrown as an Exception whose message is
        /// the prefix joined directly to the original message.
        /// </summary>
        internal static string base64Encode(string data)
        {
            try
            {
                byte[] encData_byte = new byte[data.Length];
                encData_byte = System.Text.Encoding.UTF8.GetBytes(data);
                string encodedData = Convert.ToBase64String(encData_byte);
                return encodedData;
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Encode" + ex.Message);
            }
        }

        /// <summary>
        /// Invalid Base64 throws FormatException, which is rethrown wrapped; counting the
        /// characters first sizes the char array exactly, so the resulting string has no padding
        /// characters.
        /// </summary>
        internal static string base64Decode(string data)
        {
            try
            {
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
                System.Text.Decoder utf8Decode = encoder.GetDecoder();

                byte[] todecode_byte = Convert.FromBase64String(data);
                int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
                char[] decoded_char = new char[charCount];
                utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
                string result = new String(decoded_char);
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Decode" + ex.Message);
            }
        }

        /// <summary>
        /// Serialize Object
        /// </summary>
        /// <param name="pObject">Object</param>
        /// <returns>string</returns>
        public static string SerializeObject(object pObject, System.Xml.Serialization.XmlSerializer xs)
        {
            try
            {
                System.Xml.Serialization.XmlSerializerNamespaces namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace keeps XmlSerializer from adding
                // its default xmlns:xsi and xmlns:xsd attributes to the root element.
                namespaces.Add("", "");
                string XmlizedString = null;
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                // No byte order mark is written here; UTF8ByteArrayToString would keep one as a
                // leading U+FEFF character in the returned string.
                System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, new System.Text.UTF8Encoding(false));
                xs.Serialize(xmlTextWriter, pObject, namespaces);
                memoryStream = (System.IO.MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
                return XmlizedString;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Serialize Object with no header
        /// </summary>
        /// <param name="pObject">Object</param>
        /// <returns>string</returns>
        public static string SerializeObjectNoHeader(object pObject)
        {
            try
            {

                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                // This is the important part.
                settings.OmitXmlDeclaration = true;

                // The serializer is built from the runtime type, so a derived object serializes
                // with its own members; a null pObject throws here.
                System.Xml.Serialization.XmlSerializer xzr = new System.Xml.Serialization.XmlSerializer(pObject.GetType());
                System.IO.StringWriter sw = new System.IO.StringWriter();
                // Disposing the writer flushes it into sw, so sw.ToString must run after the using
                // block to see the complete XML.
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sw, settings))
                {
                    if (writer != null)
                        xzr.Serialize(writer, pObject);
                }
                return sw.ToString();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Convert byte array to string
        /// </summary>
        /// <param name="characters">Characters</param>
        /// <returns>string</returns>
        public static string UTF8ByteArrayToString(Byte[] characters)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// Convert string to byte array
        /// </summary>
        /// <param name="pXmlString">XML String</param>
        /// <returns>byte[]</returns>
        public static Byte[] StringToUTF8ByteArray(string pXmlString)
        {
            // GetBytes adds no byte order mark.
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        /// <summary>
        /// Indents its output and turns the parameterless WriteStartDocument into a no-op, so no
        /// XML declaration is written through that call; WriteStartDocument(bool) is not
        /// overridden.
        /// </summary>
        public class XmlTextWriterFormattedNoDeclaration : System.Xml.XmlTextWriter
        {
            public XmlTextWriterFormattedNoDeclaration(System.IO.TextWriter w) : base(w)
            {
                this.Formatting = System.Xml.Formatting.Indented;
            }

            public override void WriteStartDocument()
            {
            }
        }
    }
}
