/*
 * Maps DeviceEventType to the DeviceEventTypes table, keyed on DeviceEventTypeId, holding
 * EventTypeEventTypeId and DeviceDeviceId columns. No required rules or relationships are
 * configured here.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class DeviceEventTypeMap : EntityTypeConfiguration<DeviceEventType>
    {
        public DeviceEventTypeMap()
        {
            // Primary Key
            HasKey(t => t.DeviceEventTypeId);

            // Table & Column Mappings
            this.ToTable("DeviceEventTypes");
            this.Property(t => t.DeviceEventTypeId).HasColumnName("DeviceEventTypeId");
            this.Property(t => t.EventTypeEventTypeId).HasColumnName("EventTypeEventTypeId");
            this.Property(t => t.DeviceDeviceId).HasColumnName("DeviceDeviceId");
        }
    }
}
