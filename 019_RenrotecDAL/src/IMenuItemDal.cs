/*
 * Menu item lookups, either by id alone or by menu item id within a site.
 */
using System;
using System.Linq.Expressions;

namespace Renrotec.DAL
{
    public interface IMenuItemDal
    {
        MenuItem SelectRecordById(System.Guid id);
        MenuItem GetSiteMenuItem(System.Guid menuItemId, System.Guid siteId);
    }
}
