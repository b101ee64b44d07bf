/*
 * Configures TaxTable: key TaxTableId, table TaxTables, Tax required, and column names matching
 * each property.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class TaxTableMap : EntityTypeConfiguration<TaxTable>
    {
        public TaxTableMap()
        {
            // Define the primary key for the entity
            this.HasKey(t => t.TaxTableId);

            // Only the string Tax needs IsRequired. The doubles and Guids are value types and are
            // already non-nullable.
            this.Property(t => t.Tax)
                .IsRequired();

            // Rename the entity/table
            this.ToTable("TaxTables");
            this.Property(t => t.TaxTableId).HasColumnName("TaxTableId");
            this.Property(t => t.AmtOfSaleStart).HasColumnName("AmtOfSaleStart");
            this.Property(t => t.AmtOfSaleEnd).HasColumnName("AmtOfSaleEnd");
            this.Property(t => t.Tax).HasColumnName("Tax");
            // TaxRateId together with the virtual TaxRate navigation lets convention supply the
            // foreign key to TaxRates.
            this.Property(t => t.TaxRateId).HasColumnName("TaxRateId");
        }
    }
}
