/*
 * Maps ExpediteReason to the ExpediteReasons table with a required Description.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class ExpediteReasonMap : EntityTypeConfiguration<ExpediteReason>
    {
        public ExpediteReasonMap()
        {
            HasKey(t => t.ExpediteReasonId);

            Property(t => t.Description)
                .IsRequired();

            // No column names are set, so each property's column takes its property name by
            // convention.
            ToTable("ExpediteReasons");
        }
    }
}
