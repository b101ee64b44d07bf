/*
 * Maps InterfaceColor to the InterfaceColors table with Name and Color required and Color capped
 * in length. Description and EnumValue get only column names and keep convention defaults for type
 * and nullability.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class InterfaceColorMap : EntityTypeConfiguration<InterfaceColor>
    {
        public InterfaceColorMap()
        {
            HasKey(t => t.InterfaceColorId);

            Property(t => t.Name)
                .IsRequired();

            // Changing this limit changes the Color column's width in any schema Entity Framework
            // generates from this model.
            Property(t => t.Color)
                .IsRequired()
                .HasMaxLength(7);

            ToTable("InterfaceColors");
            Property(t => t.InterfaceColorId).HasColumnName("InterfaceColorId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.EnumValue).HasColumnName("EnumValue");
            Property(t => t.Color).HasColumnName("Color");
        }
    }
}
