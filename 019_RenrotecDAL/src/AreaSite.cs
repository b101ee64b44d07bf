/*
 * Join row tying one area to one site through two required Guid foreign keys, so an area can be
 * linked to several sites.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Area used at a site.
    /// </summary>
    public class AreaSite
    {
        public System.Guid AreaSiteId { get; set; }
        public System.Guid AreaId { get; set; }
        public System.Guid SiteId { get; set; }
        public virtual Area Area { get; set; }
        public virtual Site Site { get; set; }
    }
}
