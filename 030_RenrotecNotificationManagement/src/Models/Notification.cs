/*
 * Describes one notification, identified by its own, account, site and alert identifiers, with a
 * message, a kind and extra JSON data.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.NotificationManagement.Models
{
    [Serializable]
    [DataContract]
    public class Notification
    {

        [DataMember]
        public Guid NotificationId { get; set; }
        /// <summary>
        /// Lacks [DataMember], so data contract serialization leaves SiteId out.
        /// </summary>
        public Guid SiteId { get; set; }

        [DataMember]
        public Guid AccountId { get; set; }

        [DataMember]
        public string SiteName { get; set; }

        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Inside this namespace, Type resolves to the Models.Type enum, not System.Type.
        /// </summary>
        [DataMember]
        public Type Type { get; set; }

        [DataMember]
        public string JsonData { get; set; }

        [DataMember]
        public Guid AlertId { get; set; }
    }
}
