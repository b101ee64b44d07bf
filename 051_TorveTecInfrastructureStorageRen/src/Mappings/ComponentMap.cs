/*
 * Maps Component to the Components table, keyed on ComponentId. Name and Description must be
 * non-null. The other columns, covering the time window, display orders, category id, external
 * code, prep details and the active flag, only get explicit names, so their nullability follows
 * the property types.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class ComponentMap : EntityTypeConfiguration<Component>
    {
        public ComponentMap()
        {
            // Primary Key
            HasKey(t => t.ComponentId);

            // Properties
            this.Property(t => t.Name)
                .IsRequired();
            // Only Description is required; PrepDescription below has no such rule and may be null
            // if its type allows it.
            this.Property(t => t.Description)
                .IsRequired();

            // Table & Column Mappings
            ToTable("Components");
            Property(t => t.ComponentId).HasColumnName("ComponentId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            // Nothing in this mapping requires EndDateTime to come after StartDateTime.
            Property(t => t.StartDateTime).HasColumnName("StartDateTime");
            Property(t => t.EndDateTime).HasColumnName("EndDateTime");
            Property(t => t.DisplayOrder).HasColumnName("DisplayOrder");
            Property(t => t.ComponentCategoryId).HasColumnName("ComponentCategoryId");
            Property(t => t.ExternalCode).HasColumnName("ExternalCode");
            Property(t => t.PrepDescription).HasColumnName("PrepDescription");
            Property(t => t.PrepType).HasColumnName("PrepType");
            Property(t => t.IsActive).HasColumnName("IsActive");
            Property(t => t.KitchenDisplayOrder).HasColumnName("KitchenDisplayOrder");
        }
    }
}
