/*
 * Turns a check's order items into the list of OrderedMenuItem lines that a guest receipt prints.
 * ConvertToPrintOrderItems drops voided items and combo children, then builds one entry for each
 * remaining item that qualifies for printing. Display names come from the cache manager's
 * localization tables for the requested language, and fall back to the order item's own text when
 * no localized name exists. Components, serving options, combo children, weight pricing, gift card
 * details and adjustments are added in turn, with server system settings deciding what is shown.
 * The finished list may be consolidated before it is returned.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.Localization;
using Renrotec.PrintEngine.HTMLReport;
using log4net;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.Localization;
using Component = CyvoFen.Core.DTO.Data.Component;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
using Combo = Renrotec.DAL.DTO.Combo;
using MenuItemComponent = Renrotec.DAL.MenuItemComponent;
using MenuItemType = Renrotec.DAL.DTO.MenuItemType;
using Weight = CyvoFen.Core.DTO.Data.Weight;

#endregion

namespace Renrotec.PrintEngine.PrintManagement
{
    /// <summary>
    ///     Class that is responsible for retrieving print documents from out data piece
    /// </summary>
    public partial class PrintEngineManager : IPrintEngineManager, IDisposable
    {
        #region

        /// <summary>
        /// Builds receipt lines for the given order items in the language identified by languageId.
        /// receiptFormat only controls which gift card lines are added. The whole orderItems list,
        /// not just the filtered one, is used to find combo children, because those children are
        /// removed from the main loop and are printed under their parent instead.
        /// </summary>
        private List<OrderedMenuItem> ConvertToPrintOrderItems(List<OrderItem> orderItems, GuestReceiptPrintFormat receiptFormat, Guid languageId)
        {
            var printOrderItems = new List<OrderedMenuItem>();

            // Holds the name of the last default component that was skipped at the component step.
            // It is declared outside the item loop, so its value carries over from one order item
            // to the next and from one component to the next.
            string parentComboItemName = "";
            // This is a deferred LINQ query over the cached combos. It runs again each time
            // Contains is called on it in the adjustment filter near the end of the method.
            var comboAdjustmentIds = _cacheManager.Combos.Select(c => c.AdjustmentReason.AdjustmentReasonId);

            //Void adjustment reason ids
            var voidedItems = _cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.GetAllItems2().Where(ar => ar.AdjustmentType == AdjustmentType.Void).Select(ar => ar.AdjustmentReasonId);

            //Filter voided items and their combo children from the list of order items
            var audibleOIs = new List<OrderItem>();
            // Drops items that carry any void adjustment reason, and also drops children of
            // combo parents as reported by IsComboItemChild; combo children are printed later as
            // components of their parent.
            audibleOIs.AddRange(orderItems.Where(oi => !IsComboItemChild(orderItems, oi.ParentOrderItemId)
                    && !oi.OrderItemAdjustments.Any(oia => voidedItems.Contains(oia.AdjustmentReasonId))
                ));

            if (audibleOIs != null)
            {
                // The localization tables are narrowed to languageId and turned into lists once,
                // before the loop starts. Every later name lookup then searches these short lists
                // and does not rescan the cache for each item, component or adjustment.
                var itemLocs = _cacheManager.CALSAVOJson.CacheData.MenuItemLocalizations.GetAllItems().Where(r => r.AccountLanguageId == languageId).ToList();
                var menuLocs = _cacheManager.CALSAVOJson.CacheData.MenuLocalizations.GetAllItems().Where(r => r.AccountLanguageId == languageId).ToList();
                var compLocs = _cacheManager.CALSAVOJson.CacheData.ComponentLocalizations.GetAllItems().Where(r => r.AccountLanguageId == languageId).ToList();
                var servOptLocs = _cacheManager.CALSAVOJson.CacheData.ServingOptionLocalizations.GetAllItems().Where(r => r.AccountLanguageId == languageId).ToList();
                var adjReasonLocs = _cacheManager.CALSAVOJson.CacheData.AdjustmentReasonLocalizations.GetAllItems().Where(r => r.AccountLanguageId == languageId).ToList();

                foreach (OrderItem oi in audibleOIs)
                {
                    var itemName = "";
                    var menuName = "";

                    var menuItem = _cacheManager.CALSAVOJson.CacheData.MenuItems.GetItemByMenuItemId2(oi.MenuItemId);

                    // An item is printed only in these cases: its menu item is not in the cache,
                    // the menu item is flagged PrintOnCheck, the item has a nonzero price, or it
                    // is a combo. A free item whose menu item has PrintOnCheck set to false gets
                    // no line.
                    if (menuItem == null || menuItem.PrintOnCheck || oi.Price != 0m || oi.MenuItemType == MenuItemType.Combo)
                    {
                        if (itemLocs.ToString() != "")
                        {
                            var itemLoc = itemLocs.FirstOrDefault(i => i.MenuItemId == oi.MenuItemId);
                            itemName = itemLoc != null ? itemLoc.Name : "";
                        }

                        // ButtonLabel uses the order item's own label when that label is
                        // non-empty. Otherwise it uses the localized item name, and after that the
                        // display name. Name skips the button label and uses only the localized
                        // name or the display name.
                        var printOrderItem = new OrderedMenuItem
                                                    {
                                                        Id = oi.OrderItemId,
                                                        Name = itemName == "" ? oi.DisplayName : itemName,
                                                        Quantity = oi.Quantity,
                                                        UnitPrice = oi.Price,
                                                        AdjustedPrice = oi.AdjustedPrice,
                                                        Tax = oi.Tax,
                                                        ExtendedPrice = oi.ExtendedPrice,
                                                        Adjustments = new List<GenericOrderedItem>(),
                                                        ExternalCode = oi.ExternalCode,
                                                        SentForPrepOn = oi.SentForPrepOn,
                                                        ButtonLabel = ((oi.ButtonLabel ?? "") == "" ? (itemName == "" ? oi.DisplayName : itemName) : oi.ButtonLabel)
                                                    };

                        var menu = _cacheManager.CALSAVOJson.CacheData.Menus.GetAllItems2().FirstOrDefault(m => m.MenuId == oi.MenuId); 

                        // A receipt prefix is applied only when the item's menu is cached and has
                        // a non-empty prefix.
                        if (menu != null && !String.IsNullOrEmpty(menu.ReceiptPrefix))
                        {
                            if (menuLocs.ToString() != "")
                            {
                                var menuLoc = menuLocs.FirstOrDefault(i => i.MenuId == oi.MenuId);
                                menuName = menuLoc != null ? menuLoc.Name : "";
                            }

                            // When the menu has a localized name, that name replaces the whole
                            // line name. Otherwise the prefix is put in front of the name; for
                            // example, prefix "Kids " and name "Burger" give "Kids Burger". The
                            // button label is always prefixed in this branch, and the localized
                            // menu name is never used for it.
                            printOrderItem.Name = (menuName == "" ? (menu.ReceiptPrefix + printOrderItem.Name) : menuName);
                            printOrderItem.ButtonLabel = (menu.ReceiptPrefix + printOrderItem.ButtonLabel);
                        }

                        // The null-conditional operator makes an item with no cached menu item
                        // fall back to an empty default list. Only defaults whose component is
                        // active are kept, sorted by category display order.
                        var menuItemComponentDefaults =
                            (_cacheManager.CALSAVOJson.CacheData.MenuItems.GetItemByMenuItemId2(oi.MenuItemId)?.MenuItemComponents.Where(o => o.IsDefault && o.Component.IsActive)
                                .OrderBy(o => o.Component.ComponentCategory.DisplayOrder).ToList() ?? new List<MenuItemComponent>());
                        // In expanded format, every default component in an Individual-display
                        // category that the order item does not contain is printed as "No " plus
                        // the component name. The second OrderBy becomes the primary sort, so
                        // these lines are grouped by category display order and then ordered by
                        // component display order within each category.
                        if (Common.Utils.ServerSystemSetting.PrintChecksInExpandedFormat)
                        {
                            // add missing default
                            menuItemComponentDefaults
                                .Where(o => o.Component.ComponentCategory.ComponentsDisplay == ComponentDefault.Individual)
                                .Where(o => !oi.Components.Select(i => i.ComponentId).Contains(o.Component.ComponentId))
                                .OrderBy(o => o.Component.DisplayOrder)
                                .OrderBy(i => i.Component.ComponentCategory.DisplayOrder)
                                .ToList()
                                .ForEach(o => printOrderItem.Components.Add(new Component { Name = "No " + o.Component.Name }));
                        }

                        var allServingOptions = _cacheManager.CALSAVOJson.CacheData.ServingOptions.GetAllItems();

                        // Ordered components are sorted by the component's display order first and
                        // by its category's display order second. This is the reverse of the
                        // priority used for the "No" lines above.
                        foreach (OrderItemComponent oic in oi.Components.OrderBy(o => o.ComponentReference.DisplayOrder).ThenBy(i => i.ComponentReference.ComponentCategory.DisplayOrder))
                        {
                            // A component gets a line in three cases: it is free and expanded
                            // format is on, it is priced and the priced-components setting is on,
                            // or its serving options carry a positive total price.
                            if ((Common.Utils.ServerSystemSetting.PrintChecksInExpandedFormat && oic.Price == 0) ||
                                (Common.Utils.ServerSystemSetting.PrintPricedComponentsAndServingOptions && oic.Price > 0) ||
                                oic.MenuItemComponentServingOptions.Sum(s => s.Price) > 0)
                            {
                                string componentName = "";

                                var cmp = _cacheManager.CALSAVOJson.CacheData.Components.GetItemByComponentId(oic.ComponentId);

                                // A default component in a category with a nonzero display mode is
                                // not printed when its name differs from the last stored name;
                                // that name is stored instead. If the same default name comes up
                                // again right away, the name matches, so the else branch runs and
                                // the component is printed.
                                if (cmp.ComponentCategory.ComponentsDisplay != 0 && menuItemComponentDefaults.Any(o => o.ComponentId == oic.ComponentId) && cmp.Name.Equals(parentComboItemName) == false)
                                {
                                    parentComboItemName = cmp.Name;
                                }
                                else
                                {
                                    if (compLocs.ToString() != "")
                                    {
                                        var compLoc = compLocs.Where(i => i.ComponentId == oic.ComponentId).FirstOrDefault();
                                        componentName = compLoc != null ? compLoc.Name : "";
                                    }

                                    // The price shown for a component adds up the component price,
                                    // all of its serving option prices, and the component price
                                    // multiplied by each option's positive percentage multiplier.
                                    // For example, a component at 1.00 with options priced 0.50
                                    // and 0 gives 1.50, and if one option has a multiplier of 0.25
                                    // the total becomes 1.75.
                                    decimal totalUneditableServingOptionPrice = oic.MenuItemComponentServingOptions.Sum(s => s.Price);

                                    foreach (OrderItemServingOption option in oic.MenuItemComponentServingOptions)
                                    {
                                        if (option.GetPercentageMultiplier() > 0)
                                        {
                                            totalUneditableServingOptionPrice += option.GetPercentageMultiplier() * oic.Price;
                                        }
                                    }

                                    // The {0:C} format uses the current culture's currency format.
                                    // A total of zero or less gives no price text.
                                    var priceString = oic.Price + totalUneditableServingOptionPrice > 0 ? string.Format(" {0:C}", oic.Price + totalUneditableServingOptionPrice) : string.Empty;
                                    // The price text is added to the component name only when
                                    // PrintPricedOption equals Hide. For any other value the name
                                    // is printed without a price.
                                    var price = Common.Utils.ServerSystemSetting.PrintPricedOption == PrintOptionEditPriceEnum.Hide ? priceString : string.Empty;

                                    var compName = ((cmp.ToString() != "" ? (componentName == "" ? cmp.Name : componentName) : string.Empty) + price);

                                    var opts = new List<GenericOrderedItem>();

                                    var cleanedUpServingOptions = ComposeServingOptions(oic.MenuItemComponentServingOptions, servOptLocs, allServingOptions);

                                    if (cleanedUpServingOptions.Any())
                                    {
                                        opts.AddRange(cleanedUpServingOptions.Select(o => new GenericOrderedItem { Name = o.Name, ExtendedPrice = o.Price }));
                                    }

                                    // ExtendedPrice stores only the component's own price, not the
                                    // serving option total that was used for the price text.
                                    printOrderItem.Components.Add(new Component { Name = compName, ExtendedPrice = oic.Price, ServingOptions = opts });
                                }
                            }
                        }

                        // Serving options chosen on the order item itself become extra component
                        // lines. Further down, the same options are also added to ServingOptions,
                        // by name only.
                        var cleanedUpOIServingOptions = ComposeServingOptions(oi.ServingOptions, servOptLocs, allServingOptions);
                        if (cleanedUpOIServingOptions.Any())
                        {
                            printOrderItem.Components.AddRange(cleanedUpOIServingOptions.Select(o => new Component { Name = o.Name, ExtendedPrice = o.Price }).ToList()
                                );
                        }

                        // Combo handling:
                        // Display components for the combo
                        var comboItems = new List<OrderItem>();
                        Combo parentCombo = null;
                        var applyComboAdjustmentsToParent = false;

                        // For a combo, the receipt line lists the combo's child items instead of
                        // its own components. Each child's tax is added to the parent line's tax.
                        if (oi.MenuItemType == MenuItemType.Combo)
                        {
                            printOrderItem.IsComboItem = true;
                            comboItems = orderItems.Where(childOi => childOi.ParentOrderItemId == oi.OrderItemId).ToList();
                            parentCombo = _cacheManager.Combos.FirstOrDefault(c => c.MenuItem.MenuItemId == oi.MenuItemId);
                            var comboAdjustmentReasonId = Guid.Empty;

                            if (parentCombo != null)
                            {
                                comboAdjustmentReasonId = parentCombo.AdjustmentReason.AdjustmentReasonId;
                                applyComboAdjustmentsToParent = parentCombo.ApplyAsMenuItemDiscounts;
                                // When the combo applies its adjustments as menu item discounts,
                                // the parent line shows the children's totals as one unit. For
                                // example, children with extended prices of 5.00 and 3.00 give a
                                // unit price and extended price of 8.00 with quantity 1.
                                if (applyComboAdjustmentsToParent)
                                {
                                    printOrderItem.AdjustedPrice = comboItems.Sum(childOi => childOi.AdjustedPrice);
                                    printOrderItem.ExtendedPrice = comboItems.Sum(o => o.ExtendedPrice);
                                    printOrderItem.UnitPrice = printOrderItem.ExtendedPrice;
                                    printOrderItem.Quantity = 1m;
                                }
                            }

                            // The components list is replaced here, so any component, "No" or
                            // serving option lines added earlier for the combo are discarded.
                            printOrderItem.Components = new List<Component>();

                            foreach (OrderItem child in comboItems)
                            {
                                var itemLoc = "";
                                if (itemLocs.ToString() != "")
                                {
                                    var childItemLoc = itemLocs.Where(i => i.MenuItemId == child.MenuItemId).FirstOrDefault();
                                    itemLoc = childItemLoc != null ? childItemLoc.Name : "";
                                }
                                var itemChildName = itemLoc == "" ? child.DisplayName : itemLoc;

                                // Only top-level child adjustments are listed. Any adjustment
                                // whose reason is the combo's own reason is left out. When no
                                // cached combo matched, the comparison value is Guid.Empty.
                                var ungroupedOrderAdjustment = child.OrderItemAdjustments.Where(oia => oia.ParentAdjustmentId == null && oia.AdjustmentReasonId != comboAdjustmentReasonId);
                                var comp = new Component
                                                    {
                                                        Name = itemChildName,
                                                        Quantity = (int)child.Quantity,
                                                        Id = child.MenuItemId,
                                                        IsComboComponent = true
                                                    };

                                // Each child adjustment name is wrapped in an HTML div with a left
                                // margin, so it prints indented beneath the child item.
                                const string itemAdjstmentFormat = "<div style='margin-left:10px;'>{0}</div>";

                                if (ungroupedOrderAdjustment.Count() > 0)
                                {
                                    foreach (var ungroupedAdjustment in ungroupedOrderAdjustment)
                                    {
                                        var adjReasonName = "";

                                        if (adjReasonLocs.ToString() != "")
                                        {
                                            var adjReasonLoc = adjReasonLocs.Where(i => i.AdjustmentReasonId == ungroupedAdjustment.AdjustmentReasonId).FirstOrDefault();
                                            adjReasonName = adjReasonLoc != null ? adjReasonLoc.Name : "";
                                        }

                                        // The applied amount is negated, so a discount of 1.00
                                        // shows as -1.00.
                                        var adjustment = new GenericOrderedItem
                                        {
                                            Name = string.Format(itemAdjstmentFormat, adjReasonName==""? ungroupedAdjustment.AdjustmentReasonDescription : adjReasonName),
                                            UnitPrice = -ungroupedAdjustment.ExtendedAppliedAdjustmentAmount
                                        };

                                        comp.Adjustments.Add(adjustment);
                                    }
                                }

                                printOrderItem.Components.Add(comp);
                                printOrderItem.Tax += child.Tax;
                            }
                        }

                        // Weight pricing is used only when both a positive weight and a unit label
                        // are present. The weight check also stops the division below from
                        // dividing by zero.
                        if (oi.Weight > 0 && !String.IsNullOrEmpty(oi.WeightUnitOfMeasure))
                        {
                            printOrderItem.Weight = new Weight
                                                        {
                                                            Value = oi.Weight,
                                                            UnitOfMeasureLabel = oi.WeightUnitOfMeasure
                                                        };
                            // The unit price becomes a price per unit of weight; for example, a
                            // price of 6.00 at weight 1.5 gives 4.00.
                            printOrderItem.UnitPrice = oi.Price/oi.Weight;
                        }

                        if (oi.ServingOptions != null && oi.ServingOptions.Count > 0)
                        {
                            printOrderItem.ServingOptions.AddRange(
                                    oi.ServingOptions.Select(
                                        oiso => new GenericOrderedItem
                                                    {
                                                        Name = oiso.Name,
                                                    }));
                        }

                        if (oi.GiftCardTransaction != null && oi.GiftCardTransaction.GiftCardInfo != null)
                        {
                            printOrderItem.GiftCardTransaction = new List<OrderedItem>();
                            // Only the text before the first '=' is kept. A card number with no
                            // '=' is used whole.
                            var cardNumber = oi.GiftCardTransaction.GiftCardInfo.CardNumber.Split(new char[] { '=' })[0];

                            var giftCardInfo = new GenericOrderedItem
                                                        {
                                                            Name = string.Format(ToLocalization("CardNumberShort", ReceiptTextResource.CardNumberShort, languageId) + ": {0}",
                                                                                 cardNumber)
                                                        };
                            printOrderItem.GiftCardTransaction.Add(giftCardInfo);

                            // The balance line is added only on the PrintContentPage2 and
                            // PrintContentPage3 formats. It is not added when the item is itself a
                            // gift card sale or load.
                            if (receiptFormat == GuestReceiptPrintFormat.PrintContentPage3 ||
                                receiptFormat == GuestReceiptPrintFormat.PrintContentPage2)
                            {
                                if (oi.MenuItemType != MenuItemType.GiftCardSale &&
                                    oi.MenuItemType != MenuItemType.GiftCardLoad)
                                {
                                    var balanceInfo = new GenericOrderedItem
                                                        {
                                                            Name =
                                                                string.Format(
                                                                      ToLocalization("GIFT_CARD_BALANCE", ReceiptTextResource.GIFT_CARD_BALANCE, languageId) + ": {0}",
                                                                      oi.GiftCardTransaction.GiftCardInfo.Balance.ToString("c"))
                                                        };
                                    printOrderItem.GiftCardTransaction.Add(balanceInfo);
                                }
                            }

                            // The transaction number is printed on every format except
                            // PrintContentPage3.
                            if (receiptFormat != GuestReceiptPrintFormat.PrintContentPage3)
                            {
                                var tranNumInfo = new GenericOrderedItem
                                                    {
                                                        Name =
                                                            string.Format(ToLocalization("TransNumberShort", ReceiptTextResource.TransNumberShort, languageId) + ": {0}", oi.GiftCardTransaction.TransactionNumber)
                                                    };
                                printOrderItem.GiftCardTransaction.Add(tranNumInfo);
                            }
                        }

                        if (oi.OrderItemAdjustments.Count > 0)
                        {
                            // Adjustments whose reason belongs to any cached combo are left out,
                            // and so are grouped child adjustments. Only top-level adjustments
                            // print on the item line.
                            foreach (OrderAdjustment oia in oi.OrderItemAdjustments.Where(oia => !comboAdjustmentIds.Contains(oia.AdjustmentReasonId) && oia.ParentAdjustmentId == null))
                            {
                                var adjReasonName = "";

                                var adjReasonPrice = -oia.ExtendedAppliedAdjustmentAmount;
                                // For a combo that applies its discounts to the parent, the amount
                                // shown is the sum of the children's adjustments that have the
                                // same reason and point to this adjustment as their parent. For
                                // example, child amounts of 0.50 and 0.25 show as -0.75.
                                if (oi.MenuItemType == MenuItemType.Combo && applyComboAdjustmentsToParent)
                                {
                                    adjReasonPrice = -comboItems.SelectMany(c => c.OrderItemAdjustments, (c, a) => new { c, a }).Where(a => a.a.AdjustmentReasonId == oia.AdjustmentReasonId && a.a.ParentAdjustmentId == oia.AdjustmentId).Sum(a => a.a.ExtendedAppliedAdjustmentAmount);
                                }

                                if (adjReasonLocs.ToString() != "")
                                {
                                    var adjReasonLoc = adjReasonLocs.Where(i => i.AdjustmentReasonId == oia.AdjustmentReasonId).FirstOrDefault();
                                    adjReasonName = adjReasonLoc != null ? adjReasonLoc.Name : "";
                                }

                                var adjustment = new GenericOrderedItem
                                {
                                    Id = oia.AdjustmentReasonId,
                                    Quantity = 1,
                                    Name = (adjReasonName == "" ? oia.AdjustmentReasonDescription : adjReasonName),
                                    UnitPrice = adjReasonPrice,
                                    IsTaxExempt = oia.TaxExempt,
                                    ParentId = oia.ParentAdjustmentId
                                };

                                printOrderItem.Adjustments.Add(adjustment);
                            }
                        }

                        printOrderItems.Add(printOrderItem);
                    }
                }
            }

            // When consolidation of like items is enabled, the finished list goes through the
            // organizer with the ConsolidateLikeItems and UniqueByPrice options. Its result is
            // returned in place of the list that was built.
            if (Common.Utils.ServerSystemSetting.GuestReceiptConsolidateLikeItems)
            {
                var organizer = new Helper.OrderedItemOrganizer(Helper.ItemOrganizerOptions.ConsolidateLikeItems | Helper.ItemOrganizerOptions.UniqueByPrice);
                return organizer.GetItemListForOutput(printOrderItems);
            }

            return printOrderItems;
        }


        #endregion
    }
}
