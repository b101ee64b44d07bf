/*
 * Provider menu item lookups: one or all items matching a scan code, or one item by integer id.
 */
using System.Collections.Generic;
using Renrotec.DAL.Mapper.Payment;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public interface IProviderMenuItemRepository : IRepository<ProviderMenuItem>
    {
        ProviderMenuItem GetProviderMenuItemByScanCode(string scanCode);
        IEnumerable<ProviderMenuItem> GetProviderMenuItemsByScanCode(string scanCode);
        ProviderMenuItem Get(int id);
    }
}
