/*
 * Maps UserExternalMap to the UserExternalMaps table and makes it an optional one-to-one extension
 * of User.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class UserExternalMapMap : EntityTypeConfiguration<UserExternalMap>
    {
        public UserExternalMapMap()
        {
            // Define the primary key for the entity
            this.HasKey(t => t.UserId);

            // UserId is both this row's key and its reference to User. Each user therefore has at
            // most one external map, and a map cannot exist without its user.
            this.ToTable("UserExternalMaps");
            this.Property(t => t.UserId).HasColumnName("UserId");
            this.Property(t => t.ExtUserNumber).HasColumnName("ExtUserNumber");
            this.Property(t => t.ExtUserName).HasColumnName("ExtUserName");
            this.Property(t => t.ExtUserFullName).HasColumnName("ExtUserFullName");


            // 1:1
            this.HasRequired(t => t.User).WithOptional(t => t.UserExternalMap);
        }
    }
}
