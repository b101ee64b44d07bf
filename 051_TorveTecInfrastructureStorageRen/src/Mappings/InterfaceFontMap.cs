/*
 * Maps InterfaceFont to the InterfaceFonts table, keyed by InterfaceFontId, and requires Name so
 * that column is not nullable.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class InterfaceFontMap : EntityTypeConfiguration<InterfaceFont>
    {
        public InterfaceFontMap()
        {
            HasKey(t => t.InterfaceFontId);

            Property(t => t.Name)
                .IsRequired();

            ToTable("InterfaceFonts");
            Property(t => t.InterfaceFontId).HasColumnName("InterfaceFontId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.EnumValue).HasColumnName("EnumValue");
            // FontName carries no required flag or length, unlike Name, so it keeps the
            // conventional defaults for its type.
            Property(t => t.FontName).HasColumnName("FontName");
        }
    }
}
