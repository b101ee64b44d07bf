/*
 * Entity Framework Code First mapping that binds ApplicationType to the ApplicationTypes table,
 * keyed on ApplicationTypeId, with Name and Description stored as non-nullable columns. Like every
 * map here, it only takes effect once an instance is added to the model builder's configurations.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class ApplicationTypeMap : EntityTypeConfiguration<ApplicationType>
    {
        public ApplicationTypeMap()
        {
            // Primary Key
            HasKey(t => t.ApplicationTypeId);

            // Properties
            this.Property(t => t.Name)
                .IsRequired();

            this.Property(t => t.Description)
                .IsRequired();

            // Table & Column Mappings
            this.ToTable("ApplicationTypes");
            // Each column name equals its property name, so a later rename of the property in code
            // stays bound to the existing column.
            this.Property(t => t.ApplicationTypeId).HasColumnName("ApplicationTypeId");
            this.Property(t => t.Name).HasColumnName("Name");
            this.Property(t => t.Description).HasColumnName("Description");
        }
    }
}
