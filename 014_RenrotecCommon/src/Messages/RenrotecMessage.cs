/*
 * Defines the data-contract message passed between components, carrying routing ids, topic, event,
 * priority and a string payload, and builds XML string forms of messages. ToXmlString wraps an
 * already built payload element under a root with header children. The static
 * PrepareRenrotecMessage overloads, PrepareRenrotecMessageList and PrepareRenrotecMessageTree each
 * build a fresh XmlDocument from MessageInfo items. They differ in where item attributes land and
 * how deep containers nest, and the tree form recurses through CreateXmlNode. The obsolete
 * properties forward to current ones, so both names read and write the same state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using log4net;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Events;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Newtonsoft.Json.Linq;
using System.IO;


namespace Renrotec.Common.Messages
{
    [Serializable]
    [DataContract]
    public class RenrotecMessage
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string RenrotecMsgRootElementName = "RenrotecMessage";
        private const string RenrotecMsgPriorityAttributeName = "Priority";
        private const string RenrotecEventElementName = "Event";
        private const string RenrotecTopicElementName = "Topic";
        private const string RenrotecSourceElementName = "DeviceSource";
        private const string RenrotecPayloadElementName = "Payload";
        private const string RenrotecEventActionAttributeName = "Action";

        /// <summary>
        /// Gives every message a new id and a UTC timestamp, and uses empty strings rather than
        /// nulls for Action, Payload and ExtendedPayload. UserSessionData, MessageAdditionalData
        /// and the id Guids other than the message id keep their type defaults.
        /// </summary>
        public RenrotecMessage()
        {
            RenrotecMessageId = Guid.NewGuid();
            Priority = MessagePriorityType.Normal;
            Topic = RenrotecTopic.None;
            Event = RenrotecEvent.Empty;
            Action = string.Empty;
            Payload = string.Empty;
            PayloadFormat = MessagePayloadFormat.Undefined;
            TransactionDate = DateTime.UtcNow;
            ExtendedPayload = string.Empty;

            // Initial default value
            BroadcastLocalMessages = true;
        }

        /// <summary>
        /// Chains to the default constructor first, so the id, timestamp and empty strings are set
        /// before topic, event, source and priority overwrite their defaults.
        /// </summary>
        public RenrotecMessage(RenrotecTopic topic, RenrotecEvent evt, MessagePriorityType p, Guid sourceId)
            : this()
        {
            Topic = topic;
            Event = evt;
            SourceId = sourceId;
            Priority = p;
        }

        /// <summary>
        /// Only the argument order differs; it forwards unchanged to the constructor above.
        /// </summary>
        public RenrotecMessage(RenrotecTopic topic, RenrotecEvent evt, Guid sourceId, MessagePriorityType p) : this(topic, evt, p, sourceId) { }

        public RenrotecMessage(MessagePriorityType p, string payloadData) : this()
        {
            Priority = p;
            Payload = payloadData;
        }

        /// <summary>
        /// Binary payloads are stored as Base64 text, but PayloadFormat is left Undefined, so
        /// readers cannot tell this from a plain string payload by that field.
        /// </summary>
        public RenrotecMessage(MessagePriorityType p, byte[] payloadData) : this()
        {
            Priority = p;
            Payload = Convert.ToBase64String(payloadData);
        }

        [DataMember]
        public Guid RenrotecMessageId { get; set; }

        [DataMember]
        public Guid ConceptId { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public Guid ServerId { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid SourceId { get; set; }

        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public DateTime TransactionDate { get; set; }

        [DataMember]
        public MessagePriorityType Priority { get; set; }

        [DataMember]
        public RenrotecTopic Topic { get; set; }

        [DataMember]
        public RenrotecEvent Event { get; set; }

        [DataMember]
        public string Action { get; set; }

        [DataMember]
        public UserSession UserSessionData { get; set; }

        [DataMember]
        public string Payload { get; set; }

        [DataMember]
        public MessagePayloadFormat PayloadFormat { get; set; }

        [DataMember]
        public string ExtendedPayload { get; set; }

        /// <summary>
        /// Each obsolete alias is also a DataMember, so serialized output carries the value under
        /// both the old and the new name.
        /// </summary>
        [Obsolete("Use the [Action] property.")]
        [DataMember]
        public string EventAction { get { return Action; } set { Action = value; } }

        [Obsolete("Use the [Event] property.")]
        [DataMember]
        public RenrotecEvent EventType { get { return Event; } set { Event = value; } }

        [Obsolete("Use the [SourceId] property.")]
        [DataMember]
        public Guid Source { get { return SourceId; } set { SourceId = value; } }

        [Obsolete("Use the [LocationId] property.")]
        [DataMember]
        public Guid Location { get { return LocationId; } set { LocationId = value; } }

        [Obsolete("Use the [SessionId] property.")]
        [DataMember]
        public Guid ActiveSessionId { get { return SessionId; } set { SessionId = value; } }

        [DataMember]
        public bool BroadcastLocalMessages { get; set; }

        [DataMember]
        public MessageScopeType MessageScope { get; set; }

        [DataMember]
        public MessageAdditionalData MessageAdditionalData { get; set; }

        /// <summary>
        /// Produces a root element with a Priority attribute and Topic, Event and DeviceSource
        /// children, followed by the caller's payload element as the last child. The enum and Guid
        /// values are written with ToString.
        /// </summary>
        public string ToXmlString(XElement payload)
        {
            XElement p = new XElement(RenrotecMsgRootElementName,
                new XAttribute(RenrotecMsgPriorityAttributeName, Priority.ToString()),
                new XElement(RenrotecTopicElementName, Topic.ToString()),
                new XElement(RenrotecEventElementName, Event.ToString()),
                new XElement(RenrotecSourceElementName, SourceId.ToString()),
                payload);
            XDocument doc = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
            new[] { p });
            // An XmlWriter over a StringBuilder writes its declaration as utf-16 whatever Encoding
            // is set here, which is why the result is rewritten below.
            var settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;

            var resultString = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(resultString, settings))
            {
                doc.Save(writer);
            }

            // This rewrites the declaration to claim utf-8. It replaces every occurrence of the
            // text "utf-16" in the output, not only the one in the declaration.
            return resultString.Replace("utf-16", "utf-8").ToString();
        }

        public static string PrepareRenrotecMessage(RenrotecTopic topicType, RenrotecEvent eventType, MessagePriorityType priorityType,
            IList<MessageInfo> messages)
        {
            // The Action attribute of the result is set to the name of
            // MessagePayloadFormat.Undefined.
            return PrepareRenrotecMessage(topicType, eventType, MessagePayloadFormat.Undefined.ToString(), priorityType, messages);
        }

        public static string PrepareRenrotecMessage(RenrotecTopic topicType, RenrotecEvent eventType, string eventAction, MessagePriorityType priorityType,
            IList<MessageInfo> messages)
        {
            // A null list raises ArgumentException, while an empty list yields an empty Payload
            // element.
            if (messages == null)
            {
                throw new ArgumentException(CommonResource.PassingNullsExceptionMessage);
            }

            // One attribute variable is reused for the priority, the action and every item
            // attribute; each is appended before being reassigned.
            XmlAttribute attr;

            XmlDocument doc = new XmlDocument();
            XmlNode dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(dec);
            XmlNode rootElem = doc.CreateElement(RenrotecMsgRootElementName);
            doc.AppendChild(rootElem);
            attr = doc.CreateAttribute(RenrotecMsgPriorityAttributeName);
            attr.Value = priorityType.ToString();
            rootElem.Attributes.Append(attr);
            attr = doc.CreateAttribute(RenrotecEventActionAttributeName);
            attr.Value = eventAction;
            rootElem.Attributes.Append(attr);

            XmlNode topic = doc.CreateElement(RenrotecTopicElementName);
            topic.InnerText = topicType.ToString();
            rootElem.AppendChild(topic);

            XmlNode evtElem = doc.CreateElement(RenrotecEventElementName);
            evtElem.InnerText = eventType.ToString();
            rootElem.AppendChild(evtElem);

            XmlNode payload = doc.CreateElement(RenrotecPayloadElementName);
            rootElem.AppendChild(payload);

            foreach (MessageInfo messageInfo in messages)
            {
                // Each item name becomes an element name, so it must be a valid XML name or
                // CreateElement throws.
                XmlNode n = doc.CreateElement(messageInfo.Name);
                n.InnerText = messageInfo.Value;
                payload.AppendChild(n);

                // Here item attributes land on the shared Payload element, not on the item. When
                // two items use the same attribute name, Append replaces the earlier attribute, so
                // the later value wins.
                foreach (MessageInfoAttrib messageInfoAttrib in messageInfo.MessageAttrbutes)
                {
                    attr = doc.CreateAttribute(messageInfoAttrib.Name);
                    attr.Value = messageInfoAttrib.Value;
                    payload.Attributes.Append(attr);
                }
            }

            // XmlTextWriter defaults to no indentation, so the message comes back as a single
            // line.
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            doc.WriteTo(xw);

            return sw.ToString();
        }

        /// <summary>
        /// Like PrepareRenrotecMessage, but attributes go on each item's own element and items with no
        /// value can carry nested containers. includeDeclaration=false lets the result be embedded
        /// in another document.
        /// </summary>
        public static string PrepareRenrotecMessageList(RenrotecTopic topicType, RenrotecEvent eventType, MessagePriorityType priorityType, IList<MessageInfo> messages, bool includeDeclaration = true)
        {
            // Unlike PrepareRenrotecMessage, this writes no Action attribute on the root.
            if (messages == null)
            {
                throw new ArgumentException(CommonResource.PassingNullsExceptionMessage);
            }

            XmlAttribute attr;

            XmlDocument doc = new XmlDocument();
            if (includeDeclaration)
            {
                XmlNode dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(dec);
            }

            XmlNode rootElem = doc.CreateElement(RenrotecMsgRootElementName);
            doc.AppendChild(rootElem);
            attr = doc.CreateAttribute(RenrotecMsgPriorityAttributeName);
            attr.Value = priorityType.ToString();
            rootElem.Attributes.Append(attr);

            XmlNode topic = doc.CreateElement(RenrotecTopicElementName);
            topic.InnerText = topicType.ToString();
            rootElem.AppendChild(topic);

            XmlNode evtElem = doc.CreateElement(RenrotecEventElementName);
            evtElem.InnerText = eventType.ToString();
            rootElem.AppendChild(evtElem);

            XmlNode payload = doc.CreateElement(RenrotecPayloadElementName);
            rootElem.AppendChild(payload);

            foreach (MessageInfo messageInfo in messages)
            {
                XmlNode n = doc.CreateElement(messageInfo.Name);
                n.InnerText = messageInfo.Value;
                payload.AppendChild(n);

                foreach (MessageInfoAttrib messageInfoAttrib in messageInfo.MessageAttrbutes)
                {
                    attr = doc.CreateAttribute(messageInfoAttrib.Name);
                    attr.Value = messageInfoAttrib.Value;
                    n.Attributes.Append(attr);
                }

                // Containers are written only when the item has no value. For example, an item
                // Order with an empty value and a container Lines holding child Line with value 5
                // yields <Order><Lines><Line>5</Line></Lines></Order>.
                if (messageInfo.Value == null || messageInfo.Value.Length == 0)
                {
                    foreach (MessageContainer container in messageInfo.Containers)
                    {
                        XmlNode containerElem = doc.CreateElement(container.Name);
                        foreach (MessageInfo childMessageInfo in container.Children)
                        {
                            XmlNode childNode = doc.CreateElement(childMessageInfo.Name);
                            // Children are one level deep here and only their values are written.
                            // Use PrepareRenrotecMessageTree for deeper nesting.
                            childNode.InnerText = childMessageInfo.Value ?? string.Empty;
                            containerElem.AppendChild(childNode);
                        }
                        n.AppendChild(containerElem);
                    }
                }
            }

            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            doc.WriteTo(xw);

            return sw.ToString();
        }

        /// <summary>
        /// Takes a single root item with no null check and nests its containers to any depth
        /// through CreateXmlNode. Setting the flag to false omits the declaration so the string can
        /// be embedded elsewhere.
        /// </summary>
        public static string PrepareRenrotecMessageTree(RenrotecTopic topicType, RenrotecEvent eventType, MessagePriorityType priorityType, MessageInfo info, bool includeDeclation  = true)
        {
            XmlAttribute attr;

            XmlDocument doc = new XmlDocument();
            if (includeDeclation)
            {
                XmlNode dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(dec);
            }

            XmlNode rootElem = doc.CreateElement(RenrotecMsgRootElementName);
            doc.AppendChild(rootElem);
            attr = doc.CreateAttribute(RenrotecMsgPriorityAttributeName);
            attr.Value = priorityType.ToString();
            rootElem.Attributes.Append(attr);

            XmlNode topic = doc.CreateElement(RenrotecTopicElementName);
            topic.InnerText = topicType.ToString();
            rootElem.AppendChild(topic);

            XmlNode evtElem = doc.CreateElement(RenrotecEventElementName);
            evtElem.InnerText = eventType.ToString();
            rootElem.AppendChild(evtElem);

            XmlNode payload = doc.CreateElement(RenrotecPayloadElementName);
            payload.AppendChild(CreateXmlNode(doc, info));
            rootElem.AppendChild(payload);

            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            doc.WriteTo(xw);

            return sw.ToString();
        }

        /// <summary>
        /// Builds one item element recursively. Each container becomes a child element, and each
        /// child item of that container is built by a recursive call.
        /// </summary>
        private static XmlNode CreateXmlNode(XmlDocument doc, MessageInfo info)
        {
            XmlNode container = doc.CreateElement(info.Name);
            // Counts containers even when they have no children, so an empty container still stops
            // the single-attribute shortcut below.
            int containerCount = 0;
            foreach (MessageContainer messageContainer in info.Containers)
            {
                XmlNode containerNode = doc.CreateElement(messageContainer.Name);
                container.AppendChild(containerNode);
                containerCount++;
                foreach (MessageInfo childInfo in messageContainer.Children)
                {
                    XmlNode childNode = CreateXmlNode(doc, childInfo);
                    containerNode.AppendChild(childNode);
                }
            }
            // With no containers and exactly one attribute, the attribute's value becomes the
            // element's text and its name is dropped. For example, Price with one attribute Amount
            // of 4.50 gives <Price>4.50</Price>, while two attributes stay as real attributes.
            if (containerCount == 0 && info.MessageAttrbutes.Count == 1)
            {
                MessageInfoAttrib attr = info.MessageAttrbutes[0];
                XmlText valueNode = doc.CreateTextNode(attr.Value);
                container.AppendChild(valueNode);
            }
            else
            {
                foreach (MessageInfoAttrib attr in info.MessageAttrbutes)
                {
                    XmlAttribute child = doc.CreateAttribute(attr.Name);
                    child.Value = attr.Value;
                    container.Attributes.Append(child);
                }
            }
            // Value is written only when nothing else filled the element. A single attribute with
            // an empty value leaves no text, so Value still applies. Any container, even an empty
            // one, adds inner XML and suppresses Value.
            if (string.IsNullOrEmpty(container.InnerText) && string.IsNullOrEmpty(container.InnerXml) && !string.IsNullOrEmpty(info.Value))
            {
                container.InnerText = info.Value;
            }
            return container;
        }
    }
}
