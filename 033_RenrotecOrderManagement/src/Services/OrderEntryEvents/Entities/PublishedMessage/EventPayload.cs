/*
 * XML shape of a published message with root element RenrotecMessage: Topic and Event text, a
 * Priority attribute, and the nested Payload from which the notifier reads Source details.
 */
using System;
using System.Xml.Serialization;

namespace Renrotec.OrderManagement.Services.OrderEntryEvents.Entities.PublishedMessage
{
    [XmlRoot(ElementName = "RenrotecMessage")]
    [Serializable]
    public class EventPayload
    {
        [XmlElement(ElementName = "Topic")]
        public string Topic { get; set; }
        [XmlElement(ElementName = "Event")]
        public string Event { get; set; }
        [XmlElement(ElementName = "Payload")]
        public Payload Payload { get; set; }
        [XmlAttribute(AttributeName = "Priority")]
        public string Priority { get; set; }
    }
}
