/*
 * Maps the AdjustmentType entity to the AdjustmentTypes table, keyed on AdjustmentTypeID, with
 * explicit names for its four mapped columns.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class AdjustmentTypeMap : EntityTypeConfiguration<AdjustmentType>
    {
        public AdjustmentTypeMap()
        {
            //Primary key
            HasKey(t => t.AdjustmentTypeID);
            Property(t => t.Name).IsRequired();
            Property(t => t.Description).IsRequired();
            // EnumName is both non-nullable and capped at 50 characters, so a longer value fails
            // validation on save before any SQL runs.
            Property(t => t.EnumName).IsRequired().HasMaxLength(50);


            //Table & Column Mapping
            ToTable("AdjustmentTypes");
            Property(t => t.AdjustmentTypeID).HasColumnName("AdjustmentTypeID");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.EnumName).HasColumnName("EnumName");
        }

    }
}
