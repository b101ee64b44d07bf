/*
 * Sorts a check's order items into kitchen output buckets. AddItem runs in parallel over a list.
 * For each item it drops voided ones, maps the menu item, and compares the ordered components with
 * the recipe so that only changed or extra components are kept. The item and those components are
 * then filed into shared maps keyed by printer route or video location. ConvertOrderItem builds
 * each display item and, as a side effect, records expedite reasons and default course groups on
 * the shared check. PrepareForSend copies the collected reasons onto the check, and the protected
 * maps are left for the Send, Open and Close that subclasses supply.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.CacheManagement;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.KitchenEngine.Interfaces;
using log4net;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.Localization;
using Component = CyvoFen.Core.DTO.Data.Component;
using CourseItem = Renrotec.DAL.DTO.CourseItem;
using GenericOrderedItem = CyvoFen.Core.DTO.Data.GenericOrderedItem;
using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
using OrderedItem = CyvoFen.Core.DTO.Data.OrderedItem;
using OrderedMenuItem = CyvoFen.Core.DTO.Data.OrderedMenuItem;
using OrderItemComponent = Renrotec.DAL.DTO.OrderItems.OrderItemComponent;
using OrderItemServingOption = Renrotec.DAL.DTO.OrderItems.OrderItemServingOption;
using OrderType = Renrotec.DAL.DTO.OrderType;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
using ComponentCategory = Renrotec.DAL.DTO.MenuItems.ComponentCategory;
using ServingOption = Renrotec.DAL.DTO.MenuItems.ServingOption;

namespace Renrotec.KitchenEngine.Transaction
{
    /// <summary>
    /// Holds the per-check state that AddItem fills. The maps and lists are shared by all threads
    /// started from AddItem(List&lt;OrderItem&gt;).
    /// </summary>
    public abstract class BaseKitchenTransaction : IKitchenTransaction
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #region <<Public properties>>
        /// <summary>
        /// The base class only gathers and routes items. Producing output is left to these subclass
        /// members.
        /// </summary>
        public abstract void Send();
        public abstract void Open();
        public abstract void Close();
        /// <summary>
        /// In the base class only the constructor sets Status, and it sets Created. Open and Closed
        /// are set elsewhere through the public setter.
        /// </summary>
        public enum StatusType
        {
            Created = 0,
            Open = 1,
            Closed = 2
        }
        /// <summary>
        /// ConvertOrderItem combines this with each item's own order type: either one being Takeout
        /// marks the item as take-away.
        /// </summary>
        public OrderType CheckOrderType { get; set; }

        public KitchenCheck KitchenCheck
        {
            get { return Check; }
        }

        protected KitchenOutputConfiguration OutputConfiguration { get; set; }

        protected KitchenTransactionType TransactionType = KitchenTransactionType.New;
        /// <summary>
        /// Keyed either by a composite route string, "0" or "1" followed by LocationId and
        /// PrinterName, or by the item's own itemPrinter name on the local-printer path. Each value
        /// holds whole menu items.
        /// </summary>
        protected ConcurrentDictionary<string, List<OrderedMenuItem>> PrintedRoutedMenuItems = new ConcurrentDictionary<string, List<OrderedMenuItem>>();
        /// <summary>
        /// Uses the same composite key as the item map, but each entry is a copy of the menu item
        /// that carries a single component.
        /// </summary>
        protected ConcurrentDictionary<string, List<OrderedMenuItem>> PrintedRoutedMenuItemComponents = new ConcurrentDictionary<string, List<OrderedMenuItem>>();
        /// <summary>
        /// Keyed by the Location object itself, so grouping depends on Location's equality. Only
        /// outputs of type video or with no type land here.
        /// </summary>
        protected ConcurrentDictionary<Location, List<OrderedMenuItem>> KitchenVideoMenuItemsByLocationRoute = new ConcurrentDictionary<Location, List<OrderedMenuItem>>();
        /// <summary>
        /// Distinct reason descriptions gathered by ConvertOrderItem and joined by PrepareForSend.
        /// </summary>
        protected List<string> CheckExpediteReasons = new List<string>();
        protected int CourseIndex = 1;
        protected int ItemIndex = 1;
        /// <summary>
        /// A location with a null OutputType is treated as both printer and video. Any value above
        /// LocationOutputTypeVideo is logged as unknown and gets no output.
        /// </summary>
        private const int LocationOutputTypePrinter = 0;
        private const int LocationOutputTypeVideo = 1;
        private readonly OrderEntryConfiguration _configuration;
        private CacheManager _cacheManager;
        /// <summary>
        /// Serialises GenerateDefaultCourseItem across the parallel AddItem threads.
        /// </summary>
        private readonly object _courseLock = new object();

        /// <summary>
        /// Every property below reads through Check.CheckInfo, so it must not be null.
        /// </summary>
        protected readonly KitchenCheck Check;
        /// <summary>
        /// Passed to GetServingOptionList. The base implementation handles both levels the same
        /// way.
        /// </summary>
        protected enum ServingOptionLevel
        {
            MenuItemLevel,
            ComponentItemLevel
        }
        #endregion

        /// <summary>
        /// Leaves Check, _configuration and _cacheManager null and Key empty. AddItem and the check
        /// properties need the other constructor.
        /// </summary>
        protected BaseKitchenTransaction()
        {

        }
        /// <summary>
        /// Gives each transaction a fresh Guid key and starts it in Created. The configuration
        /// supplies every menu, component and serving option lookup.
        /// </summary>
        protected BaseKitchenTransaction(OrderType orderType, KitchenCheck c, KitchenOutputConfiguration outputConfiguration, OrderEntryConfiguration configuration)
        {
            _cacheManager = CacheManager.Instance;
            Status = StatusType.Created;
            Key = Guid.NewGuid();
            Check = c;
            CheckOrderType = orderType;
            OutputConfiguration = outputConfiguration;
            _configuration = configuration;
        }

        public int TransactionNumber { get; set; }

        /// <summary>
        /// Always returns 1, whatever the check holds.
        /// </summary>
        public int KitchenCheckNumber
        {
            get { return 1; }
        }

        public string GuestName
        {
            get
            {
                return Check.CheckInfo.GuestName;
            }
            set
            {
                // Null and empty values are both stored as string.Empty, so the setter never
                // writes null.
                if (!string.IsNullOrEmpty(value))
                    Check.CheckInfo.GuestName = value;
                else
                    Check.CheckInfo.GuestName = string.Empty;
            }
        }

        public Guid Key { get; set; }

        public StatusType Status { get; set; }

        public string ServerNames
        {
            get { return Check.CheckInfo.ServerName; }
        }

        public int NumberInParty
        {
            get
            {

                return Check.CheckInfo.NumberInParty;

            }
        }

        public string AreaName
        {
            get
            {

                return Check.CheckInfo.AreaName;

            }
        }

        public int CheckNumber
        {
            get { return Check.CheckInfo.CheckNumber; }
        }

        /// <summary>
        /// If any item throws, AddItem(OrderItem) logs and rethrows, and Parallel.ForEach surfaces
        /// the failure as an AggregateException. Items already routed stay in the maps.
        /// </summary>
        public virtual void AddItem(List<OrderItem> list)
        {
            // Items are added in parallel, which is why the routing maps are ConcurrentDictionary;
            // the lists inside them are plain List<T>, so each append locks the list it writes to.
            // CheckExpediteReasons and the check's DefaultCourseItems are also written from
            // these threads.
            Parallel.ForEach(list, oi => AddItem(oi));
        }

        /// <summary>
        /// Routes one order item. First its changed components are filed per component print route,
        /// then the whole item goes to the local printer, the printer routes or the video routes.
        /// An item whose MenuItemId is missing from the configuration menu is skipped without a log
        /// entry.
        /// </summary>
        public virtual void AddItem(OrderItem oi)
        {
            Log.DebugFormat("Adding {0} {1} {2} from areaId {3}", oi.DisplayName, oi.MenuItemId, oi.OrderItemId,
                 oi.AreaId);

            var cm = CacheManager.Instance;
            try
            {

                // This is a deferred query, so it is re-evaluated against the cached adjustment
                // reasons on each Contains call below.
                var refundAdjustmentIds = cm.AdjustmentReasons.Where(ar => ar.AdjustmentType == AdjustmentType.Void).Select(ar => ar.AdjustmentReasonId);
                // An item carrying any adjustment whose reason has type Void is left out of the
                // kitchen output entirely.
                if (oi.OrderItemAdjustments.Any(oia => refundAdjustmentIds.Contains(oia.AdjustmentReasonId))) return;

                MenuItem item;
                if (_configuration.Menu.MenuItems.TryGetValue(oi.MenuItemId, out item))
                {
                    // A null mapping result also ends the method without routing anything.
                    var menuItem = AutoMapper.Mapper.Map<MenuItem, Renrotec.DAL.MenuItem>(item);
                    if (menuItem == null) return;

                    // ConvertOrderItem prefers PrepDescription over Name, so the value is set on
                    // the mapped object from the configuration item.
                    menuItem.PrepDescription = item.PrepDescription;

                    var components = new List<Component>();
                    // Both parser sequences are materialised with ToList inside the using block,
                    // before the parser is disposed.
                    using (var parser = new KitchenComponentParser(oi, _configuration))
                    {
                        // This is a working copy. Removing a matched entry makes a second ordered
                        // component with the same id match the next recipe entry with that id, or
                        // none.
                        var recipeComponents = parser.RecipeComponents.ToList();
                        foreach (var explodedOrderItemComponent in parser.ExplodedOrderItemComponents.ToList())
                        {
                            //first component that has a matching componentId
                            var matchingRecipeComponent = recipeComponents.Where(c => c.ComponentId == explodedOrderItemComponent.ComponentId).FirstOrDefault();

                            //a matching recipe component was found, so compare the serving options of both
                            if (string.Concat(matchingRecipeComponent) != "")
                            {
                                // Step 1) find the serving options that the matching recipe component has and we do not (add them to list L1)
                                var removedServingOptions = matchingRecipeComponent.MenuItemComponentServingOptions
                                                                                .Except(explodedOrderItemComponent.MenuItemComponentServingOptions)
                                                                                .ToList();

                                // Step 2) find the serving options that we have and the matching recipe component do not (add them to list L2)
                                var overriddenServingOptions = explodedOrderItemComponent.MenuItemComponentServingOptions
                                                                                .Except(matchingRecipeComponent.MenuItemComponentServingOptions)
                                                                                .ToList();

                                //Neither L1 nor L2 contains a serving option, so the component is unchanged
                                //from the recipe: it is not listed and the recipe component is used up
                                if (!removedServingOptions.Any() && !overriddenServingOptions.Any())
                                {
                                    // Serving options are compared with Except, which uses the
                                    // option type's equality. For example, recipe cheese with
                                    // {Melted} and ordered cheese with {Melted} give two empty
                                    // differences. Cheese is then not listed, and this recipe
                                    // entry can no longer match another ordered cheese. If the
                                    // order had {} instead, L1 would be {Melted} and the cheese
                                    // would be listed.
                                    recipeComponents.Remove(matchingRecipeComponent);
                                }
                                else
                                {
                                    //the serving options differ from the recipe, so the component is listed
                                    components.Add(KitchenComponentParser.MapComponent(explodedOrderItemComponent));
                                }
                            }
                            else //no matching menu item component found so just map it
                            {
                                // An ordered component with no recipe counterpart is always
                                // listed.
                                components.Add(KitchenComponentParser.MapComponent(explodedOrderItemComponent));
                            }

                        }
                    }

                    //Print the individual components that has been assigned to print route.
                    var explodedItemComponents = new List<Component>();
                    // This list only feeds the per-component routing below. The item's own
                    // component list is rebuilt from all of oi.Components in ConvertOrderItem.
                    foreach (var component in components)
                    {
                        var ec = new Component()
                        {
                            Id = component.Id,
                            Modifier = component.Modifier,
                            Quantity = component.Quantity,
                            Placement = component.Placement
                        };
                        // A component missing from the configuration is dropped with a warning and
                        // is never routed on its own.
                        Renrotec.DAL.DTO.MenuItems.Component componentItem;
                        if (!_configuration.Menu.Components.TryGetValue(component.Id, out componentItem))
                        {
                            Log.WarnFormat("Component Id {0} not found.", component.Id);
                            continue;
                        }
                        // ComponentCategoryDisplayOrder stays at its default when the category id
                        // is not in the configuration.
                        ec.KitchenDisplayOrder = componentItem.KitchenDisplayOrder;
                        ComponentCategory componentCatgegoryItem;
                        if (_configuration.Menu.ComponentCategories.TryGetValue(componentItem.ComponentCategoryId, out componentCatgegoryItem))
                        {
                            ec.ComponentCategoryDisplayOrder = componentCatgegoryItem.DisplayOrder;
                        }
                        // The name falls back from PrepDescription to Name, then to the localized
                        // UNKNOWN text.
                        if (!string.IsNullOrEmpty(componentItem.PrepDescription))
                        {
                            ec.Name = componentItem.PrepDescription;
                        }
                        else if (!string.IsNullOrEmpty(componentItem.Name))
                        {
                            ec.Name = componentItem.Name;
                        }
                        else
                        {
                            ec.Name = GeneralResource.UNKNOWN;
                        }


                        // Option ids are turned into display names, and unknown ids are dropped.
                        if (component.ServingOptions.Any())
                            ec.ServingOptions = GetServingOptionList(ServingOptionLevel.ComponentItemLevel, component.ServingOptions);
                        explodedItemComponents.Add(ec);
                    }

                    // Each listed component with its own print routes becomes a separate
                    // OrderedMenuItem containing only that component.
                    foreach (var component in explodedItemComponents)
                    {
                        var compPrintLocations = cm.GetMenuItemComponentPrintRoutes(component.Id);
                        if (compPrintLocations != null && compPrintLocations.Count > 0)
                        {
                            // ConvertOrderItem also records expedite reasons and course grouping,
                            // and it runs for each routed component as well as for the item. Its
                            // component list is then replaced with this single component.
                            var compOrderedMenuItem = ConvertOrderItem(menuItem, oi, compPrintLocations);
                            compOrderedMenuItem.Components = new List<Component>();
                            compOrderedMenuItem.Components.Add(component);
                            foreach (var location in compPrintLocations)
                            {
                                // Components go only to printers. Video outputs are ignored at
                                // this level.
                                if (location.OutputType == null || location.OutputType == LocationOutputTypePrinter)
                                {
                                    foreach (var printer in location.LocationPrinters)
                                    {
                                        // Example: a non-label printer "Grill" at location L gives
                                        // "0" + L + "Grill", while a printer whose model id equals
                                        // the configured label printer model gives "1" + L +
                                        // "Grill".
                                        var locationKey = string.Format("{0}{1}{2}",
                                                        printer.PrinterModelId == new Guid(Renrotec.Common.Utils.ApplicationSettings.getLabelPrinterModelId) ? "1" : "0",
                                                        location.LocationId,
                                                        printer.PrinterName);
                                        // Another thread may add the key between ContainsKey and
                                        // TryAdd. TryAdd never overwrites, so every thread appends
                                        // to the one list that won.
                                        if (!PrintedRoutedMenuItemComponents.ContainsKey(locationKey))
                                            PrintedRoutedMenuItemComponents.TryAdd(locationKey, new List<OrderedMenuItem>());
                                        // The lists inside the map are plain List<T>, so each
                                        // append locks the list itself.
                                        lock (PrintedRoutedMenuItemComponents[locationKey])
                                            PrintedRoutedMenuItemComponents[locationKey].Add(compOrderedMenuItem);
                                    }
                                }
                            }
                        }
                    }

                    // The item's routes depend on both the menu item and the area it was ordered
                    // from.
                    var locations = cm.GetMenuItemPrintRoutes(oi.MenuItemId, oi.AreaId);


                    var orderedMenuItem = ConvertOrderItem(menuItem, oi, locations);

                    // If the menu item has a route with printAtLocalPrinter set and an empty
                    // LocationId, and the order item names a printer, the item goes only to that
                    // printer's key. Location routes and video are skipped.
                    if (menuItem.SiteMenuItemLocationRoutes.Any(l => l.printAtLocalPrinter && l.LocationId == Guid.Empty) && !string.IsNullOrEmpty(oi.itemPrinter))
                    {
                        if (!PrintedRoutedMenuItems.ContainsKey(oi.itemPrinter))
                            PrintedRoutedMenuItems.TryAdd(oi.itemPrinter, new List<OrderedMenuItem>());
                        lock (PrintedRoutedMenuItems[oi.itemPrinter])
                            PrintedRoutedMenuItems[oi.itemPrinter].Add(orderedMenuItem);
                    }
                    else
                    {
                        // An item without routes gets no output of its own, but its components may
                        // already have been routed above.
                        if (locations == null || locations.Count == 0)
                        {
                            Log.DebugFormat("Menu Item {0} ({1}) has no kitchen printing routes defined.", menuItem.Name, menuItem.MenuItemId);
                            return;
                        }

                        // A location with a null OutputType receives the item both on video and on
                        // each of its printers.
                        foreach (var location in locations)
                        {
                            if (location.OutputType == null || location.OutputType == LocationOutputTypeVideo)
                            {
                                if (!KitchenVideoMenuItemsByLocationRoute.ContainsKey(location))
                                    KitchenVideoMenuItemsByLocationRoute.TryAdd(location, new List<OrderedMenuItem>());
                                lock (KitchenVideoMenuItemsByLocationRoute[location])
                                    KitchenVideoMenuItemsByLocationRoute[location].Add(orderedMenuItem);
                            }
                            if (location.OutputType == null || location.OutputType == LocationOutputTypePrinter)
                            {
                                foreach (var printer in location.LocationPrinters)
                                {
                                    var locationKey = string.Format("{0}{1}{2}",
                                        printer.PrinterModelId == new Guid(Renrotec.Common.Utils.ApplicationSettings.getLabelPrinterModelId) ? "1" : "0",
                                        location.LocationId,
                                        printer.PrinterName);
                                    if (!PrintedRoutedMenuItems.ContainsKey(locationKey))
                                        PrintedRoutedMenuItems.TryAdd(locationKey, new List<OrderedMenuItem>());
                                    lock (PrintedRoutedMenuItems[locationKey])
                                        PrintedRoutedMenuItems[locationKey].Add(orderedMenuItem);
                                }
                            }
                            // A null OutputType compares false here, so only explicit values above
                            // the video type are logged.
                            if (location.OutputType > LocationOutputTypeVideo)
                            {
                                Log.ErrorFormat(
                                    "Unknown kitchen location output type, location : {0} will not receive its print job.",
                                    location.Name);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception is rethrown after logging, so callers still see it.
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Reasons are only collected by AddItem, so any added after this runs are not copied. With
        /// no reasons, the existing ExpediteReasons value is left unchanged.
        /// </summary>
        void IKitchenTransaction.PrepareForSend()
        {
            if (CheckExpediteReasons.Any())
            {
                // Example: reasons "Rush" and "VIP" become "Rush, VIP".
                Check.CheckInfo.ExpediteReasons = string.Join(", ", CheckExpediteReasons.ToArray());
            }
        }

        /// <summary>
        /// Builds the kitchen display form of an order item. It also changes shared state: it adds
        /// the expedite reason to CheckExpediteReasons and files the item into a default course
        /// group on the check.
        /// </summary>
        private OrderedMenuItem ConvertOrderItem(Renrotec.DAL.MenuItem mi, OrderItem oi, List<Location> routes)
        {
            try
            {
                // A null seat number becomes an empty string. Metadata has one entry per route,
                // LocationId followed by Name, and is empty when routes is null.
                OrderedMenuItem oit = new OrderedMenuItem
                {
                    Id = oi.OrderItemId,
                    Quantity = oi.Quantity,
                    SeatNumber = oi.SeatNumber == null ? string.Empty : oi.SeatNumber.Value.ToString(),
                    Metadata = (routes ?? new List<Location>()).Select(lr => lr.LocationId + lr.Name).ToList(),
                    SubmitToKitchenSequence = oi.SubmitToKitchenSequence
                };


                MenuItem levelData;
                // CategoryDisplayOrder keeps its default if the menu item is not in the
                // configuration menu.
                if (_configuration.Menu.MenuItems.TryGetValue(oi.MenuItemId, out levelData))
                    oit.CategoryDisplayOrder = levelData.DisplayOrder;
                oit.Memos = oi.Memos;

                // Example: guest "Ann" becomes "( " + GUEST text + ": Ann )".
                if (!string.IsNullOrEmpty(oi.GuestName))
                {
                    oit.GuestName = string.Format("( {0}: {1} )", GeneralResource.GUEST, oi.GuestName);
                }

                if (!string.IsNullOrEmpty(mi.PrepDescription))
                {
                    oit.Name = mi.PrepDescription;
                }
                else
                {
                    oit.Name = mi.Name;
                }
                oit.IsTakeAway = (oi.OrderType == OrderType.Takeout || CheckOrderType == OrderType.Takeout);
                oit.OrderType = oi.OrderType;

                Log.InfoFormat("Add OrderItem[{0}], OrderItemId = {1}, Quantity = {2}", oit.Name, oi.OrderItemId, oit.Quantity);

                var menuItemServingOptions = new List<GenericOrderedItem>();
                // Each option is copied with its raw id and name. GetServingOptionList then
                // replaces the names from configuration.
                foreach (var servingOption in oi.ServingOptions)
                {
                    menuItemServingOptions.Add(new GenericOrderedItem
                    {
                        Id = servingOption.ServingOptionId,
                        Name = servingOption.Name
                    });
                }

                if (oi.ServingOptions != null)
                {
                    oit.ServingOptions = GetServingOptionList(ServingOptionLevel.MenuItemLevel, menuItemServingOptions);
                }
                var components = new List<Component>();
                // All of the order item's components are used here, not just those that differ
                // from the recipe.
                foreach (var component in oi.Components)
                {
                    components.Add(KitchenComponentParser.MapComponent(component));

                }

                // Every component gets the Regular modifier, whatever modifier it was mapped with.
                oit.Components = GetComponentList(oi, components, Component.ComponentModifier.Regular);

                // Contains gives only case-sensitive de-duplication of reasons. The check-then-add
                // on the shared list runs under its lock.
                lock (CheckExpediteReasons)
                {
                if (oi.ExpediteDetails != null && oi.ExpediteDetails.ExpediteReason != null &&
                    !CheckExpediteReasons.Contains(oi.ExpediteDetails.ExpediteReason.Description))
                {
                    CheckExpediteReasons.Add(oi.ExpediteDetails.ExpediteReason.Description);
                }
                }

                // This runs on every call, so each conversion adds oi's id to its course group.
                GenerateDefaultCourseItem(oi);

                return oit;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Groups the order item under a CourseItem on the check. The course is found by menu item,
        /// then prep category, then course, from the cached data. An item with no prep category
        /// goes into a group keyed by Guid.Empty named "UNCATEGORIZED".
        /// </summary>
        private void GenerateDefaultCourseItem(OrderItem oi)
        {
            Log.InfoFormat("Generating default course item for OrderItemId = {0}", oi.OrderItemId);
            try
            {
                // The lock covers both the lookups and the find-or-add, so parallel calls cannot
                // create two groups for one course.
                lock (_courseLock)
                {

                // SingleOrDefault throws when more than one row matches. That exception is logged
                // and rethrown by the catch below.
                var menuPrepCategory =
                 _cacheManager.CALSAVOJson.CacheData.MenuItemPrepCategories.SingleOrDefault(
                     o => o.MenuItemId == oi.MenuItemId);

                if (menuPrepCategory != null)
                {
                    var prepCategory =
                        _cacheManager.CALSAVOJson.CacheData.PrepCategories.SingleOrDefault(
                            o => o.PrepCategoryId == menuPrepCategory?.PrepCategoryId);

                    var course = _cacheManager.CALSAVOJson.CacheData.Courses.SingleOrDefault(o => o.CourseId == prepCategory.CourseId);


                    // Looking up first and adding only when nothing is found runs under
                    // _courseLock, so parallel adds create one group per course.
                    var courseItem =
                     Check.CheckInfo.DefaultCourseItems.SingleOrDefault(o => o.CourseId == course.CourseId);

                    // The first item of a course creates its group, and later items append their
                    // ids to it.
                    if (courseItem == null)
                    {
                        courseItem = new CourseItem()
                        {
                            CourseId = course.CourseId,
                            CourseName = course.Name,
                            CourseOrder = course.SortOrder,
                            OrderItemIds = new List<Guid>
                            {
                                oi.OrderItemId
                            }
                        };
                        Check.CheckInfo.DefaultCourseItems.Add(courseItem);

                    }
                    else
                    {
                        courseItem.OrderItemIds.Add(oi.OrderItemId);
                    }
                    Log.InfoFormat("Set default Course[{0}] ({1}) for OrderItemId = {2}", courseItem.CourseId, courseItem.CourseName, oi.OrderItemId);
                }
                else
                {
                    Log.InfoFormat("Setting uncategorized Course for OrderItemId = {0}", oi.OrderItemId);
                    var courseItem =
                         Check.CheckInfo.DefaultCourseItems.SingleOrDefault(o => o.CourseId == Guid.Empty);

                    // The uncategorized group works like a course group, with CourseOrder 0.
                    if (courseItem == null)
                    {
                        Check.CheckInfo.DefaultCourseItems.Add(new CourseItem()
                        {
                            CourseId = Guid.Empty,
                            CourseName = "UNCATEGORIZED",
                            CourseOrder = 0,
                            OrderItemIds = new List<Guid>
                            {
                                oi.OrderItemId
                            }
                        });
                    }
                    else
                    {
                        courseItem.OrderItemIds.Add(oi.OrderItemId);
                    }
                }
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown, so it propagates through ConvertOrderItem and
                // AddItem.
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Resolves serving option ids against the configuration and decorates each name. Any
        /// exception is logged and swallowed, and the options built so far are returned.
        /// </summary>
        protected virtual List<GenericOrderedItem> GetServingOptionList(ServingOptionLevel level, List<GenericOrderedItem> servingOptions)
        {
            var orderedServingOptions = new List<GenericOrderedItem>();
            try
            {

                foreach (var so in servingOptions)
                {
                    ServingOption i;
                    // An unknown option id is skipped with a warning, so the result can be shorter
                    // than the input.
                    if (!_configuration.Menu.ServingOptions.TryGetValue(so.Id, out i))
                    {
                        Log.WarnFormat("Serving Option Id {0} not found.", so.Id);
                        continue;
                    }
                    var g = new GenericOrderedItem { Id = so.Id };

                    // Example: PrepDescription "Well done" becomes "* Well done *". With neither
                    // field set, the option is still added with no name.
                    if (!string.IsNullOrEmpty(i.PrepDescription))
                    {
                        g.Name = string.Format("* {0} *", i.PrepDescription);
                    }
                    else if (!string.IsNullOrEmpty(i.Name))
                    {
                        g.Name = string.Format("* {0} *", i.Name);
                    }
                    orderedServingOptions.Add(g);
                }
            }
            catch (Exception ex)
            {
                // The error is not rethrown, so callers may receive a partial list.
                Log.ErrorFormat("Error adding serving options {0}", ex);
            }
            return orderedServingOptions;
        }

        /// <summary>
        /// Copies components with their configuration names and display orders, forcing the given
        /// modifier onto each one. Components missing from the configuration are skipped. An
        /// exception ends the loop, is logged, and leaves the list built so far.
        /// </summary>
        protected virtual List<Component> GetComponentList(OrderItem orderItem, List<Component> components, Component.ComponentModifier componentModifier)
        {
            var orderedComponents = new List<Component>();
            try
            {

                foreach (var component in components)
                {
                    // The passed modifier replaces component.Modifier.
                    var g = new Component
                    {
                        Id = component.Id,
                        Modifier = componentModifier,
                        Quantity = component.Quantity,
                        Placement = component.Placement
                    };

                    Renrotec.DAL.DTO.MenuItems.Component i;
                    if (!_configuration.Menu.Components.TryGetValue(component.Id, out i))
                    {
                        Log.WarnFormat("Component Id {0} not found.", component.Id);
                        continue;
                    }
                    g.KitchenDisplayOrder = i.KitchenDisplayOrder;
                    ComponentCategory j;
                    if (_configuration.Menu.ComponentCategories.TryGetValue(i.ComponentCategoryId, out j))
                    {
                        g.ComponentCategoryDisplayOrder = j.DisplayOrder;
                    }
                    if (!string.IsNullOrEmpty(i.PrepDescription))
                    {
                        g.Name = i.PrepDescription;
                    }
                    else if (!string.IsNullOrEmpty(i.Name))
                    {
                        g.Name = i.Name;
                    }
                    else
                    {
                        // Unlike serving options, a component with neither name field still gets
                        // the localized UNKNOWN text.
                        g.Name = GeneralResource.UNKNOWN;
                    }
                    if (component.ServingOptions.Any())
                        g.ServingOptions = GetServingOptionList(ServingOptionLevel.ComponentItemLevel, component.ServingOptions);

                    orderedComponents.Add(g);
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed and the partial list is returned.
                Log.Error(ex);
            }
            return orderedComponents;
        }
    }
}
