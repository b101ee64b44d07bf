/*
 * Configures TaxRate for Entity Framework: key TaxRateId, table TaxRates, and explicit column
 * names equal to the property names.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class TaxRateMap : EntityTypeConfiguration<TaxRate>
    {
        public TaxRateMap()
        {
            // Define the primary key for the entity
            this.HasKey(t => t.TaxRateId);

            // Name and CycleEnd become non-nullable columns. CycleStart and Rate are doubles, a
            // value type, so they are non-nullable without this call.
            this.Property(t => t.Name)
                .IsRequired();

            this.Property(t => t.CycleEnd)
                .IsRequired();

            // Rename the entity/table
            this.ToTable("TaxRates");
            this.Property(t => t.TaxRateId).HasColumnName("TaxRateId");
            this.Property(t => t.Name).HasColumnName("Name");
            this.Property(t => t.CycleStart).HasColumnName("CycleStart");
            this.Property(t => t.CycleEnd).HasColumnName("CycleEnd");
            this.Property(t => t.Rate).HasColumnName("Rate");
        }
    }
}
