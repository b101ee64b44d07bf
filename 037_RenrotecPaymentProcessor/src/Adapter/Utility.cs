/*
 * Static helpers that read the executing assembly's file version, XML-serialize an object to a
 * string, and turn a hex string into bytes and then Base64.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Renrotec.PaymentProcessor.Adapter
{
    internal class Utility
    {
        public static string GetAssemblyVersion()
        {
            // Reads the file version stamped on the assembly file on disk, which can differ from
            // the assembly version.
            var versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return versionInfo.FileVersion;
        }

        public static string Serialize(object dataToSerialize)
        {
            var serializedXml = "";
            // A null argument yields the empty string instead of an exception.
            if (dataToSerialize != null)
            {
                using (var stringwriter = new StringWriter())
                {
                    // Built from the runtime type, so a derived object is serialized with its own
                    // members.
                    var serializer = new XmlSerializer(dataToSerialize.GetType());
                    serializer.Serialize(stringwriter, dataToSerialize);
                    serializedXml = stringwriter.ToString();
                }
            }
            return serializedXml;
        }

        public static string ConvertToBase64(string dataToConvert)
        {
            // Null and empty input both return "". Example: "0A-FF" becomes bytes 0x0A, 0xFF and
            // then "Cv8=".
            if ((dataToConvert ?? "") != "")
            {
                byte[] tmpByte;
                tmpByte = ConvertFromStringToHex(dataToConvert);

                return Convert.ToBase64String(tmpByte);
            }
            return "";
        }

        /// <summary>
        /// Parses hex text into bytes after removing dashes; an odd number of hex digits drops the
        /// last one because the length is halved with integer division.
        /// </summary>
        public static byte[] ConvertFromStringToHex(string inputHex)
        {

            // Remove dash characters

            inputHex = inputHex.Replace("-", "");

            byte[] resultantArray = new byte[inputHex.Length / 2];

            for (int i = 0; i < resultantArray.Length; i++)
            {
                // Each pair of characters is parsed as base 16; a non-hex character makes
                // Convert.ToByte throw a FormatException.
                resultantArray[i] = Convert.ToByte(inputHex.Substring(i * 2, 2), 16);
            }

            return resultantArray;
        }

    }
}
