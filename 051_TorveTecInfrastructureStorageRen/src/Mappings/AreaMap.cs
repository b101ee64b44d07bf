/*
 * Maps Area to the Areas table, keyed on AreaId. Name and Description are non-nullable, and the
 * remaining flags, external code and mode ids get only explicit column names. Saving an Area whose
 * Name or Description is null fails instead of writing a row.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class AreaMap : EntityTypeConfiguration<Area>
    {
        public AreaMap()
        {
            // Primary Key
            this.HasKey(t => t.AreaId);

            // Properties
            this.Property(t => t.Name)
                .IsRequired();

            this.Property(t => t.Description)
                .IsRequired();

            // Table & Column Mappings
            this.ToTable("Areas");
            this.Property(t => t.AreaId).HasColumnName("AreaId");
            this.Property(t => t.Name).HasColumnName("Name");
            this.Property(t => t.Description).HasColumnName("Description");
            // These two flags and the ids below carry no extra rules, so their nullability comes
            // from the property types alone.
            this.Property(t => t.AgeVerificationRequired).HasColumnName("AgeVerificationRequired");
            this.Property(t => t.PreAuthRequired).HasColumnName("PreAuthRequired");
            this.Property(t => t.ExternalCode).HasColumnName("ExternalCode");
            this.Property(t => t.ModeId).HasColumnName("ModeId");
            this.Property(t => t.KitchenDisplayModeId).HasColumnName("KitchenDisplayModeId");
        }
    }
}
