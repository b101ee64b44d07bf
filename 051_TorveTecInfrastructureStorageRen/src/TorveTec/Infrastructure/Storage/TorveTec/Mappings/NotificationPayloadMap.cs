/*
 * Fluent configuration for NotificationPayload, which carries no mapping attributes of its own. It
 * sets the key, places the entity in MELVAVEL.NotificationPayloads with column names that match
 * the properties, and ties each payload to one Notification.
 */
namespace TorveTec.Infrastructure.Storage.TorveTec.Mappings
{
    #region using

    using System.Data.Entity.ModelConfiguration;
    using Entities;
    #endregion

    public class NotificationPayloadMap : EntityTypeConfiguration<NotificationPayload>
    {
        /// <summary>
        /// HasRequired makes NotificationId a non-null foreign key, so every payload needs an
        /// existing Notification. Under EF6's default conventions, a required relationship also
        /// cascades a Notification's deletion to its payloads.
        /// </summary>
        public NotificationPayloadMap()
        {
            // Primary Key
            HasKey(t => t.NotificationPayloadId);

            // Table & Column Mappings
            ToTable("NotificationPayloads", "MELVAVEL");
            Property(t => t.NotificationPayloadId).HasColumnName("NotificationPayloadId");
            Property(t => t.NotificationId).HasColumnName("NotificationId");
            Property(t => t.PayloadId).HasColumnName("PayloadId");
            Property(t => t.ContentType).HasColumnName("ContentType");
            Property(t => t.DataType).HasColumnName("DataType");
            Property(t => t.IsIncremental).HasColumnName("IsIncremental");
            Property(t => t.Status).HasColumnName("Status");
            Property(t => t.DownloadedOn).HasColumnName("DownloadedOn");
            Property(t => t.AppliedOn).HasColumnName("AppliedOn");
            Property(t => t.Notes).HasColumnName("Notes");

            // Relationships
            HasRequired(t => t.Notification)
                .WithMany(t => t.NotificationPayloads)
                .HasForeignKey(d => d.NotificationId);
        }
    }
}
