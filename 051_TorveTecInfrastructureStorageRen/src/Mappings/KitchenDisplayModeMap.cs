/*
 * Maps KitchenDisplayMode to the KitchenDisplayModes table and bounds each configured string: Name
 * and EnumName are required with 50 characters, and Description is limited to 100.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class KitchenDisplayModeMap : EntityTypeConfiguration<KitchenDisplayMode>
    {
        public KitchenDisplayModeMap()
        {
            HasKey(t => t.KitchenDisplayModeId);

            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(50);

            // Description is not marked required, so unlike Name and EnumName its column stays
            // nullable by convention.
            Property(t => t.Description)
                .HasMaxLength(100);

            Property(t => t.EnumName)
                .IsRequired()
                .HasMaxLength(50);

            ToTable("KitchenDisplayModes");
            Property(t => t.KitchenDisplayModeId).HasColumnName("KitchenDisplayModeId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.EnumName).HasColumnName("EnumName");
            // ExternalCode gets only a column name, without a length or required setting.
            Property(t => t.ExternalCode).HasColumnName("ExternalCode");
        }
    }
}
