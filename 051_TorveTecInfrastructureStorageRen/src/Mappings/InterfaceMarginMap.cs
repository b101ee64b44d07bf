/*
 * Maps InterfaceMargin to the InterfaceMargins table, keyed by InterfaceMarginId, with Name as the
 * only required property.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class InterfaceMarginMap : EntityTypeConfiguration<InterfaceMargin>
    {
        public InterfaceMarginMap()
        {
            HasKey(t => t.InterfaceMarginId);

            Property(t => t.Name)
                .IsRequired();

            ToTable("InterfaceMargins");
            Property(t => t.InterfaceMarginId).HasColumnName("InterfaceMarginId");
            Property(t => t.Name).HasColumnName("Name");
            // The remaining properties only get column names; whether they accept null follows
            // their property types by convention.
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.EnumValue).HasColumnName("EnumValue");
            Property(t => t.Margin).HasColumnName("Margin");
        }
    }
}
