using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Renrotec.Common;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using log4net;
using StackExchange.Redis;

namespace Renrotec.TaxEngine.Management.Strategies
{
    /// <summary>
    /// Decides whether an order item is taxable, attaches the menu item's taxes that are enabled in
    /// Redis and allowed by the ordering menu, then recomputes amounts and tax-exempt adjustments.
    /// </summary>
    internal class OrderItemTaxApplier
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly OrderEntryConfiguration _configuration;
        private readonly IEnumerable<OrderItem> _allOrderItemsOnCheck;
        private readonly IDatabase _db;

        public OrderItemTaxApplier(OrderEntryConfiguration configuration, 
                                    IEnumerable<OrderItem> allOrderItemsOnCheck,
                                        IDatabase database) {
            if(configuration == null)
                throw new ArgumentNullException("configuration");

            if (database == null)
                throw new ArgumentNullException("database");

            // A null item list is not rejected here; GetComboChildrenIds throws on the first
            // apply.
            _allOrderItemsOnCheck = allOrderItemsOnCheck;
            _configuration = configuration;
            _db = database;
        }

        public void ApplyEligibleTaxes(OrderItem orderItem, Guid siteId)
        {
            try
            {
                // Recomputed from the whole check on every call.
                var comboChildrenIds = GetComboChildrenIds(_allOrderItemsOnCheck, siteId);

                // An unknown menu item is logged and skipped, leaving its taxes and totals
                // untouched.
                if (!_configuration.Menu.MenuItems.ContainsKey(orderItem.MenuItemId))
                {
                    Log.ErrorFormat("Error applying taxes, menuItemId = {0} not found in Menu.MenuItems", orderItem.MenuItemId);
                    return;
                }

                var menuItem = _configuration.Menu.MenuItems[orderItem.MenuItemId];

                // A combo child that is already non-taxable stays so. A taxable child can only be
                // turned off here, while other items are always re-evaluated.
                if (comboChildrenIds.Contains(orderItem.OrderItemId))
                {
                    if (orderItem.IsTaxable)
                    {
                        orderItem.IsTaxable = IsOrderItemTaxable(orderItem, menuItem);
                    }
                    else
                    {
                        orderItem.Taxes.Clear();
                    }
                }
                else
                {
                    orderItem.IsTaxable = IsOrderItemTaxable(orderItem, menuItem);
                }

                // Reset before rebuilding so a non-taxable item ends with zero tax and no taxes.
                orderItem.Tax = 0.0M;
                orderItem.Taxes.Clear();

                if (orderItem.IsTaxable)
                {
                    // The menu predicate is rebuilt for each tax, so every tax must pass both the
                    // Redis flag and the ordering menu.
                    var orderItemTaxes = (from t in menuItem.Taxes
                                          where TaxIsRuntimeEnabled(t)
                                                &&
                                                MenuTheItemWasOrderedFromSupportsTax(orderItem)(t)
                                          select new OrderItemTax
                                                     {
                                                         OrderItemTaxId = Guid.NewGuid(),
                                                         TaxId = t.TaxId,
                                                         TaxRate = t.TaxRate
                                                     }).ToList();

                    Log.DebugFormat("OrderItem is eligible for {0} taxes. OrderItemId = {1}", orderItemTaxes.Count, orderItem.OrderItemId);

                    orderItem.Taxes.AddRange(orderItemTaxes);
                }
                else
                {
                    Log.DebugFormat("OrderItem is not taxable. OrderItemId = {0}", orderItem.OrderItemId);
                }

                new OrderItemTaxRecalculator().RecalculateTax(orderItem);

                UpdateAmountsOnTaxExemptAdjustments(orderItem);
            }
            catch (Exception ex)
            {
                // Logged and rethrown with throw; so the caller still fails with the original
                // stack trace.
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Sets all three amounts on every tax-exempt adjustment to the item's current Tax value.
        /// </summary>
        private void UpdateAmountsOnTaxExemptAdjustments(OrderItem orderItem)
        {
                // Any calculations that happened on item taxes had to be adjusted
                // We adjust the amount of the already applied adjustments here

                var taxExemptedAdjustments = from oi in orderItem.OrderItemAdjustments where oi.TaxExempt select oi;
                foreach (var taxExemptedAdjustment in taxExemptedAdjustments)
                {
                    taxExemptedAdjustment.AdjustmentAmount = orderItem.Tax;
                    taxExemptedAdjustment.AppliedAdjustmentAmount = orderItem.Tax;
                    taxExemptedAdjustment.ExtendedAppliedAdjustmentAmount = orderItem.Tax;
                }
        }

        private bool TaxIsRuntimeEnabled(Tax tax)
        {
            var hashResult = _db.HashGet(RedisKeys.TaxSettingsHash(tax.TaxId), "Enabled");
            // A missing setting counts as enabled. Only a stored value that converts to false
            // disables the tax.
            return !hashResult.HasValue || (hashResult.HasValue && (bool)hashResult);
        }

        private Func<Tax, bool> MenuTheItemWasOrderedFromSupportsTax(OrderItem orderItem)
        {
            Func<Tax, bool> menuSupportsTax;

            // On a dictionary, a missing key yields the default pair with a null Value instead of
            // throwing.
            var menuItem = _configuration.Menu.MenuItems.FirstOrDefault(m => m.Key == orderItem.MenuItemId).Value;
            
            // The menu's eligible tax list applies unless the item is system generated with
            // external tax codes, or the menu is not found. In those cases every tax is allowed.
            if( (menuItem == null || !menuItem.IsSystemGenerated || (menuItem.IsSystemGenerated && String.IsNullOrEmpty(menuItem.ExternalTaxCodes)))
                    &&
                _configuration.Menu.Menus.TryGetValue(orderItem.MenuId, out var menu))
            {
                menuSupportsTax = (tax) => menu.EligibleTaxIds.Contains(tax.TaxId);
            }
            else
            {
                menuSupportsTax = (tax) => true;
            }

            return menuSupportsTax;
        }



        /// <summary>
        /// Collects the children of every combo item on the check. A child of several combos may
        /// appear more than once.
        /// </summary>
        private List<Guid> GetComboChildrenIds(IEnumerable<OrderItem> source, Guid siteId)
        {
            try
            {
                var comboChildren = new List<OrderItem>();

                var comboItems = source.Where(ti => ti.MenuItemType == MenuItemType.ComboItem).ToList();

                if (comboItems.Any())
                {
                    comboItems.ForEach(coi =>
                    {
                        comboChildren.AddRange(source.GetChildrenOfComboItem(coi));
                    });
                }
                return comboChildren.Select(cc => cc.OrderItemId).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// For example, a Standard item on a Takeout order is taxed only if the menu item is
        /// prepared. The same item on any other order type is taxed.
        /// </summary>
        protected bool IsOrderItemTaxable(OrderItem orderItem, MenuItem menuItem)
        {
            if (menuItem.IsTaxable)
            {
                if ((orderItem.MenuItemType == MenuItemType.Standard
                      || orderItem.MenuItemType == MenuItemType.DynamicCombo
                      || orderItem.MenuItemType == MenuItemType.DynamicComboItem
                      || orderItem.MenuItemType == MenuItemType.ComboItem
                      || orderItem.MenuItemType == MenuItemType.Bar || orderItem.MenuItemType == MenuItemType.TaxAdjustment)&& 
                      (orderItem.OrderType != OrderType.Takeout || menuItem.IsPrepared))
                {
                    return true;
                }
                
            }
            return false;
        }
    }
}
