/*
 * Maps AreaRole to the AreaRoles table, keyed on AreaRoleId, holding an AreaId and a UserRoleId;
 * no foreign keys or required rules are declared here.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class AreaRoleMap : EntityTypeConfiguration<AreaRole>
    {
        public AreaRoleMap()
        {
            // Primary Key
            HasKey(t => t.AreaRoleId);

            // Table & Column Mappings
            ToTable("AreaRoles");
            Property(t => t.AreaRoleId).HasColumnName("AreaRoleId");
            Property(t => t.AreaId).HasColumnName("AreaId");
            Property(t => t.UserRoleId).HasColumnName("UserRoleId");
        }
    }
}
