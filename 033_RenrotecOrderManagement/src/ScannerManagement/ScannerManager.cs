using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Commons.Enumerators;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using ProviderMenuItem = Renrotec.DAL.EntityFramework.ProviderMenuItem;

namespace CyvoFen.OrderEntry.ScannerManagement
{
    /// <summary>
    /// Scanned (provider) menu items from the local ProviderMenuItem table.
    /// </summary>
    public class ScannerManager : IScannerManager
    {
        private readonly IProviderMenuItemRepository _providerMenuItemRepository;

        public ScannerManager(IProviderMenuItemRepository providerMenuItemRepository)
        {
            _providerMenuItemRepository = providerMenuItemRepository ?? throw new ArgumentNullException(nameof(providerMenuItemRepository));
        }

        public ProviderMenuItem GetProviderMenuItemByScanCode(string scanCode)
        {
            return _providerMenuItemRepository.GetProviderMenuItemByScanCode(scanCode);
        }

        public List<ProviderMenuItem> GetProviderMenuItemsByScanCode(string scanCode)
        {
            return _providerMenuItemRepository.GetProviderMenuItemsByScanCode(scanCode).ToList();
        }

        /// <summary>
        /// Prices the given quantity of each matching item: Price becomes the total for that
        /// quantity under the item's pricing method.
        /// </summary>
        public List<ProviderMenuItem> UpdateProviderMenuItemsPriceByQuantity(string scanCode, int quantity)
        {
            var items = GetProviderMenuItemsByScanCode(scanCode);
            foreach (var item in items)
            {
                item.Price = PriceForQuantity(item, quantity);
            }
            return items;
        }

        internal static decimal PriceForQuantity(ProviderMenuItem item, int quantity)
        {
            switch (item.PricingMethod)
            {
                case PricingMethod.UnitAdjusted:
                    return item.UnitPrice * quantity;
                case PricingMethod.BasePlusOne:
                    // Every PriceMultiple-th item is sold at the deal price.
                    if (item.PriceMultiple > 1)
                    {
                        var deals = quantity / item.PriceMultiple;
                        return (quantity - deals) * item.Price + deals * item.DealPrice;
                    }
                    break;
                case PricingMethod.GroupThreshold:
                    // Each full group of PriceMultiple items costs the deal price.
                    if (item.PriceMultiple > 0)
                    {
                        var groups = quantity / item.PriceMultiple;
                        return groups * item.DealPrice + (quantity - groups * item.PriceMultiple) * item.Price;
                    }
                    break;
            }
            return item.Price * quantity;
        }
    }
}
