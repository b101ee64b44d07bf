/*
 * Maps InterfaceDimension to the InterfaceDimensions table, keyed by InterfaceDimensionId, with
 * Name as its only required property.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class InterfaceDimensionMap : EntityTypeConfiguration<InterfaceDimension>
    {
        public InterfaceDimensionMap()
        {
            HasKey(t => t.InterfaceDimensionId);

            Property(t => t.Name)
                .IsRequired();

            ToTable("InterfaceDimensions");
            Property(t => t.InterfaceDimensionId).HasColumnName("InterfaceDimensionId");
            Property(t => t.Name).HasColumnName("Name");
            // Description, EnumValue and Dimension have no constraints here, so their nullability
            // and storage type follow their property types by convention.
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.EnumValue).HasColumnName("EnumValue");
            Property(t => t.Dimension).HasColumnName("Dimension");
        }
    }
}
