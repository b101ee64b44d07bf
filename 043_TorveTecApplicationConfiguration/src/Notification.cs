/*
 * Defines the WCF data contracts for a notification: a header with ids, priority, apply type,
 * version, dates and comments, and a list of PayloadInfo entries, each naming one payload with its
 * data type, content type and an incremental flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TorveTec.Application.ConfigurationChangeManager.Data
{
    [Serializable]
    [DataContract(Namespace = "http://www.vendor.example/2011/12/TorveTec")]
    public class Notification
    {
        public Notification()
        {
            // Starts the list empty so new notifications can take payloads without a null check;
            // DataContractSerializer builds received objects without calling this constructor, so
            // their list comes only from the message.
            PayloadInfos = new List<PayloadInfo>();
        }
        [DataMember]
        public Guid NotificationId { get; set; }
        [DataMember]
        public int PriorityLevel { get; set; }
        [DataMember]
        public int ApplyType { get; set; }
        [DataMember]
        public Guid OriginatorId { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public DateTime ReceivedOn { get; set; }
        [DataMember]
        public DateTime? ProcessedOn { get; set; }
        [DataMember]
        public string Comments { get; set; }
        [DataMember]
        public List<PayloadInfo> PayloadInfos { get; set; }
    }

    /// <summary>
    /// No Namespace is given here, so this contract's XML namespace is derived from the CLR
    /// namespace and differs from the one Notification uses.
    /// </summary>
    [DataContract]
    public class PayloadInfo
    {
        [DataMember]
        public Guid PayloadId { get; set; }
        [DataMember]
        public int DataType { get; set; }
        [DataMember]
        public bool IsIncremental { get; set; }
        [DataMember]
        public int ContentType { get; set; }
    }
}
