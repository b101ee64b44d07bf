/*
 * Maps ComponentMediaItem to the ComponentMediaItems table, keyed on ComponentMediaItemId, linking
 * a ComponentId to a MediaItemId with a display type id and a display order. It has the same
 * column set as the category media map, but keyed to a component.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class ComponentMediaItemMap : EntityTypeConfiguration<ComponentMediaItem>
    {
        public ComponentMediaItemMap()
        {
            // Primary Key
            HasKey(t => t.ComponentMediaItemId);

            // Table & Column Mappings
            ToTable("ComponentMediaItems");
            Property(t => t.ComponentMediaItemId).HasColumnName("ComponentMediaItemId");
            Property(t => t.ComponentId).HasColumnName("ComponentId");
            Property(t => t.MediaItemId).HasColumnName("MediaItemId");
            Property(t => t.MediaDisplayTypeId).HasColumnName("MediaDisplayTypeId");
            Property(t => t.DisplayOrder).HasColumnName("DisplayOrder");
        }
    }
}
