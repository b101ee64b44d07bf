/*
 * Turns a check's order items into kitchen tickets. SendFromLocation resolves the check's location
 * into display mode, table and destination values on KitchenSystemData. Send then drops items that
 * are already sent, deleted or voided, builds a KitchenTransactionDetail and passes the remaining
 * items through ProcessTransaction. ProcessTransaction sends once to the kitchen system and, for
 * LogicControls, QSR and FreshKDS, again through the printing system, then stamps SentForPrepOn,
 * the marker later calls use to tell sent items from unsent ones. DeleteItems sends a delete
 * ticket only for items that already carry that marker, and every Send and Close runs under one
 * static lock.
 */
namespace Renrotec.KitchenEngine.KitchenManagement
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Renrotec.CacheManagement;
    using Renrotec.CacheManagement.CALSAVOJsonDAL;
    using Renrotec.Common.Utils;
    using Renrotec.DAL;
    using Renrotec.DAL.Configuration;
    using Renrotec.DAL.DTO;
    using Renrotec.DAL.DTO.OrderItems;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.KitchenEngine.Interfaces;
    using Renrotec.TransactionManagement;

    using KitchenDisplayMode = Renrotec.DAL.DTO.KitchenDisplayMode;
    using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
    using MenuItemType = Renrotec.DAL.DTO.MenuItemType;

    #endregion

    public class KitchenManager
    {
        #region Statics

        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Static, so Send and Close of kitchen and printer transactions are serialized across
        /// every KitchenManager instance in the process, not only within one.
        /// </summary>
        private static readonly object _qsrPrintingLock = new object();

        #endregion

        #region Fields

        /// <summary>
        /// Supplies the location, order type and adjustment reason lookups used below when routing
        /// and filtering items.
        /// </summary>
        private ICacheManager _cacheManager;

        private readonly IKitchenSystem _kitchenSystem;

        private readonly IKitchenPrintingSystem _printers;

        #endregion

        #region Constructors and Destructors

        public KitchenManager(IKitchenSystem kitchenSystem, IKitchenPrintingSystem printerSystem, ICacheManager cacheManager)
        {
            this._kitchenSystem = kitchenSystem;
            this._printers = printerSystem;
            _cacheManager = cacheManager;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Sends a kitchen ticket for the check's source location.
        /// </summary>
        /// <param name="configuration">
        /// The Order Entry Configuration
        /// </param>
        /// <param name="data">
        /// The kitchen data.
        /// </param>
        public void SendFromLocation(OrderEntryConfiguration configuration, KitchenSystemData data)
        {
            // Looks up the check's source location together with its area; the area supplies the
            // destination id, display mode and name used below.
            var location =
                _cacheManager.CALSAVOJson.CacheData.Locations.GetItemWithAreaByLocationId(
                    data.Check.SourceLocationId);
            if(location == null)
            {
                Log.ErrorFormat("Did not find location SourceLocationId={0}",data.Check.SourceLocationId);
                throw new ApplicationException("Did not find location");
            }
            int destinationId;
            // Only logs a warning; the send goes on whether or not this condition holds.
            if (location.ExternalCode == null
                && location.Area != null && location.Area.KitchenDisplayMode != null
                && location.Area.KitchenDisplayMode.EnumName != null
                && string.Equals(location.Area.KitchenDisplayMode.EnumName, KitchenDisplayMode.TableNumberKitchenDisplayMode.ToString(), StringComparison.CurrentCultureIgnoreCase)
                && _kitchenSystem.KitchenSystemType == KitchenSystemTypeEnum.QSR)
            {
                Log.WarnFormat("Location Configuration: External Code is null, QSR kitchen integration will fail for Location: {0} LocationId: {1}",
                    location.Name, location.LocationId);
            }

            // The default destination is the area's external code, or 0 when it has none; the
            // order-type branch below may replace it.
            destinationId = location.Area.ExternalCode ?? 0;

            // Decides between table-number and check-number display and the number to show; see
            // GetTableDetails.
            var table = this.GetTableDetails(location, data.Check.CheckNumber);
            var mode = table.DisplayMode;

            var destinationModeId = location.Area.Name;

            // A fixed identifier compared with the area's destination display mode; when they
            // match, the ticket is routed by the check's order type instead of by area.
            Guid areaModeId = new Guid("EF478BC2-A27C-4515-AA98-2400958DDACA");
            if (location.Area.KitchenDestinationDisplayModeId != null &&
                location.Area.KitchenDestinationDisplayModeId == areaModeId)
            {
                destinationModeId = data.Check.OrderType.ToString();

                // Example: if the cached order type whose EnumValue equals the check's order type
                // has ExternalCode 12, the destination is 12; if no such type is cached or its
                // code is null, it is 0. With the setting off, the destination is the enum's
                // integer value.
                if (ServerSystemSetting.KitchenUseExternalCodeForOrderType)
                {
                    destinationId = _cacheManager.CALSAVOJson.CacheData.OrderTypes.GetAllItems().FirstOrDefault(o => o.EnumValue == (int)data.Check.OrderType)?.ExternalCode ?? 0;
                }
                else
                {
                    destinationId = (int)data.Check.OrderType;
                }
            }

            // set the details for the ktd

            data.Mode = mode;
            data.TableNumber = table.TableId; // number that should show on ticket as "Table"
            // use destinationid for what number should show as "position" on KDS
            data.TableDescription = location.TableNumber; // description of the "Table" such as "table A7"

            data.DestinationId = destinationId;
            data.CheckDestinationName = destinationModeId;
            data.DestinationModeId = location.Area.KitchenDestinationDisplayModeId;

            // Send reads the Mode, TableNumber, DestinationId and destination fields set above, so
            // they must be filled in before this call.
            this.Send(configuration, data);
        }

        /// <summary>
        /// Sends only the check's unsent items. It throws ArgumentNullException when Check is null,
        /// does nothing when the check has no items, and logs a warning when no item is left after
        /// filtering.
        /// </summary>
        public void Send(OrderEntryConfiguration configuration, KitchenSystemData data)
        {
            if (data.Check == null)
            {
                throw new ArgumentNullException("check");
            }

            try
            {
                if (data.Check.OrderItemListCount > 0)
                {
                    // Filter the unsent item selection based on actual unsent items - then assign them to a new list
                    List<OrderItem> unsent = new List<OrderItem>();
                    // Ids of the adjustment reasons of type VoidItem; an item that carries one of
                    // these, or whose parent does, is left off the ticket.
                    var voidReasons =
                        _cacheManager.AdjustmentReasons.Where(ar => ar.AdjustmentType == AdjustmentType.VoidItem)
                            .Select(ar => ar.AdjustmentReasonId)
                            .ToList();
                    foreach (var oi in data.Check.GetOrderItemList())
                    {
                        // A set SentForPrepOn marks an item as already sent, which keeps an item
                        // from being sent twice.
                        if (!oi.SentForPrepOn.HasValue)
                        {
                            // A deleted item that was never sent is stamped as sent and skipped,
                            // so it never reaches the kitchen and is not looked at again on later
                            // sends.
                            if (oi.TransactionType == OrderTransactionType.Deletion)
                            {
                                oi.SentForPrepOn = DateTime.Now;
                                continue;
                            }
                            // A voided item is skipped without a stamp, so it goes through this
                            // filter again on every later send.
                            if (oi.OrderItemAdjustments != null
                                && oi.OrderItemAdjustments.Any(oia => voidReasons.Contains(oia.AdjustmentReasonId)))
                            {
                                continue;
                            }
                            // A child item is skipped when its parent in the same check is voided;
                            // if the parent cannot be found, the child is kept.
                            if (oi.ParentOrderItemId != null)
                            {
                                var parentMi =
                                    data.Check.GetOrderItemList()
                                        .Where(c => c.OrderItemId == oi.ParentOrderItemId)
                                        .FirstOrDefault();
                                if (parentMi != null)
                                {
                                    if (parentMi.OrderItemAdjustments != null
                                        && parentMi.OrderItemAdjustments.Any(oia => voidReasons.Contains(oia.AdjustmentReasonId)))
                                    {
                                        continue;
                                    }
                                }
                            }
                            if (oi.ExpediteDetails != null)
                            {
                                // An expedited item gets the largest possible priority value,
                                // int.MaxValue cast to KitchenPriority.
                                oi.KitchenPriorityLevel = (KitchenPriority)int.MaxValue;
                            }

                            // Guards against the item list yielding the same item twice: a repeat
                            // is logged and dropped. A first occurrence takes the device printer
                            // from the data before it is queued.
                            if (!unsent.Contains(oi))
                            {
                                oi.itemPrinter = data.devicePrinter;
                                unsent.Add(oi);
                            }
                            else
                            {
                                Log.ErrorFormat("Tried to add the same item twice to the kitchen. Log for visibility: CheckId {0}, # {1}, OrderItemId {2}", 
                                    data.Check.CheckId, 
                                    data.Check.CheckNumber, 
                                    oi.OrderItemId);
                            }
                        }
                    }

                    if (unsent.Any())
                    {
                        // Example: a null CheckNumber becomes 0 here and is then replaced by a
                        // generated number; for QSR, a generated number replaces even a real check
                        // number.
                        var checkNumber = data.Check.CheckNumber ?? 0;
                        if (this._kitchenSystem.KitchenSystemType == KitchenSystemTypeEnum.QSR || checkNumber == 0)
                        {
                            // we may not have a check number yet, or for QSR, NumberGeneratorService will return an incremental id
                            checkNumber = NumberGeneratorService.GetNextNumber(NumberSequenceRange.Check);
                        }

                        // The two debug messages differ only in whether TableNumber is labelled as
                        // a table or as a check.
                        if (data.Mode == KitchenDisplayMode.TableNumberKitchenDisplayMode)
                        {
                            Log.DebugFormat("Kitchen Check: {0} for Table: {1} in Area {2} - Type = {3}, Guest = [ {4} ]", checkNumber, data.TableNumber, data.DestinationId, data.Check.OrderType, data.Check.GuestName);
                        }
                        else
                        {
                            Log.DebugFormat("Kitchen Check: {0} for Check: {1} in Area {2} - Type = {3}, Guest = [ {4} ]", checkNumber, data.TableNumber, data.DestinationId, data.Check.OrderType, data.Check.GuestName);
                        }

                        try
                        {
                            // Evaluated before ProcessTransaction stamps the current items, so it
                            // counts only items stamped earlier, including deletions stamped in
                            // the filter loop above; true makes the ticket Modify instead of
                            // NewTransaction.
                            var hasPreviouslySentOrderItems = data.Check.OrderItems.Any(oi => oi.SentForPrepOn != null);

                            var ktd = new KitchenTransactionDetail
                                          {
                                              TransactionType =
                                                  hasPreviouslySentOrderItems
                                                      ? KitchenTransactionType.Modify
                                                      : KitchenTransactionType.NewTransaction,
                                              PickUpTime = data.PickUpTime,
                                              Number = checkNumber, // occasionally data.Check.CheckNumber is null
                                              CheckOrderType = data.Check.OrderType,
                                              Terminal = 1, // don't care?
                                              DestinationId = data.DestinationId,
                                              Table = data.TableNumber,
                                              GuestName = data.Check.GuestName,
                                              GuestPhoneNumber = data.GuestPhoneNumber,
                                              CheckNumber = data.Check.CheckNumber,
                                              SubmitToKitchenCount =
                                                  data.Check.SubmitToKitchenCount,
                                              NumberInParty = data.Check.NumberInParty,
                                              CheckDestinationName = data.CheckDestinationName,
                                              TableNumber = data.TableDescription,
                                              ServerNames = data.SessionOwnerNames,
                                              FooterNotes = data.FooterNote,
                                              GuestIdentifier = data.GuestIdentifier,
                                              CourseItems = GetCourseList(data),
                                              Memo = data.Check.Memo,
                                              Mode =
                                                  data.Mode,
                                              DestinationModeId = data.DestinationModeId,
                                              CourseNumber = data.Check.CourseNumber
                                          };
                            // Set-menu items are kept off the ticket and out of
                            // ProcessTransaction's stamping; the loop below stamps them instead.
                            List<OrderItem> processedUnsent = unsent.Where(o => o.MenuItemType != MenuItemType.SetMenu).ToList();
                            this.ProcessTransaction(configuration, ktd, processedUnsent);
                            // The list is read again after ProcessTransaction, so children stamped
                            // just now count as sent.
                            var orderItems = data.Check.GetOrderItemList();
                            var comboItems =
                                orderItems.Where(
                                    o => o.MenuItemType == MenuItemType.SetMenu && !o.SentForPrepOn.HasValue);
                            foreach (var comboItem in comboItems)
                            {
                                var childItems = orderItems.Where(c => c.ParentOrderItemId == comboItem.OrderItemId);
                                // A set menu is marked sent once every child is, taking the latest
                                // child timestamp: children sent at t1 and a later t2 give the
                                // combo t2. With no children, All is true but Max yields null, so
                                // the combo stays unsent.
                                if(childItems.All(o=>o.SentForPrepOn.HasValue))
                                {
                                    comboItem.SentForPrepOn = childItems.Max(o => o.SentForPrepOn);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logged here and rethrown; the outer catch logs the same exception
                            // again before rethrowing it.
                            Log.Error(ex);
                            throw;
                        }
                    }
                    else
                    {
                        Log.WarnFormat("Check #{0} does not have any unsent order items.", data.Check.CheckNumber ?? 0);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Collects course groupings from meal courses not yet submitted. Course items that share
        /// the same CourseOrder and CourseId are merged into one CourseItem whose OrderItemIds are
        /// concatenated, and the name comes from the last match. Example: two entries (order 1, id
        /// A) with ids [x] and [y] give one CourseItem with [x, y].
        /// </summary>
        private List<CourseItem> GetCourseList(KitchenSystemData data)
        {
            var list = new List<CourseItem>();
            // The query is lazy, so it runs again for each distinct pair below and reads
            // MealCourses as they are at that moment.
            var result = from o in data.Check.MealCourses where o.SubmittedToKitchen == false from oi in o.CourseItems select oi;
            foreach (var course in result.Select(o => new {o.CourseOrder, o.CourseId}).Distinct())
            {
                var groupingresutls = result.Where(o => o.CourseOrder.Equals(course.CourseOrder) && o.CourseId.Equals(course.CourseId));
                if (groupingresutls.Any())
                {
                    var courseItem = new CourseItem();
                    foreach (var grouping in groupingresutls)
                    {
                        courseItem.CourseId = grouping.CourseId;
                        courseItem.CourseName = grouping.CourseName;
                        courseItem.CourseOrder = grouping.CourseOrder;
                        courseItem.OrderItemIds.AddRange(grouping.OrderItemIds);
                    }
                    list.Add(courseItem);
                }
            }
            return list;
        }

        /// <summary>
        /// Sends a kitchen ticket for deleting items.
        /// </summary>
        /// <param name="configuration">
        /// The OrderEntryConfiguration.
        /// </param>
        /// <param name="check">
        /// The check.
        /// </param>
        /// <param name="locationId">
        /// The location id.
        /// </param>
        /// <param name="orderItems">
        /// The order Items to be deleted.
        /// </param>
        public void DeleteItems(OrderEntryConfiguration configuration, Check check, Guid locationId, List<OrderItem> orderItems)
        {
            // A CheckNumber of -1 in this log line stands for a check that has no number.
            Log.DebugFormat("DeleteItems check #{0} ({1}), location {2}, OrderItems {3}", check.CheckNumber ?? -1, check.CheckId, locationId, string.Join(";", orderItems.Select(oi => oi.OrderItemId)));

            // Loaded through LocationDal rather than from the cache that SendFromLocation uses.
            Location location = this.GetLocation(locationId);
            var table = this.GetTableDetails(location, check.CheckNumber);

            // Unlike Send, the destination is always the order type's integer value and the ticket
            // number is always newly generated.
            var ktd = new KitchenTransactionDetail
                          {
                              TransactionType = KitchenTransactionType.DeleteItems,
                              Number = NumberGeneratorService.GetNextNumber(NumberSequenceRange.Check), 
                              CheckOrderType = check.OrderType,
                              Terminal = 1, // don't care?
                              DestinationId = (int)check.OrderType,
                              Table = table.TableId,
                              GuestName = check.GuestName,
                              CheckNumber = check.CheckNumber,
                              NumberInParty = check.NumberInParty,
                              CheckDestinationName = location.Area.Name,
                              TableNumber = location.TableNumber
                          };
            var transaction = _kitchenSystem.CreateTransaction(configuration, ktd);
            int sentItemCount = 0;
            // Only items already sent for preparation are included, because the kitchen never
            // received the others; no item is stamped or changed here.
            foreach (var oi in orderItems)
            {
                if (oi.SentForPrepOn != null)
                {
                    transaction.AddItem(oi);
                    sentItemCount++;
                }
            }
            // With no sent items, the created transaction is neither prepared nor sent.
            if (sentItemCount > 0)
            {
                transaction.PrepareForSend();
                lock (_qsrPrintingLock)
                {
                    transaction.Send();
                    transaction.Close();
                }
            }
            else
            {
                Log.DebugFormat("No sent items. Nothing sent to KDS");
            }
        }

        private Location GetLocation(Guid locationId)
        {
            return new LocationDal().SelectRecordById(locationId);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Result of GetTableDetails: the display mode and the number shown as the table.
        /// </summary>
        private struct TableDetails
        {
            public KitchenDisplayMode DisplayMode { get; set; }

            public int TableId { get; set; }
        }

        /// <summary>
        /// A null area display mode, or an EnumName exactly equal to "TableNumber", selects
        /// table-number display with the location's external code; any other name selects
        /// check-number display with the check number. Example: an area in another mode with check
        /// 57 gives TableId 57, and a null check number gives 0.
        /// </summary>
        private TableDetails GetTableDetails(Location location, int? checkNumber)
        {
            var result = new TableDetails { TableId = 0, DisplayMode = KitchenDisplayMode.TableNumberKitchenDisplayMode };

            if (location.Area.KitchenDisplayMode == null)
            {
                result.DisplayMode = KitchenDisplayMode.TableNumberKitchenDisplayMode;
                result.TableId = location.ExternalCode ?? 0;
            }
            else if (location.Area.KitchenDisplayMode.EnumName == "TableNumber")
            {
                result.DisplayMode = KitchenDisplayMode.TableNumberKitchenDisplayMode;
                result.TableId = location.ExternalCode ?? 0;
            }
            else
            {
                result.DisplayMode = KitchenDisplayMode.CheckNumberKitchenDisplayMode;
                result.TableId = checkNumber ?? 0;
            }

            return result;
        }

        /// <summary>
        /// Sends to the kitchen system first, and if that throws, nothing is stamped. For
        /// LogicControls, QSR and FreshKDS, the same items then go through the printing system, and
        /// the finally block stamps every item passed in as sent even when the printer send throws.
        /// </summary>
        private void ProcessTransaction(
            OrderEntryConfiguration configuration,
            KitchenTransactionDetail ktd, 
            List<OrderItem> unsent)
        {
            ProcessTransaction(configuration, ktd, unsent, this._kitchenSystem);

            try
            {
                if (this._kitchenSystem.KitchenSystemType == KitchenSystemTypeEnum.LogicControls
                    || this._kitchenSystem.KitchenSystemType == KitchenSystemTypeEnum.QSR
                    || this._kitchenSystem.KitchenSystemType == KitchenSystemTypeEnum.FreshKDS)
                {
                    ProcessTransaction(configuration, ktd, unsent, this._printers);
                }
            }
            finally
            {
                foreach (OrderItem item in unsent)
                {
                    item.SentForPrepOn = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Builds one transaction from ktd and adds only MenuItem and Resource items; the caller
        /// still stamps items of other types as sent. The transaction is prepared outside the lock
        /// and sent and closed inside it.
        /// </summary>
        private static void ProcessTransaction(
            OrderEntryConfiguration configuration,
            KitchenTransactionDetail ktd, 
            List<OrderItem> unsent, 
            IKitchenSystem kitchenSystem)
        {
            IKitchenTransaction transaction = kitchenSystem.CreateTransaction(configuration, ktd);

            foreach (
                OrderItem oi in
                    unsent.Where(oi => oi.MenuItemType == MenuItemType.MenuItem || oi.MenuItemType == MenuItemType.Resource))
            {
                transaction.AddItem(oi);
            }

            transaction.PrepareForSend();

            // Send and Close run as one step under the shared lock, so no other manager's send can
            // fall between them.
            lock (_qsrPrintingLock)
            {
                transaction.Send();
                transaction.Close();
            }
        }

        #endregion
    }
}
