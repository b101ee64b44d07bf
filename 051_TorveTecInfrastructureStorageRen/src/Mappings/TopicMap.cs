/*
 * Configures the Topic entity from the Configuration namespace: key TopicId, table Topics, with
 * Name and Description required.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class TopicMap : EntityTypeConfiguration<Topic>
    {
        public TopicMap()
        {
            // Define the primary key for the entity
            this.HasKey(t => t.TopicId);

            // By default, a null Name or Description fails validation on save, before any insert
            // or update reaches the database.
            this.Property(t => t.Name)
                .IsRequired();

            this.Property(t => t.Description)
                .IsRequired();

            // Rename the entity/table
            this.ToTable("Topics");
            this.Property(t => t.TopicId).HasColumnName("TopicId");
            this.Property(t => t.Name).HasColumnName("Name");
            this.Property(t => t.Description).HasColumnName("Description");
        }
    }
}
