/*
 * Maps TaxCategory to the TaxCategories table with Entity Framework fluent configuration, keyed on
 * TaxCategoryId. The map takes effect only once it is added to the model builder's configurations.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class TaxCategoryMap : EntityTypeConfiguration<TaxCategory>
    {
        public TaxCategoryMap()
        {
            // Define the primary key for the entity
            this.HasKey(t => t.TaxCategoryId);

            // IsRequired makes the column non-nullable, and by default saving fails validation
            // when Name is null. Description gets the same rule.
            this.Property(t => t.Name)
                .IsRequired();

            this.Property(t => t.Description)
                .IsRequired();

            // Rename the entity/table
            this.ToTable("TaxCategories");
            this.Property(t => t.TaxCategoryId).HasColumnName("TaxCategoryId");
            this.Property(t => t.Name).HasColumnName("Name");
            this.Property(t => t.Description).HasColumnName("Description");
            // The relationship to TaxRate is left to convention through this foreign key column
            // and the TaxRate navigation.
            this.Property(t => t.TaxRateId).HasColumnName("TaxRateId");
        }
    }
}
