/*
 * Read access to break site settings, either as a query over all of them or as the one for a site.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Renrotec.DAL
{
  public interface IBreakDal
  {
    System.Linq.IQueryable<BreakSiteSetting> GetAll();

    BreakSiteSetting GetBreakSettingsBySiteId(System.Guid siteId);
  }
}
