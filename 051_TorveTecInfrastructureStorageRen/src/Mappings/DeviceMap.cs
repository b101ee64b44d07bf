/*
 * Maps Device to the Devices table, keyed on DeviceId. Name and Description must be non-null. The
 * disabled flag, the two configuration ids and the listener type id only get explicit column
 * names.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class DeviceMap : EntityTypeConfiguration<Device>
    {
        public DeviceMap()
        {
            // Primary Key
            HasKey(t => t.DeviceId);

            // Properties
            this.Property(t => t.Name)
                .IsRequired();

            this.Property(t => t.Description)
                .IsRequired();

            // Table & Column Mappings
            ToTable("Devices");
            Property(t => t.DeviceId).HasColumnName("DeviceId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.Disabled).HasColumnName("Disabled");
            Property(t => t.DeviceConfigurationId).HasColumnName("DeviceConfigurationId");
            Property(t => t.ApplicationConfigurationId).HasColumnName("ApplicationConfigurationId");
            // The column name keeps the property's exact casing, ListenerTypeID, so the table
            // column must use the same spelling.
            Property(t => t.ListenerTypeID).HasColumnName("ListenerTypeID");
        }
    }
}
