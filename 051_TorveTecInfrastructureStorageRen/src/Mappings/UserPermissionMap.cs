/*
 * Maps UserPermission to UserPermissions, keyed on UserPermissionId, linking a UserId to a
 * PermissionId.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class UserPermissionMap : EntityTypeConfiguration<UserPermission>
    {
        public UserPermissionMap()
        {
            // Define the primary key for the entity
            this.HasKey(t => t.UserPermissionId);

            this.ToTable("UserPermissions");
            this.Property(t => t.UserPermissionId).HasColumnName("UserPermissionId");
            // These are plain columns. No relationship to users or permissions is configured in
            // this map.
            this.Property(t => t.UserId).HasColumnName("UserId");
            this.Property(t => t.PermissionId).HasColumnName("PermissionId");
        }
    }
}
