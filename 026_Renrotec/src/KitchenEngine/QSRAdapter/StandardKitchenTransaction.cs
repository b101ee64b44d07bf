/*
 * Turns order items into kitchen item lines for a standard kitchen transaction and appends them to
 * the inherited kitchenItems list. The list overload passes each item to the single-item overload.
 * That overload may split the item's quantity into copies, looks up its menu item, and skips items
 * carrying excluded adjustment reasons. It then builds an Item numbered from the shared itemIndex
 * counter, followed by takeout tags, serving options, components, guest name and memos, which all
 * reuse that item's department and number. Any exception is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.Configuration;
using Renrotec.QSRLibrary.Data;
using CyvoFen.Toolbox;
using System.Linq;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using log4net;
using OrderType = Renrotec.DAL.DTO.OrderType;
using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;

namespace Renrotec.KitchenEngine.QSRAdapter
{
    public class StandardKitchenTransaction : KitchenTransaction
    {
        /// <summary>
        /// The singleton cache is read only to decide whether a menu item has a prep category
        /// entry.
        /// </summary>
        private readonly CacheManager _cacheManager = CacheManager.Instance;
        private static readonly ILog Log = LogManager.GetLogger("QSR.Kitchen");

        public StandardKitchenTransaction(OrderEntryConfiguration configuration, OrderType orderType, QSRLibrary.Data.KitchenCheck c, KitchenSystem ks)
            : base(configuration, orderType, c, ks)
        {
        }

        /// <summary>
        /// Items are handled in list order, so their item numbers follow that order. If one item
        /// throws, the remaining items are not processed, but lines already added stay in
        /// kitchenItems.
        /// </summary>
        public override void AddItem(List<OrderItem> list)
        {
            foreach (OrderItem oi in list)
            {
                AddItem(oi);
            }
        }

        public override void AddItem(OrderItem orderitem)
        {
            try
            {
                List<OrderItem> itemList = new List<OrderItem>();

                //If suppress sameitem consolidation is set,
                //split each order item quantity into a separate order item
                if (!kitchenSystem.OutputConfiguration.ConsolidateLikeItems && orderitem.Quantity > 1)
                {
                    // With consolidation off, a quantity of 3 becomes three copies of quantity 1,
                    // and each copy later gets its own item number and its own child lines.
                    for (int j = 0; j < orderitem.Quantity; j++)
                    {
                        OrderItem tempOrderItem = new OrderItem();
                        tempOrderItem = orderitem.Copy();
                        tempOrderItem.Quantity = 1;
                        itemList.Add(tempOrderItem);
                    }
                }
                else
                    itemList.Add(orderitem);

                foreach (OrderItem oi in itemList)
                {
                    // The priority is resolved once per copy and passed to every child line, so
                    // all lines for one item share the same priority.
                    int itemPriorityLevel = GetQsrValueForPriorityLevel(oi.KitchenPriorityLevel);

                    MenuItem mi;
                    // An item whose menu id is not in the menu is skipped silently and does not
                    // use up an item number.
                    if (ek.Menu.MenuItems.TryGetValue(oi.MenuItemId, out mi))
                    {
                        // The set combines order-level and giveaway reason ids and is rebuilt for
                        // each item. If either adjustment type is missing from the dictionary, the
                        // indexer throws, and the catch block below logs and rethrows.
                        HashSet<Guid> doNotSendAdjustmentReasonIds = (ek.Definitions.AdjustmentReasonsByType[AdjustmentType.ORDER_LEVEL].Concat(ek.Definitions.AdjustmentReasonsByType[AdjustmentType.ITEM_GIVEAWAY])).Select(ar => ar.AdjustmentReasonId).ToHashSet();

                        // A single adjustment with one of these reasons keeps the whole item,
                        // including all its child lines, out of the kitchen output.
                        if (!oi.OrderItemAdjustments.Any(oia => doNotSendAdjustmentReasonIds.Contains(oia.AdjustmentReasonId)))
                        {
                            // itemIndex++ gives this item the counter's current value and then
                            // advances it, so each child line added below refers back to this
                            // number. IsPrepCategorySet scans every cached prep category entry for
                            // each item.
                            Item i = new Item
                                         {
                                             Type = ItemTypes.FoodItem,
                                             ItemNumber = itemIndex++,
                                             ParentItemNumber = 0,
                                             Quantity = (int)oi.Quantity,
                                             PriorityValue = itemPriorityLevel,
                                             Seat = oi.SeatNumber ?? 0,
                                             Category = CATEGORY,
                                             IsPrepCategorySet =
                                                 _cacheManager.CALSAVOJson.CacheData.MenuItemPrepCategories.GetAllItems()
                                                      .Any(pc => pc.MenuItemId == oi.MenuItemId)
                                         };

                            // Without a prep category, IdealCookTime keeps the value set at
                            // construction.
                            if (mi.PrepCategory != null)
                            {
                                i.IdealCookTime = GetMenuItemIdealCookTime(oi, mi);
                            }

                            // Every later child line uses this department value, so it must be set
                            // before them.
                            i.Department = Check.CheckInfo.DestinationId;
                            // FillOrderItemInfo receives i by ref, so it runs before i is wrapped
                            // in a KitchenItem.
                            FillOrderItemInfo(mi, oi, ref i);
                            KitchenItem j = new KitchenItem(KitchenCheckNumber, i) { CheckNumber = KitchenCheckNumber, ItemInfo = i };
                            kitchenItems.Add(j);

                            // A takeout tag is added when either the item itself or the whole
                            // check is takeout.
                            if (oi.OrderType == OrderType.Takeout || CheckOrderType == OrderType.Takeout)
                            {
                                AddItemTakeoutTag(i.Department, i.ItemNumber, itemPriorityLevel, "(Takeout)");
                            }

                            if (oi.ServingOptions != null)
                            {
                                foreach (OrderItemServingOption os in oi.ServingOptions)
                                {
                                    AddServingOption(ServingOptionLevel.MenuItemLevel, i.Department, i.ItemNumber, itemPriorityLevel, os, i.Seat);
                                }
                            }

                            // This branch runs only when IsBYO is explicitly false. A null IsBYO
                            // is treated the same as true and goes to the BYO branch.
                            if (mi.IsBYO != null && !mi.IsBYO.Value)
                            {
                                // An item with non-standard components sends the order's own
                                // components. Otherwise it sends the menu item's standard kitchen
                                // components from QSRItem.
                                if (new QSRItem(ek, oi, true).HasNonStandardComponents())
                                {
                                    // Items with placements are split into components by
                                    // ExtractByoComponents, not by the category-sorted loop below.
                                    if (oi.NumberOfPlacements > 0)
                                    {
                                        ExtractByoComponents(oi, i);
                                    }
                                    else
                                    {
                                        // Sorting by category keeps related components next to
                                        // each other in the kitchen output.
                                        OrderItemComponentSorter comps = new OrderItemComponentSorter(ek, oi.Components);
                                        foreach (OrderItemComponent c in comps.GetListSortedByCategory())
                                        {
                                            AddItemComponent(i.Department, i.ItemNumber, itemPriorityLevel, c, i.Seat);
                                        }
                                    }
                                }
                                else
                                {
                                    QSRItemComponentSorter qsrComps = new QSRItemComponentSorter(new QSRItem(ek, oi, true).GetKitchenComponents());
                                    foreach (QSRItemComponent c in qsrComps.GetListSortedByCategory())
                                    {
                                        AddItemComponent(i.Department, i.ItemNumber, itemPriorityLevel, c, i.Seat);
                                    }
                                }
                            }
                            else //BYO
                            {
                                // BYO items use the same placement or sorted-component choice as
                                // non-standard items above.
                                if (oi.NumberOfPlacements > 0)
                                {
                                    ExtractByoComponents(oi, i);
                                }
                                else
                                {
                                    OrderItemComponentSorter comps = new OrderItemComponentSorter(ek, oi.Components);
                                    foreach (OrderItemComponent c in comps.GetListSortedByCategory())
                                    {
                                        AddItemComponent(i.Department, i.ItemNumber, itemPriorityLevel, c, i.Seat);
                                    }
                                }
                            }

                            // The guest name line is added only when the name is neither null nor
                            // empty.
                            if (!string.IsNullOrEmpty(oi.GuestName))
                            {
                                AddGuestName(i.Department, i.ItemNumber, itemPriorityLevel, oi.GuestName, i.Seat);
                            }

                            // Each memo becomes its own line under this item, in list order.
                            if (oi.Memos != null && oi.Memos.Count > 0)
                            {
                                foreach (string memo in oi.Memos)
                                {
                                    AddMemo(i.Department, i.ItemNumber, itemPriorityLevel, memo, i.Seat);
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // A bare throw keeps the original stack trace for callers, and lines added before
                // the failure stay in kitchenItems.
                Log.Error(e);
                throw;
            }
        }
    }
}
