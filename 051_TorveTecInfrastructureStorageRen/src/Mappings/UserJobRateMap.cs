/*
 * Maps UserJobRate to UserJobRates, keyed on UserJobRateId, with UserJobId, Rate and
 * ActivationDate as columns.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class UserJobRateMap : EntityTypeConfiguration<UserJobRate>
    {
        public UserJobRateMap()
        {
            // Define the primary key for the entity
            this.HasKey(t => t.UserJobRateId);

            this.ToTable("UserJobRates");
            this.Property(t => t.UserJobRateId).HasColumnName("UserJobRateId");
            this.Property(t => t.UserJobId).HasColumnName("UserJobId");
            this.Property(t => t.Rate).HasColumnName("Rate");
            // Only UserJobRateId is the key, so one user job can hold several rates, each with its
            // own activation date.
            this.Property(t => t.ActivationDate).HasColumnName("ActivationDate");
        }
    }
}
