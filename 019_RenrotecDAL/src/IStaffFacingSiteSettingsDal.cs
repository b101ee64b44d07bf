/*
 * Staff-facing site settings access, shaped like the layout settings access: a query over all
 * settings, a list for one site, or one setting for that site.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Renrotec.DAL
{
  public interface IStaffFacingSiteSettingsDal
  {
    System.Linq.IQueryable<StaffFacingSiteSetting> GetAll();
    System.Collections.Generic.List<Renrotec.DAL.StaffFacingSiteSetting> GetStaffFacingSiteSettingsBySiteId(System.Guid siteId);
    Renrotec.DAL.StaffFacingSiteSetting GetStaffFacingSiteSettingBySiteId(System.Guid siteId);
  }
}
