using Renrotec.Common.Messages;
using Renrotec.OrderManagement.Services.OrderEntryEvents.Entities.PublishedMessage;
using CyvoFen.Framework.Core.Logging;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Extension Methods on the RenrotecMessage class
/// </summary>
namespace Renrotec.OrderManagement.Extensions
{
    /// <summary>
    /// Extension Method Class for the <see cref="Renrotec.Common.Messages.RenrotecMessage"/> class
    /// </summary>
    public static class RenrotecMessageExtensions
    {
        /// <summary>
        /// Extension Method to deserialize the payload in a RenrotecMessage into an object
        /// </summary>
        /// <param name="renrotecMessage">A Renrotec Message</param>
        /// <returns></returns>
        public static EventPayload GetPayload(this RenrotecMessage renrotecMessage)
        {
            // Turns the message's XML payload into an EventPayload.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(EventPayload));

            using (StringReader rdr = new StringReader(renrotecMessage.Payload))
            {
                try
                {
                    // DTDs are ignored and no resolver is set, so external entities in the payload
                    // are never fetched.
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                    using (XmlReader xmlReader = XmlReader.Create(rdr, settings))
                    {
                        // The "as" cast gives null if the root deserializes to some other type.
                        return xmlSerializer.Deserialize(xmlReader) as EventPayload;
                    }
                }
                catch (System.Exception xmlDeserializeException)
                {
                    renrotecMessage.Log().Error("Error reading RenrotecMessage Payload", xmlDeserializeException);
                }
            }

            // Callers must expect null both from a failed parse and from a payload of another
            // type.
            return null;
        }
    }
}
