/*
 * Maps InterfaceMediaItem to the InterfaceMediaItems table, keyed by InterfaceMediaItemId, with
 * Name required.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class InterfaceMediaItemMap : EntityTypeConfiguration<InterfaceMediaItem>
    {
        public InterfaceMediaItemMap()
        {
            HasKey(t => t.InterfaceMediaItemId);

            Property(t => t.Name)
                .IsRequired();

            ToTable("InterfaceMediaItems");
            Property(t => t.InterfaceMediaItemId).HasColumnName("InterfaceMediaItemId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.EnumValue).HasColumnName("EnumValue");
            // MediaItemId is mapped as a plain column only; this class configures no navigation or
            // foreign-key relationship for it.
            Property(t => t.MediaItemId).HasColumnName("MediaItemId");
        }
    }
}
