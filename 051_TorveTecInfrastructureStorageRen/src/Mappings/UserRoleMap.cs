/*
 * Maps UserRole to UserRoles, keyed on UserRoleId, with UserId and RoleId as columns.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class UserRoleMap : EntityTypeConfiguration<UserRole>
    {
        public UserRoleMap()
        {
            // Define the primary key for the entity
            this.HasKey(t => t.UserRoleId);

            this.ToTable("UserRoles");
            this.Property(t => t.UserRoleId).HasColumnName("UserRoleId");
            // Only UserRoleId is the key, so a user may hold several roles. No relationship is
            // configured here.
            this.Property(t => t.UserId).HasColumnName("UserId");
            this.Property(t => t.RoleId).HasColumnName("RoleId");
        }
    }
}
