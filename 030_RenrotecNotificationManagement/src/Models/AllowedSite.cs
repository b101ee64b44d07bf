/*
 * Pairs a site's identifier with its display name for authentication results.
 */
using System;

namespace Renrotec.NotificationManagement.Models
{
    public class AllowedSite
    {
        public Guid SiteId { get; set; }
        public string SiteName { get; set; }
    }
}
