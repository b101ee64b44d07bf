/*
 * XML Payload element that only wraps the Source carrying a message's identifiers and data list.
 */
using System.Xml.Serialization;

namespace Renrotec.OrderManagement.Services.OrderEntryEvents.Entities.PublishedMessage
{
    [XmlRoot(ElementName = "Payload")]
    public class Payload
    {
        [XmlElement(ElementName = "Source")]
        public Source Source { get; set; }

    }


}
