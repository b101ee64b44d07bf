/*
 * Maps AreaSite to the AreaSites table, keyed on AreaSiteId, holding an AreaId and a SiteId;
 * neither id is configured as a foreign key or as required.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class AreaSiteMap : EntityTypeConfiguration<AreaSite>
    {
        public AreaSiteMap()
        {
            // Primary Key
            HasKey(t => t.AreaSiteId);

            // Table & Column Mappings
            ToTable("AreaSites");
            Property(t => t.AreaSiteId).HasColumnName("AreaSiteId");
            Property(t => t.AreaId).HasColumnName("AreaId");
            Property(t => t.SiteId).HasColumnName("SiteId");
        }
    }
}
