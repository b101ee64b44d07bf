/*
 * Maps UserJob to UserJobs, keyed on UserJobId, with UserId and JobId as plain columns.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class UserJobMap : EntityTypeConfiguration<UserJob>
    {
        public UserJobMap()
        {
            // Define the primary key for the entity
            this.HasKey(t => t.UserJobId);

            this.ToTable("UserJobs");
            this.Property(t => t.UserJobId).HasColumnName("UserJobId");
            // No relationship is configured in this map.
            this.Property(t => t.UserId).HasColumnName("UserId");
            this.Property(t => t.JobId).HasColumnName("JobId");
        }
    }
}
