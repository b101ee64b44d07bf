/*
 * Join row linking one Area to one Site; Site lists these rows in its AreaSites collection.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class AreaSite : Entity
    {
        public Guid AreaSiteId { get; set; }
        public Guid AreaId { get; set; }
        public Guid SiteId { get; set; }

        public virtual Area Area { get; set; }
        public virtual Site Site { get; set; }
    }
}
