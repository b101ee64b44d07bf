/*
 * Maps ListenerType to the ListenerTypes table, keyed by ListenerTypeId, with Name required.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class ListenerTypeMap : EntityTypeConfiguration<ListenerType>
    {
        public ListenerTypeMap()
        {
            HasKey(t => t.ListenerTypeId);

            Property(t => t.Name)
                .IsRequired();

            ToTable("ListenerTypes");
            Property(t => t.ListenerTypeId).HasColumnName("ListenerTypeId");
            Property(t => t.Name).HasColumnName("Name");
            // Description has no required flag, so its nullability follows its property type by
            // convention.
            Property(t => t.Description).HasColumnName("Description");
        }
    }
}
