/*
 * Maps ItemAttribute, one of the menu item entities, to the ItemAttributes table and requires
 * FieldName.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class ItemAttributeMap : EntityTypeConfiguration<ItemAttribute>
    {
        public ItemAttributeMap()
        {
            HasKey(t => t.ItemAttributeId);

            Property(t => t.FieldName)
                .IsRequired();

            ToTable("ItemAttributes");
            Property(t => t.ItemAttributeId).HasColumnName("ItemAttributeId");
            Property(t => t.FieldName).HasColumnName("FieldName");
            // DataType gets no constraint here, so its nullability and storage type come from the
            // property's type by convention.
            Property(t => t.DataType).HasColumnName("DataType");
        }
    }
}
