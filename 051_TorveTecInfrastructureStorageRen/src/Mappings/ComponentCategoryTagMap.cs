/*
 * Maps ComponentCategoryTag to the ComponentCategoryTags table, keyed on ComponentCategoryTagId,
 * with a TagName that must not be null. No length limit is set on TagName.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class ComponentCategoryTagMap : EntityTypeConfiguration<ComponentCategoryTag>
    {
        public ComponentCategoryTagMap()
        {
            // Primary Key
            HasKey(t => t.ComponentCategoryTagId);

            // Properties
            this.Property(t => t.TagName)
                .IsRequired();

            // Table & Column Mappings
            ToTable("ComponentCategoryTags");
            Property(t => t.ComponentCategoryTagId).HasColumnName("ComponentCategoryTagId");
            Property(t => t.TagName).HasColumnName("TagName");
        }
    }
}
