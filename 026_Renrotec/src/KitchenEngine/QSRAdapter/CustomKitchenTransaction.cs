/*
 * Turns order items into kitchen output by overriding the transaction's AddItem. Each order item
 * may be split into single-quantity copies and is looked up in the menu configuration. It is
 * skipped if any of its adjustments carries a void or return reason. Otherwise it is emitted as a
 * food item, followed by its takeout tag, serving options, components, guest name and memos, all
 * keyed to the same department and item number. Item numbers come from a counter that persists
 * across calls, so the order of AddItem calls fixes the numbering.
 */
namespace Renrotec.KitchenEngine.QSRAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.DAL;
    using Renrotec.DAL.Configuration;
    using Renrotec.DAL.DTO;
    using Renrotec.DAL.DTO.MenuItems;
    using Renrotec.DAL.DTO.OrderItems;
    using Renrotec.QSRLibrary.Data;
    using Renrotec.CacheManagement;
    using log4net;
    using CyvoFen.Toolbox;
    using Renrotec.CacheManagement.CALSAVOJsonDAL;
    using OrderType = Renrotec.DAL.DTO.OrderType;
    using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
    using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;

    public class CustomKitchenTransaction : KitchenTransaction
	{
        private readonly CacheManager _cacheManager = CacheManager.Instance;
		private static readonly ILog Log = LogManager.GetLogger("QSR.Kitchen");
		/// <summary>
		/// Kept here as well as passed to the base constructor, so this class can read the menu and
		/// the adjustment definitions.
		/// </summary>
		protected readonly OrderEntryConfiguration _configuration;
		
		public CustomKitchenTransaction(OrderEntryConfiguration configuration, OrderType orderType, KitchenCheck c, KitchenSystem ks) : base(configuration, orderType, c, ks)
		{
			_configuration = configuration;
		}


        /// <summary>
        /// Hands each entry to the single-item overload in list order, so items receive ascending
        /// item numbers in that order.
        /// </summary>
        public override void AddItem(List<OrderItem> list)
        {
            foreach (var item in list)
            {
                AddItem(item);
            }

        }


        public override void AddItem(OrderItem orderitem)
        {
            try
            {
                var orderItems = new List<OrderItem>();

                // With consolidation off, an item of quantity 3 becomes three copies of quantity
                // 1, each with its own item number and child lines; otherwise the item is sent
                // once with its full quantity.
                if (!kitchenSystem.OutputConfiguration.ConsolidateLikeItems && orderitem.Quantity > 1)
                {
                    for (var i = 0; i < orderitem.Quantity; i++)
                    {
                        var orderItemNew = new OrderItem();
                        orderItemNew = orderitem.Copy();

                        orderItemNew.Quantity = 1;

                        orderItems.Add(orderItemNew);
                    }
                }
                else
                {
                    orderItems.Add(orderitem);
                }


                foreach (var oi in orderItems)
                {
                    // Computed once per copy and reused for the item and every child line, so they
                    // all share one priority.
                    var qsrItemPriorityValue = GetQsrValueForPriorityLevel(oi.KitchenPriorityLevel);

                    //grab our item from the configuration that contains the item menu stuff
                    MenuItem menuItem;
                    // An item whose menu item id is not in the configured menu produces no output
                    // and no error.
                    if (_configuration.Menu.MenuItems.TryGetValue(oi.MenuItemId, out menuItem))
                    {
                        //the items on the order that we don't want to send to the kitchen
                        var doNotSendAdjustmentReasonIds = _configuration.Definitions.AdjustmentReasonsByType[AdjustmentType.Void].Concat(_configuration.Definitions.AdjustmentReasonsByType[AdjustmentType.Return])
                            .Select(ar => ar.AdjustmentReasonId)
                            .ToHashSet();

                        //don't send voids or returns to the kitchen
                        if (!oi.OrderItemAdjustments.Any(oia => doNotSendAdjustmentReasonIds.Contains(oia.AdjustmentReasonId)))
                        {
                            // itemIndex is read and then advanced, so this item takes the current
                            // number and the next emitted item gets the following one.
                            // IsPrepCategorySet is true when any cached prep category entry refers
                            // to this menu item id.
                            var mi = new Item
                            {
                                Type = ItemTypes.FoodItem,
                                ItemNumber = itemIndex++,
                                ParentItemNumber = 0,
                                Quantity = (int)oi.Quantity,
                                PriorityValue = qsrItemPriorityValue,
                                Seat = oi.SeatNumber ?? 0,
                                Category = CATEGORY,
                                IsPrepCategorySet = _cacheManager.CALSAVOJson.CacheData.MenuItemPrepCategories.GetAllItems().Any(pc => pc.MenuItemId == oi.MenuItemId)
                            };

                            // Ideal cook time is only set when the menu item has a prep category.
                            if (menuItem.PrepCategory != null)
                            {
                                mi.IdealCookTime = GetMenuItemIdealCookTime(oi, menuItem);
                            }

                            mi.Department = Check.CheckInfo.DestinationId;

                            // Passed by ref after the department is assigned, so the helper sees
                            // the department and may change or replace mi before it is wrapped
                            // below.
                            FillOrderItemInfo(menuItem, oi, ref mi);

                            var ki = new KitchenItem(KitchenCheckNumber, mi) { CheckNumber = KitchenCheckNumber, ItemInfo = mi };

                            kitchenItems.Add(ki);

                            // The tag is added when either the item's own order type or the
                            // check's order type is Takeout.
                            if (oi.OrderType == Renrotec.DAL.DTO.OrderType.Takeout || CheckOrderType == Renrotec.DAL.DTO.OrderType.Takeout)
                            {
                                AddItemTakeoutTag(mi.Department, mi.ItemNumber, qsrItemPriorityValue, "(Takeout)");
                            }

                            //add in serving options, TU will know what to do
                            if (oi.ServingOptions != null)
                            {
                                foreach (var so in oi.ServingOptions)
                                {
                                    AddServingOption(ServingOptionLevel.MenuItemLevel, mi.Department, mi.ItemNumber, qsrItemPriorityValue, so, mi.Seat);
                                }
                            }

                            // ++++++++++++++++++++++++++++++++
                            // Components
                            var components = new QSRItem(_configuration, oi, true);
                            // Only the printable components of the QSRItem built from this order
                            // item are emitted.
                            var printableComponents = components.GetPrintableComponents();

                            if (printableComponents != null && printableComponents.Count > 0)
                            {
                                // A positive placement count sends components through the
                                // build-your-own path; otherwise they are emitted in the order the
                                // category sorter returns.
                                if (oi.NumberOfPlacements > 0) //byo item
                                {
                                    ExtractByoComponents(oi, mi, printableComponents);
                                }
                                else //non-byo
                                {
                                    var sorter = new QSRItemComponentSorter(printableComponents);

                                    foreach (var component in sorter.GetListSortedByCategory())
                                    {
                                        AddItemComponent(mi.Department, mi.ItemNumber, qsrItemPriorityValue,
                                            component,
                                            mi.Seat);
                                    }
                                }
                            }

                            // ++++++++++++++++++++++++++++++++
                            // GuestName
                            if (!string.IsNullOrEmpty(oi.GuestName))
                            {
                                // Guest name and memo lines reuse the item's department, number,
                                // priority and seat, which ties them to this item.
                                AddGuestName(mi.Department, mi.ItemNumber, qsrItemPriorityValue, oi.GuestName, mi.Seat);
                            }

                            // ++++++++++++++++++++++++++++++++
                            // Memos
                            if (oi.Memos != null && oi.Memos.Count > 0)
                            {
                                foreach (var memo in oi.Memos)
                                {
                                    AddMemo(mi.Department, mi.ItemNumber, qsrItemPriorityValue, memo, mi.Seat);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Rethrows the original exception with its stack trace after logging, so callers
                // still see the failure; items queued before the failure stay in kitchenItems.
                throw;
            }
        }
    }
}
