/*
 * Defines a serializable message carrying a user session, creation time and originator id, and
 * gives each new instance its own random key and creation stamp.
 */
namespace Renrotec.OnlineOrderManagement.Messages
{
    using Renrotec.Common.Session;
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable, DataContract]
    public class OnlineOrderMessage
    {
        public OnlineOrderMessage()
        {
            this.MessageKey = Guid.NewGuid();
            // DateTime.Now gives local machine time, not UTC.
            this.CreateDate = DateTime.Now;
        }

        [DataMember]
        public Guid MessageKey { get; set; }

        [DataMember]
        public UserSession UserSession { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        [DataMember]
        public Guid Originator { get; set; }
    }
}
