using Renrotec.DAL;
using System;
using LayoutSiteSetting = Renrotec.DAL.DTO.Sites.LayoutSiteSetting;

namespace Renrotec.Common.Utils
{
    /// <summary>
    /// Process-wide single instance, created lazily on first access. Each call reads the site's
    /// layout settings from the configuration database again; nothing is cached.
    /// </summary>
    public class LayoutSiteSettings
    {
        private static Lazy<LayoutSiteSettings> _instance = new Lazy<LayoutSiteSettings>();
        public static LayoutSiteSettings Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Returns a default setting when the site has no settings row, never null.
        /// </summary>
        public LayoutSiteSetting GetLayoutSiteSettingBySiteId(Guid siteId)
        {
            var s = new LayoutSiteSettingsDal().GetLayoutSiteSettingBySiteId(siteId);
            if (s == null)
            {
                return new LayoutSiteSetting { SiteId = siteId };
            }
            return new LayoutSiteSetting
            {
                SiteId = s.SiteId,
                DefaultToLocationKeypad = s.DefaultToLocationKeypad
            };
        }
    }
}
