/*
 * Maps ComponentCategoryMediaItem to the ComponentCategoryMediaItems table, keyed on its own id,
 * linking a component category id to a media item id. A display type id and a display order are
 * stored alongside. No uniqueness is declared, so the mapping allows the same category and media
 * item pair more than once.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class ComponentCategoryMediaItemMap : EntityTypeConfiguration<ComponentCategoryMediaItem>
    {
        public ComponentCategoryMediaItemMap()
        {
            // Primary Key
            HasKey(t => t.ComponentCategoryMediaItemId);

            // Table & Column Mappings
            ToTable("ComponentCategoryMediaItems");
            Property(t => t.ComponentCategoryMediaItemId).HasColumnName("ComponentCategoryMediaItemId");
            Property(t => t.ComponentCategoryId).HasColumnName("ComponentCategoryId");
            Property(t => t.MediaItemId).HasColumnName("MediaItemId");
            Property(t => t.MediaDisplayTypeId).HasColumnName("MediaDisplayTypeId");
            Property(t => t.DisplayOrder).HasColumnName("DisplayOrder");
        }
    }
}
