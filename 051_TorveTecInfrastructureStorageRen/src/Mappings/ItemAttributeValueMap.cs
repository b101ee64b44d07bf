/*
 * Maps ItemAttributeValue to the ItemAttributeValues table and ties each value row to exactly one
 * attribute and, optionally, to a menu item.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class ItemAttributeValueMap : EntityTypeConfiguration<ItemAttributeValue>
    {
        public ItemAttributeValueMap()
        {
            HasKey(t => t.ItemAttributesValueId);

            Property(t => t.Value)
                .IsRequired();

            ToTable("ItemAttributeValues");
            Property(t => t.ItemAttributesValueId).HasColumnName("ItemAttributesValueId");
            Property(t => t.Value).HasColumnName("Value");
            Property(t => t.ItemAttributeId).HasColumnName("ItemAttributeId");
            Property(t => t.MenuItemId).HasColumnName("MenuItemId");
            // ComponentCategoryId is only a scalar column here; no relationship is configured for
            // it.
            Property(t => t.ComponentCategoryId).HasColumnName("ComponentCategoryId");

            // Relationships
            HasRequired(t => t.ItemAttribute)
                .WithMany(t => t.ItemAttributeValues)
                .HasForeignKey(d => d.ItemAttributeId);
            // Only the optional navigation is declared, so its inverse and foreign key are left to
            // Code First conventions, and a value row may exist without any menu item.
            HasOptional(t => t.MenuItem);
        }
    }
}
