/*
 * Fluent configuration for Notification: the key, the table MELVAVEL.Notifications and one column
 * name for each property. Every column name matches its property name, so this agrees with the
 * attributes on the entity.
 */
namespace TorveTec.Infrastructure.Storage.TorveTec.Mappings
{
    #region using

    using System.Data.Entity.ModelConfiguration;
    using Entities;
    #endregion

    /// <summary>
    /// `using Entities` sits inside this namespace, so it resolves to
    /// TorveTec.Infrastructure.Storage.TorveTec.Entities, where Notification is declared.
    /// </summary>
    public class NotificationMap : EntityTypeConfiguration<Notification>
    {
        public NotificationMap()
        {
            // Primary Key
            HasKey(t => t.NotificationId);

            // Table & Column Mappings
            ToTable("Notifications", "MELVAVEL");
            Property(t => t.NotificationId).HasColumnName("NotificationId");
            Property(t => t.PriorityLevel).HasColumnName("PriorityLevel");
            Property(t => t.OriginatorId).HasColumnName("OriginatorId");
            Property(t => t.Version).HasColumnName("Version");
            Property(t => t.ApplyType).HasColumnName("ApplyType");
            Property(t => t.CreateDate).HasColumnName("CreateDate");
            Property(t => t.ReceivedOn).HasColumnName("ReceivedOn");
            Property(t => t.ProcessedOn).HasColumnName("ProcessedOn");
            // The link to payloads is configured from the payload side, in NotificationPayloadMap.
            Property(t => t.Comments).HasColumnName("Comments");
        }
    }
}
