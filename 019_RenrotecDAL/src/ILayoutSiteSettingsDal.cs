/*
 * Layout site settings access: a query over all settings, a materialized list for one site, or a
 * single setting for that site.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Renrotec.DAL
{
  public interface ILayoutSiteSettingsDal
  {
    System.Linq.IQueryable<LayoutSiteSetting> GetAll();
    System.Collections.Generic.List<LayoutSiteSetting> GetLayoutSiteSettingsBySiteId(System.Guid siteId);
    LayoutSiteSetting GetLayoutSiteSettingBySiteId(System.Guid siteId);
  }
}
