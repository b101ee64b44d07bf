/*
 * Entity for a row in MELVAVEL.Notifications, with priority, originator, version and received and
 * processed times. It owns a collection of NotificationPayload rows. NotificationMap configures
 * the same table by fluent calls.
 */
namespace TorveTec.Infrastructure.Storage.TorveTec.Entities
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    #endregion

    [Table("Notifications", Schema = "MELVAVEL")]
    public class Notification:Entity
    {
        public Notification()
        {
            // An empty set lets callers add payloads to a new notification without a null check.
            NotificationPayloads = new HashSet<NotificationPayload>();
        }

        [Key]
        public Guid NotificationId { get; set; }

        [Required]
        public DateTime CreateDate { get; set; }
        [Required]
        public int PriorityLevel { get; set; }

        [Required]
        public Guid OriginatorId { get; set; }

        public int ApplyType { get; set; }

        public string Version { get; set; }

        public string Comments { get; set; }

        #region Audit Trail

        [Required]
        public DateTime ReceivedOn { get; set; }

        public DateTime? ProcessedOn { get; set; }

        #endregion

        public virtual ICollection<NotificationPayload> NotificationPayloads { get; set; }
        /// <summary>
        /// Names the ApplyType integers, but ApplyType stays an int, so stored values other than 0
        /// and 1 are not rejected.
        /// </summary>
        public enum ApplyPackageTypes
        {
            None = 0,
            ApplyNow = 1
        }
    }
}
