/*
 * Configures User for Entity Framework: key UserId, table Users, and column names matching the
 * properties. UserExternalMapMap attaches the optional external map to it.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class UserMap : EntityTypeConfiguration<User>
    {
        public UserMap()
        {
            // Define the primary key for the entity
            this.HasKey(t => t.UserId);

            // UserName, FullName, Password and KeyCode are required. By default, saving a user
            // with any of them null fails validation.
            this.Property(t => t.UserName)
                .IsRequired();

            this.Property(t => t.FullName)
                .IsRequired();

            this.Property(t => t.Password)
                .IsRequired();

            this.Property(t => t.KeyCode)
                .IsRequired();

            this.ToTable("Users");
            this.Property(t => t.UserId).HasColumnName("UserId");
            this.Property(t => t.UserName).HasColumnName("UserName");
            this.Property(t => t.FullName).HasColumnName("FullName");
            // Disabled and ExternalCode have no IsRequired call, so their nullability follows
            // their declared types.
            this.Property(t => t.Disabled).HasColumnName("Disabled");
            this.Property(t => t.Password).HasColumnName("Password");
            this.Property(t => t.KeyCode).HasColumnName("KeyCode");
            this.Property(t => t.ExternalCode).HasColumnName("ExternalCode");
        }
    }
}
