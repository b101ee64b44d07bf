/*
 * XML-mapped DataList element whose Description text the notifier searches to classify cache
 * change messages.
 */
using System.Xml.Serialization;

namespace Renrotec.OrderManagement.Services.OrderEntryEvents.Entities.PublishedMessage
{
    [XmlRoot(ElementName = "DataList")]
    public class DataList
    {
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }
    }

}
