/*
 * Configures how Entity Framework stores DeviceNic entities in the DeviceNics table: the primary
 * key, length limits on the two address strings, and explicit column names. The settings take
 * effect only once an instance is added to the model builder's configurations.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class DeviceNicMap : EntityTypeConfiguration<DeviceNic>
    {
        public DeviceNicMap()
        {
            HasKey(t => t.DeviceNicId);

            Property(t => t.MacAddress)
                .HasMaxLength(30);

            // Neither address is marked required, so both columns stay nullable by convention;
            // only their width is bounded here.
            Property(t => t.IpAddress)
                .HasMaxLength(41);

            ToTable("DeviceNics");
            Property(t => t.DeviceNicId).HasColumnName("DeviceNicId");
            Property(t => t.MacAddress).HasColumnName("MacAddress");
            Property(t => t.IpAddress).HasColumnName("IpAddress");
            Property(t => t.Assigned).HasColumnName("Assigned");
            Property(t => t.Disabled).HasColumnName("Disabled");
            Property(t => t.DeviceId).HasColumnName("DeviceId");
            Property(t => t.LastCheckIn).HasColumnName("LastCheckIn");
        }
    }
}
