using System;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.ServiceAgent.MELVAVEL.Data
{
    /// <summary>
    /// Status of one notification's packages as reported back to MELVAVEL.
    /// </summary>
    [DataContract(Namespace = "http://schemas.sellevia.com/2014/01/CyvoFen.MELVAVEL")]
    public class NotificationStatus
    {
        [DataMember]
        public Guid NotificationId { get; set; }

        [DataMember]
        public Guid OriginatorId { get; set; }

        [DataMember]
        public Guid[] PackageIds { get; set; }

        /// <summary>
        /// A <see cref="Data.PublishStatusType"/> value.
        /// </summary>
        [DataMember]
        public int PublishStatusType { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }

    public enum PublishStatusType
    {
        Unknown = 0,
        Prepared = 1,
        Acknowledged = 2,
        Installing = 3,
        Installed = 4,
        Failed = 5
    }

    /// <summary>
    /// A device registered at MELVAVEL; an empty DeviceId means the registration was refused.
    /// </summary>
    [DataContract(Namespace = "http://schemas.sellevia.com/2014/01/CyvoFen.MELVAVEL")]
    public class RegisteredDevice
    {
        [DataMember]
        public Guid DeviceId { get; set; }

        [DataMember]
        public string DeviceCode { get; set; }
    }
}
