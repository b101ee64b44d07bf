/*
 * XML Source element with device, check and session Guids and an event type as attributes, plus a
 * DataList child element.
 */
using System;
using System.Xml.Serialization;

namespace Renrotec.OrderManagement.Services.OrderEntryEvents.Entities.PublishedMessage
{
    [XmlRoot(ElementName = "Source")]
    public class Source
    {
        [XmlElement(ElementName = "DataList")]
        public DataList DataList { get; set; }
        /// <summary>
        /// XmlSerializer must parse these attributes as Guids, so text that is not a valid Guid
        /// fails deserialization.
        /// </summary>
        [XmlAttribute(AttributeName = "DeviceId")]
        public Guid DeviceId { get; set; }
        [XmlAttribute(AttributeName = "CheckId")]
        public Guid CheckId { get; set; }
        [XmlAttribute(AttributeName = "SessionId")]
        public Guid SessionId { get; set; }
        [XmlAttribute(AttributeName = "EventType")]
        public string EventType { get; set; }
    }
}
