/*
 * Maps Job to the Jobs table, keyed by JobId, and requires Name and Description so both columns
 * are non-nullable.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class JobMap : EntityTypeConfiguration<Job>
    {
        public JobMap()
        {
            HasKey(t => t.JobId);

            Property(t => t.Name)
                .IsRequired();

            Property(t => t.Description)
                .IsRequired();

            ToTable("Jobs");
            Property(t => t.JobId).HasColumnName("JobId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            // ExternalCode has no length or required setting, so it keeps convention defaults for
            // its type.
            Property(t => t.ExternalCode).HasColumnName("ExternalCode");
        }
    }
}
