/*
 * Routes a kitchen transaction's menu items to FreshKDS display devices and posts each group as a
 * JSON order over HTTP. SendAsync hands the work to the thread pool. There, SeparateItemsByRoute
 * lazily groups items by the set of device ids mapped from their line-station locations. The
 * private SendToFreshKDS overloads then build one Order per group and POST it with that group's
 * device ids in a header. Small helpers format check numbers, display names, seat prefixes,
 * modifiers and order modes. Every group yielded by the router shares one Check object, so each
 * group has to be used before the next is pulled, and errors are logged rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using MELVAVEL.DTOAdapter;
using Renrotec.CacheManagement;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.KitchenEngine.Interfaces;
using Renrotec.KitchenEngine.Transaction;
using Renrotec.KitchenEngine.KitchenManagement;
using log4net;
using CyvoFen.Core.DTO.Data;
using Renrotec.PrintEngine.PrintManagement.Helper;
using Renrotec.KitchenEngine.KitchenManagement.FreshKDS.Objects;
using RestSharp;
using Newtonsoft.Json;
using Component = CyvoFen.Core.DTO.Data.Component;
using Location = Renrotec.DAL.DTO.Configuration.Location;

namespace Renrotec.KitchenEngine.FreshKDS
{
    /// <summary>
    /// Utility to co-ordinate putting orders into queues for the kitchen, mobile servers, etc.
    /// </summary>
    internal static class KitchenOutput
    {
        private static readonly ILog Log = LogManager.GetLogger("NSOE.Kitchen");         
        /// <summary>
        /// Shared cache that supplies the location-to-FreshKDS-device map used for routing and the
        /// destination display modes used to pick the server line.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Asynchronous call that delivers the transaction to all stations affected by it (those that handle at least
        /// one menu item on it that is new, modified, or deleted).
        /// </summary>
        /// <param name="items">The list of menu items to be sent to particular server locations.</param>
        /// <param name="check">The kitchen check object.</param>
        /// <param name="transactionType">Kitchen transaction type.</param>
        /// <param name="config">The configuration values.</param>
        public static void SendAsync(Dictionary<Location, List<OrderedMenuItem>> items, KitchenCheck check, KitchenTransactionType transactionType, KitchenOutputConfiguration config)
        {
            // The caller returns at once and gets no result or error back. Because the routing
            // enumerable is lazy, both routing and sending run on the pool thread, inside the try
            // block of SendSeparateRoutesToFreshKDS.
            ThreadPool.QueueUserWorkItem(o =>
                {
                    // SeparateItemsByRoute is an iterator, so none of its body runs here; it runs
                    // only when the sequence is enumerated.
                    SendSeparateRoutesToFreshKDS(SeparateItemsByRoute(items, check, config), transactionType);
                }); 
        }

        /// <summary>
        /// Sends the passed routed checks to the FreshKDS devices
        /// </summary>
        /// <param name="routedItemChecks">The checks keyed by their FreshKDS device ids.</param>
        /// <param name="transactionType">Type of the transaction.</param>
        private static void SendSeparateRoutesToFreshKDS(IEnumerable<Tuple<string, Check>> routedItemChecks, KitchenTransactionType transactionType)
        {
            try
            {
                // Any() is the first enumeration of the lazy sequence, so routing exceptions (for
                // example a missing cache entry) are raised here and caught below.
                if (!routedItemChecks.Any())
                    return;

                Check commonCheck = routedItemChecks.First().Item2;

                int guestTable;
                // A table number such as "12" gives 12; an empty or non-numeric value such as "A3"
                // gives 0.
                if (string.IsNullOrEmpty(commonCheck.TableNumber) || !Int32.TryParse(commonCheck.TableNumber, out guestTable))
                    guestTable = 0;


                SendToFreshKDS(routedItemChecks, guestTable, transactionType);
            }
            catch (Exception ex)
            {
                // This also catches the exception SendToFreshKDS throws for Modify transactions,
                // so nothing is sent for them and nothing is retried.
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Separates the items by route.
        /// </summary>
        /// <param name="items">The menu items to be routed to line stations.</param>
        /// <param name="check">The Kitchen check</param>
        /// <param name="config"></param>
        /// <returns></returns>
        public static IEnumerable<Tuple<string,Check>> SeparateItemsByRoute(Dictionary<Location, List<OrderedMenuItem>> items, KitchenCheck check, KitchenOutputConfiguration config)
        {
            // Each ordered item maps to every distinct location that listed it, so an item routed
            // to two stations is grouped once with both.
            var itemToLineStationLocationsMap = new Dictionary<OrderedMenuItem, List<Location>>();

            // The seat flag comes straight from site info here, not from the config argument.
            var useKitchenSeatNumbers = ServerSystemSetting.SiteInfo.EnableSeatNumber;

            foreach (Location location in items.Keys)
            {
                if (items[location].Count > 0)
                {
                    foreach (OrderedMenuItem om in items[location])
                    {                       
                        if (!itemToLineStationLocationsMap.ContainsKey(om))
                        {
                            var lineStation = new List<Location> { location };
                            itemToLineStationLocationsMap.Add(om, lineStation);
                        }
                        else
                        {
                            // Keeps the location list free of duplicates if a location is seen
                            // twice for the same item.
                            if (!itemToLineStationLocationsMap[om].Contains(location))
                                itemToLineStationLocationsMap[om].Add(location); //add to existing list                            
                        }                        
                    }
                }
            }

            var orderedItems = new Dictionary<string, List<OrderedMenuItem>>();

            foreach (KeyValuePair<OrderedMenuItem, List<Location>> ItemLocations in itemToLineStationLocationsMap)
            {
                // The Join keeps the order of the item's location list and yields one device id
                // for each matching map row. A location with no row adds nothing, and a location
                // with two rows adds both ids.
                var FreshKDSDevicesForItem = ItemLocations.Value.Join(_cacheManager.CALSAVOJson.CacheData.LocationToFreshKDSDevices, 
                                                    location => location.LocationId, 
                                                    FKDevices => FKDevices.LocationId,
                                                    (location, FKDevices) => FKDevices.FreshKDSDeviceId).ToList();

                // The group key is the comma-joined device list. For example, locations 5 then 7
                // mapping to devices a and b give "a,b". The same devices in the other order give
                // "b,a", which forms a separate group.
                var key = string.Join(",", FreshKDSDevicesForItem.Select(n => n.ToString()).ToArray());

                if (!orderedItems.ContainsKey(key))
                    orderedItems.Add(key, new List<OrderedMenuItem>());
                
                orderedItems[key].Add(ItemLocations.Key);
            }

            // Organizer flags start empty and are OR-ed together from the consolidation setting
            // and the seat setting.
            var organizerOptions = (ItemOrganizerOptions) 0;
            if (config.ConsolidateLikeItems)
            {
                organizerOptions |= ItemOrganizerOptions.consolidateItems;                
            }
            
            if (useKitchenSeatNumbers)
            {
                organizerOptions |= ItemOrganizerOptions.useKitchenSeatNumbers;
            }

            var organizer = new OrderedItemOrganizer(organizerOptions);

            foreach (string locationKey in orderedItems.Keys)
            {
                if (orderedItems[locationKey].Count > 0)
                {
                    // This overwrites OrderedItems on the one shared CheckInfo, so every yielded
                    // tuple points to the same Check. A consumer must finish with a tuple before
                    // advancing, and re-enumerating the sequence reruns all of the routing.
                    check.CheckInfo.OrderedItems = organizer.GetItemListForOutput(orderedItems[locationKey]);

                    yield return Tuple.Create(locationKey, check.CheckInfo);
                }                
            }
        }

        private static void SendToFreshKDS(IEnumerable<Tuple<string, Check>> routedItemChecks, int guestTable, KitchenTransactionType transactionType)
        {
            // Count(), Any(), First() and the foreach below each restart the lazy routing iterator
            // from the beginning.
            Log.DebugFormat("SendToFreshKDS called routedItemChecks={0}", routedItemChecks.Count());

            if (!routedItemChecks.Any())
            {
                Log.Warn("routedItemChecks is empty, there is nothing to send to the KDS");
                return;
            }

            // The first group's check is used for the guest identifier and destination display
            // mode of every order built below. Since all groups share one Check instance, it is
            // the same object as each itemCheck.
            var check = routedItemChecks.First().Item2;

            // A fixed placeholder passed to GenerateItem as its first argument for every item.
            var checkNumber = "NA";

            switch (transactionType)
            {
                case KitchenTransactionType.Modify:
                    // Modify transactions stop here before any order is built; the caller catches
                    // and logs the exception.
                    throw new Exception("KitcehnTransactionType.Modify detected, not supported at this time");

                case KitchenTransactionType.DeleteItems:
                case KitchenTransactionType.DeleteCheck:
                // Delete types and every other non-Modify type share one path; the item loop
                // decides whether modifiers are included.
                default:

                    foreach (var routeToChecks in routedItemChecks)
                    {
                        var itemCheck = routeToChecks.Item2;
                        var destinationIds = routeToChecks.Item1;

                        // Each group becomes its own order with a fresh GUID, so sending the same
                        // check again produces new orders on the devices.
                        var order = new Renrotec.KitchenEngine.KitchenManagement.FreshKDS.Objects.Order
                        {
                            id = Guid.NewGuid().ToString(),
                            time = DateTime.Now,
                            phoneNumber = itemCheck.GuestPhoneNumber,
                            deliveryAddress = string.Format("{0} {1} {2} {3} {4}",
                                                            (itemCheck.DeliveryInformation != null) ? itemCheck.DeliveryInformation.Address1 : "",
                                                            (itemCheck.DeliveryInformation != null) ? itemCheck.DeliveryInformation.Address2 : "",
                                                            (itemCheck.DeliveryInformation != null) ? itemCheck.DeliveryInformation.City : "",
                                                            (itemCheck.DeliveryInformation != null) ? itemCheck.DeliveryInformation.State : "",
                                                            (itemCheck.DeliveryInformation != null) ? itemCheck.DeliveryInformation.PostalCode : ""),
                            mode = GetCheckMode(itemCheck.OrderType),
                            terminal = "1",
                            specialInstructions = itemCheck.Memo,
                            name = GetDisplayName(itemCheck)
                        };

                        // Attempt to send parsed data to the kitchen
                        if (ServerSystemSetting.DisplayGuestIdentifierInKitchen)
                        {
                            if (String.IsNullOrEmpty(itemCheck.GuestIdentifier) == false)
                                order.server = check.GuestIdentifier;
                        }
                        // The server line is filled by the guest identifier first. It falls back
                        // to the area name only when the check's destination display mode is
                        // ServerName; an unmatched mode id yields null, and the comparison fails.
                        if (String.IsNullOrEmpty(order.server))
                        {
                            if (_cacheManager.CALSAVOJson.CacheData.KitchenDestinationDisplayModes.FirstOrDefault(kddm => kddm.KitchenDestinationDisplayModeId == check.DestinationModeId)
                                ?.EnumName == DAL.DTO.KitchenDestinationDisplayMode.ServerName.ToString())
                                order.server = check.AreaName;
                        }

                        if (itemCheck.PickUpTime != null)
                            order.pickupTime = itemCheck.PickUpTime.Value;                    

                        // Rewrites every seat number in place as an integer string. An empty seat
                        // becomes "-1". A non-numeric seat such as "x" becomes "0", because
                        // int.TryParse sets its output to 0 when it fails.
                        itemCheck.OrderedItems.ForEach(x =>
                        {
                            int kitchenSeatNum = -1;
                            if (!string.IsNullOrEmpty(x.SeatNumber))
                                int.TryParse(x.SeatNumber, out kitchenSeatNum);
                            x.SeatNumber = kitchenSeatNum.ToString();
                        });

                        // Int32.Parse cannot fail here because every seat was just rewritten;
                        // items are sent in ascending seat order, with seat -1 first.
                        foreach (OrderedMenuItem oitem in itemCheck.OrderedItems.OrderBy(x => Int32.Parse(x.SeatNumber)))
                        {
                            Item item = GenerateItem(checkNumber, oitem);

                            // If the KitchenTransactionType is other than Delete(Menu Item) or Delete Check
                            // then build mods, additional instructions
                            if (transactionType != KitchenTransactionType.DeleteCheck &&
                                transactionType != KitchenTransactionType.DeleteItems)
                            {

                                foreach (GenericOrderedItem ps in oitem.ServingOptions)
                                    item.mods.Add(ps.Name);

                                foreach (Component component in oitem.Components)
                                {
                                    // Each component adds one formatted modifier line, followed by
                                    // that component's own serving options.
                                    item.mods.Add(GenerateModifierFromComponent(component));
                                    foreach (GenericOrderedItem ps in component.ServingOptions)
                                        item.mods.Add(ps.Name);
                                }

                                // Memos are appended with a trailing space each, so "no salt" and
                                // "well done" become "no salt well done ".
                                foreach (string special in oitem.Memos)
                                    item.specialInstructions += special + " ";
                            }
                            order.items.Add(item);
                        }

                        // Posts this group's order to the device ids in its key.
                        SendToFreshKDS(destinationIds, order);
                    }

                    break;
            }
        }

        /// <summary>
        /// Keeps the last four digits and appends a lowercase resend suffix. For example, check
        /// 123456 on its second kitchen submit (count 1) gives "3456b", unless the
        /// Kitchen/ItemsOnExistingCheck setting is "true" (case-insensitive).
        /// </summary>
        private static string GetCheckNumber(Check check)
        {
            var checkNumber = check.CheckNumber.ToString();

            var itemsOnExistingCheckPrintSetting = SystemSettings.Instance.GetSetting("Kitchen", "ItemsOnExistingCheck");
            var itemsOnExistingCheckPrint = false;
            if (itemsOnExistingCheckPrintSetting != null)
            { itemsOnExistingCheckPrint = (itemsOnExistingCheckPrintSetting.Value ?? "").ToLower() == "true"; }

            // A number of four digits or fewer is kept whole.
            if (checkNumber.Length >= 4) { checkNumber = checkNumber.Substring(checkNumber.Length - 4); }
            if (check.SubmitToKitchenCount >= 1 && (!itemsOnExistingCheckPrint ))
            { checkNumber += IntToLetters(check.SubmitToKitchenCount + 1); }

            return checkNumber;
        }

        private static string GetDisplayName(Check check)
        {
            string displayName = GetCheckNumber(check) ?? "";

            // In Table mode the order name is the table number, or an empty string if none is set;
            // otherwise it is the shortened check number.
            if (check.Mode != null && check.Mode != null && check.Mode == DAL.DTO.KitchenDisplayMode.Table)
            {
                displayName = check.TableNumber ?? "";
            }

            return displayName;
        }

        /// <summary>
        /// Converts an int to letters (appends extra letters for A-Z only)
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>(1 = A), (26 = Z), (27 = AA), etc</returns>
        public static string IntToLetters(int value)
        {
            string returnVal = String.Empty;
            // Bijective base 26 with lowercase letters. 1 gives "a". 27 decrements to 26, giving
            // 'a' and then 1, which decrements to 0 and gives 'a', so the result is "aa". 28 gives
            // "ab". Zero or a negative value gives an empty string.
            while (--value >= 0)
            {
                returnVal = (Char)('a' + value % 26) + returnVal;
                value /= 26;
            }
            return returnVal;
        }

        /// <summary>
        /// Generate a KDS modifier based on PRD properties, prefix actions, placement, etc
        /// </summary>
        /// <param name="component">Product to generate a modifier from</param>
        /// <returns>Formated string for KDS</returns>
        private static string GenerateModifierFromComponent(Component component)
        {
            string modifier = "";
            // Builds a prefix from the modifier kind: Add gives "+ ", Extra gives "x ", No gives
            // "NO ", and any other kind gives no prefix. The quantity is shown only when above 1.
            switch (component.Modifier)
            {
                case Component.ComponentModifier.Add:
                    modifier = string.Format("{0}+ ",
                                    component.Quantity > 1 ? component.Quantity.ToString(CultureInfo.InvariantCulture) : "");
                    break;
                case Component.ComponentModifier.Extra:
                    modifier = string.Format("{0}x ",
                                    component.Quantity > 1 ? component.Quantity.ToString(CultureInfo.InvariantCulture) : "");
                    break;
                case Component.ComponentModifier.No:
                    modifier = "NO ";
                    break;
            }

            // For example, Add with quantity 2 on the left half of "Onion" gives "2+ (L)Onion";
            // quantity 1 gives "+ (L)Onion".
            return string.Format("{0}{1}{2}",
                                 modifier,
                                 PlacementLocationPrint(component.Placement),
                                 component.Name);
        }

        /// <summary>
        /// Attach placement codes to PRD modifications for the KDS
        /// </summary>
        /// <param name="tag"></param>
        /// <returns>string print version of the placement</returns>
        private static string PlacementLocationPrint(Component.PlacementLocationTag tag)
        {
            var placement = String.Empty;
            // Whole or unlisted placements give an empty string, so no placement code appears.
            switch (tag)
            {
                case Component.PlacementLocationTag.Left:
                    placement = "(L)";
                    break;
                case Component.PlacementLocationTag.Right:
                    placement = "(R)";
                    break;
                case Component.PlacementLocationTag.TopLeft:
                    placement = "(TL)";
                    break;
                case Component.PlacementLocationTag.BottomLeft:
                    placement = "(BL)";
                    break;
                case Component.PlacementLocationTag.TopRight:
                    placement = "(TR)";
                    break;
                case Component.PlacementLocationTag.BottomRight:
                    placement = "(BR)";
                    break;
            }
            return placement;
        }

        private static Item GenerateItem(string category, OrderedItem orderedMenuItem)
        {
            var displaySeat = "";
            // The seat prefix is used only when seats are enabled and the seat is set and not the
            // "-1" marker. For example, seat "3" and "Burger" give "S3Burger".
            if (ServerSystemSetting.SiteInfo.EnableSeatNumber &&
                !String.IsNullOrEmpty(orderedMenuItem.SeatNumber) && orderedMenuItem.SeatNumber != "-1") //-1 = none 
                displaySeat = "S" + orderedMenuItem.SeatNumber;

            Item item = new Item
            {
                name = displaySeat + orderedMenuItem.Name,
                qty = (int)orderedMenuItem.Quantity
            };
            return item;
        }

        private static string GetCheckMode(string orderType)
        {
            // Maps the four known order-type names to FreshKDS mode names; any other value,
            // including null, is passed through unchanged.
            switch (orderType)
            {
                case "DineIn":
                    return Renrotec.KitchenEngine.KitchenManagement.FreshKDS.Objects.Mode.ForHere.ToString();
                case "Takeout":
                    return Renrotec.KitchenEngine.KitchenManagement.FreshKDS.Objects.Mode.ToGo.ToString();
                case "Delivery":
                    return Renrotec.KitchenEngine.KitchenManagement.FreshKDS.Objects.Mode.Delivery.ToString();
                case "DriveThru":
                    return Renrotec.KitchenEngine.KitchenManagement.FreshKDS.Objects.Mode.DriveThru.ToString();
                default:
                    return orderType;
            }
        }

        private static void SendToFreshKDS(string kdsDevices, Renrotec.KitchenEngine.KitchenManagement.FreshKDS.Objects.Order order)
        {
            try
            {
                var restClient = new RestClient();
                // The token, the lowercased location id and the comma-separated lowercased device
                // ids go in default headers; the device header selects which displays receive the
                // order.
                restClient.AddDefaultHeader("x-integration-token", ServerSystemSetting.FreshKDSAuthenticationToken);
                restClient.AddDefaultHeader("x-location-id", ServerSystemSetting.FreshKDSLocationId.ToLower());
                restClient.AddDefaultHeader("x-device-ids", kdsDevices.ToLower());

                RestRequest request = new RestRequest();
                request.Resource = "";
                request.Method = Method.POST;
                request.RequestFormat = DataFormat.Json;

                var jsonToSend = JsonConvert.SerializeObject(order);
                request.AddParameter("application/json", jsonToSend, ParameterType.RequestBody);

                // Orders are posted to the "/integrators/kds-orders" path under the configured
                // FreshKDS base URI.
                restClient.BaseUrl = new Uri(string.Format("{0}/integrators/kds-orders", ServerSystemSetting.FreshKDSUri));

                // The response body is parsed as an OrderResponse, but nothing is done with the
                // result.
                var response = restClient.Execute(request).Content;
                var orderResponse = JsonConvert.DeserializeObject<OrderResponse>(response);
            }
            catch (Exception ex)
            {
                // A failure for one group is logged with its device ids, and the calling loop goes
                // on to the next group.
                Log.ErrorFormat("Error sending order to FreshKDS KDSDevices={0}", kdsDevices);
                Log.Error(ex);
            }
        }
    }
}
