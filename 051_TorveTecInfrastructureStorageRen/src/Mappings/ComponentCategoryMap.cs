/*
 * Maps ComponentCategory to the ComponentCategories table, keyed on ComponentCategoryId. Name and
 * Description must be non-null, and BackgroundColor has a size limit. The other columns, including
 * display orders, a tag id, a splittable flag and a placement count, only receive explicit names.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class ComponentCategoryMap : EntityTypeConfiguration<ComponentCategory>
    {
        public ComponentCategoryMap()
        {
            // Primary Key
            HasKey(t => t.ComponentCategoryId);

            // Properties
            this.Property(t => t.Name)
                .IsRequired();
            this.Property(t => t.Description)
                .IsRequired();
            // BackgroundColor is capped at 50 characters. The generated column gets that size, and
            // EF validation rejects a 51-character value on SaveChanges. It is not marked
            // required, so null is accepted.
            this.Property(t => t.BackgroundColor)
                .HasMaxLength(50);

            // Table & Column Mappings
            ToTable("ComponentCategories");
            Property(t => t.ComponentCategoryId).HasColumnName("ComponentCategoryId");
            // Calling Property again for Name returns the same property configuration, so this
            // column name adds to the IsRequired rule above rather than replacing it.
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.DisplayOrder).HasColumnName("DisplayOrder");
            Property(t => t.ComponentCategoryTagId).HasColumnName("ComponentCategoryTagId");
            Property(t => t.IsSplittable).HasColumnName("IsSplittable");
            Property(t => t.NumberOfPlacements).HasColumnName("NumberOfPlacements");
            Property(t => t.BackgroundColor).HasColumnName("BackgroundColor");
            Property(t => t.KitchenDisplayOrder).HasColumnName("KitchenDisplayOrder");
        }
    }
}
