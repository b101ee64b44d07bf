/*
 * Lookup of scanned menu items by scan code: one item, every match, or every match repriced for a
 * quantity.
 */
using System.Collections.Generic;
using ProviderMenuItem = Renrotec.DAL.EntityFramework.ProviderMenuItem;

namespace CyvoFen.OrderEntry.ScannerManagement
{
    public interface IScannerManager
    {
        ProviderMenuItem GetProviderMenuItemByScanCode(string scanCode);

        List<ProviderMenuItem> GetProviderMenuItemsByScanCode(string scanCode);

        List<ProviderMenuItem> UpdateProviderMenuItemsPriceByQuantity(string scanCode, int quantity);
    }
}
