/*
 * Maps the EventType entity onto the EventTypes table with EventTypeId as primary key, and makes
 * Name and Description required so neither column accepts null.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class EventTypeMap : EntityTypeConfiguration<EventType>
    {
        public EventTypeMap()
        {
            HasKey(t => t.EventTypeId);

            Property(t => t.Name)
                .IsRequired();

            Property(t => t.Description)
                .IsRequired();

            ToTable("EventTypes");
            Property(t => t.EventTypeId).HasColumnName("EventTypeId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            // Topic_TopicId is mapped only as a plain scalar column; no relationship to another
            // entity is configured in this class.
            Property(t => t.Topic_TopicId).HasColumnName("Topic_TopicId");
        }
    }
}
