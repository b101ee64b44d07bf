/*
 * Entity for one numbered data package in MELVAVEL.DataPackages, holding its payload text, an
 * optional dependency and priority, and audit times for receipt, apply and caching. Each package
 * belongs to a Notification through NotificationId.
 */
namespace TorveTec.Infrastructure.Storage.TorveTec.Entities
{
    #region using

    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    #endregion

    [Table("DataPackages", Schema = "MELVAVEL")]
    public class DataPackage: Entity
    {
        /// <summary>
        /// Nothing in this class assigns the key, unlike NotificationPayload, so it stays
        /// Guid.Empty until a caller sets it.
        /// </summary>
        [Key]
        public Guid DataPackageId { get; set; }

        [Required]
        public Guid PackageId { get; set; }

        [Required]
        public int DataPackageNumber { get; set; }

        [Required]
        public int PackageTypeId { get; set; }

        public string Description { get; set; }

        public Guid? DependsOn { get; set; }

        public int? PriorityLevel { get; set; }

        public string Data { get; set; }

        #region Audit Trail

        [Required]
        public Guid NotificationId { get; set; }

        [Required]
        public DateTime ReceivedOn { get; set; }

        public DateTime? AppliedOn { get; set; }

        public DateTime? CachedOn { get; set; }

        public int Status { get; set; }

        public string Notes { get; set; }

        #endregion

        #region Navigational Properties


        /// <summary>
        /// ForeignKey makes NotificationId the key column behind this navigation, so the two
        /// describe the same link.
        /// </summary>
        [ForeignKey("NotificationId")]
        public virtual Notification Notification { get; set; }
        #endregion

    }
}
