/*
 * Turns a check's items, grouped by kitchen location, into one XML order file for kitchen display
 * stations. SendAsync queues the work on the thread pool. SeparateItemsByRoute regroups items by
 * the set of location external codes they go to, ExportSeparateRoutesToXML2 reads the table
 * number, and ExportToXmlFile2 builds the order ID, items and condiments and serializes the
 * transaction. The routed sequence is lazy and is enumerated several times, and each pass redoes
 * the grouping and rewrites the OrderedItems of one shared Check. Background failures are logged
 * and then dropped.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using log4net;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.KitchenEngine.Interfaces;
using Renrotec.KitchenEngine.LogicControls.Objects;
using Renrotec.KitchenEngine.LogicControls.Objects.Enum;
using Renrotec.KitchenEngine.Transaction;
using Renrotec.PrintEngine.PrintManagement.Helper;
using CyvoFen.Core.DTO.Data;

namespace Renrotec.KitchenEngine.LogicControls
{
    static class KitchenOutput
    {
        private static readonly ILog Log = LogManager.GetLogger("NSOE.Kitchen");
        /// <summary>
        /// Prefix for memo text sent as condiments, so a memo "no ice" becomes "M: no ice".
        /// </summary>
        static string MEMO_FORMAT = "M: {0}";


        /// <summary>
        /// Returns immediately, and the grouping and file export run later on a thread-pool thread,
        /// so the file may not exist yet when this returns.
        /// </summary>
        public static void SendAsync(Dictionary<Location, List<OrderedMenuItem>> items, KitchenCheck check, KitchenTransactionType transactionType, KitchenOutputConfiguration config)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    // SeparateItemsByRoute only builds a lazy sequence here; its grouping actually
                    // runs when the export enumerates it on this background thread.
                    ExportSeparateRoutesToXML2(
                        SeparateItemsByRoute(items, check, config),
                        transactionType);
                }
                catch (Exception)
                {
                    // Already logged by ExportSeparateRoutesToXML2.
                }
            });
        }

        /// <summary>
        /// Rejects an empty route set, takes the table number from the shared check, and logs any
        /// exception before rethrowing it, which is why SendAsync's catch stays silent.
        /// </summary>
        private static void ExportSeparateRoutesToXML2(IEnumerable<Tuple<string, Check>> routedItemChecks, KitchenTransactionType transactionType)
        {

            try
            {
                if (!routedItemChecks.Any())
                    return;

                var check = routedItemChecks.First().Item2;

                // Table numbers that are empty or not plain integers go out as 0, e.g. "12" gives
                // 12 but "A5" gives 0.
                var guestTable = 0;
                if (!string.IsNullOrEmpty(check.TableNumber))
                {
                    if (!Int32.TryParse(check.TableNumber, out guestTable))
                        guestTable = 0;
                }

                ExportToXmlFile2(routedItemChecks, guestTable, transactionType);

            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

        }

        
        /// <summary>
        /// Regroups items so each output group holds the items sent to exactly the same set of
        /// locations, keyed by those locations' external codes joined with commas. As an iterator
        /// it does nothing until enumerated, and every yielded tuple carries the same Check object,
        /// whose OrderedItems is replaced before each yield, so a tuple's items must be read before
        /// moving to the next tuple.
        /// </summary>
        public static IEnumerable<Tuple<string, Check>> SeparateItemsByRoute(Dictionary<Location, List<OrderedMenuItem>> items, KitchenCheck check, KitchenOutputConfiguration config)
        {
            // key = OrderedMenuItem
            // value = Locations the item is routed to
            var orderedMenuItemsToLocations = new Dictionary<OrderedMenuItem, List<Location>>();

            //put all the ordered items into the dictionary based on the location associated with the product
            foreach (var key in items.Keys)
            {
                if (items[key].Count > 0)
                {
                    foreach (var orderedMenuItem in items[key])
                    {
                        // An item listed under several locations gets one entry holding all of
                        // them, and a location repeated for the same item is recorded once.
                        if (!orderedMenuItemsToLocations.ContainsKey(orderedMenuItem))
                            orderedMenuItemsToLocations.Add(orderedMenuItem, new List<Location>());

                        if (!orderedMenuItemsToLocations[orderedMenuItem].Contains(key))
                            orderedMenuItemsToLocations[orderedMenuItem].Add(key);
                    }
                }
            }
            var orderedItems = new Dictionary<string, List<OrderedMenuItem>>();
            // Locations without an external code are left out of the key: an item routed to
            // locations coded 3 and 7 and one uncoded location gets "3,7", and an item with no
            // coded locations gets the empty key. Every item's locations are collected in the same
            // pass over items.Keys, so items sent to the same coded locations always get the same
            // key.
            foreach (var pair in orderedMenuItemsToLocations)
            {
                //just need the external codes from the locations
                var values = pair.Value.Where(location => location.ExternalCode != null)
                                       .Select(location => new { location, location.ExternalCode })
                                       .Where(a => a.ExternalCode != null)
                                       .Select(a => a.ExternalCode.Value)
                                       .ToList();

                //create a comma delimited string of the external codes
                var externalCodesAsCSV = String.Join(",", values.Select(n => n.ToString(CultureInfo.InvariantCulture)).ToArray());

                if (!orderedItems.ContainsKey(externalCodesAsCSV))
                    orderedItems.Add(externalCodesAsCSV, new List<OrderedMenuItem>());

                orderedItems[externalCodesAsCSV].Add(pair.Key);
            }

            // Like items are merged only when the output configuration asks for it, and items are
            // sorted by seat only when the site enables seat numbers.
            ItemOrganizerOptions organizerOption = new ItemOrganizerOptions();
            if (config.ConsolidateLikeItems)
                organizerOption |= ItemOrganizerOptions.ConsolidateSimilarItems;

            bool showSeatNumbers = ServerSystemSetting.SiteInfo.EnableSeatNumber;
            if (showSeatNumbers)
                organizerOption |= ItemOrganizerOptions.SortBySeat;

            var organizer = new OrderedItemOrganizer(organizerOption); 

            foreach (var key in orderedItems.Keys)
            {
                if (orderedItems[key].Count > 0)
                {
                    check.CheckInfo.OrderedItems = organizer.GetItemListForOutput(orderedItems[key]);
                    yield return new Tuple<string, Check>(key, check.CheckInfo);
                }
            }            
        }
        
                
        /// <summary>
        /// Builds one transaction from all route groups and writes it as XML. The first tuple's
        /// Check supplies the order-level fields, and because every tuple holds the same Check
        /// object, that is the check itself.
        /// </summary>
        private static void ExportToXmlFile2(IEnumerable<Tuple<string, Check>> routedItemChecks, int guestTable, KitchenTransactionType transactionType)
        {
            Log.DebugFormat("ExportToXmlFile2 called routedItemChecks={0}", routedItemChecks.Count());

            if (!routedItemChecks.Any())
            {
                Log.Error("routedItemChecks is empty, xml will not export");
                return;
            }

            var check = routedItemChecks.First().Item2;

            const string category = "NA";

            //set defaults
            var orderTransType = OrderTransType.New;
            var itemTransType = ItemTransType.New;

            // Modify marks the order as modified. Both delete types mark the order modified and
            // every item deleted. New, or any other value, keeps both as New.
            switch (transactionType)
            {
                case KitchenTransactionType.New:
                    break;
                case KitchenTransactionType.Modify:
                    orderTransType = OrderTransType.Modify;
                    break;
                case KitchenTransactionType.DeleteCheck:
                    orderTransType = OrderTransType.Modify;
                    itemTransType = ItemTransType.Delete;
                    break;
                case KitchenTransactionType.DeleteItems:
                    orderTransType = OrderTransType.Modify;
                    itemTransType = ItemTransType.Delete;
                    break;
            }

            // The order ID keeps only the last four digits of the check number, e.g. 1234567 gives
            // "4567" while 42 stays "42".
            var Id = check.CheckNumber.ToString();
            if (Id.Length >= 4)
                Id = Id.Substring(Id.Length - 4);

            // The setting counts as on only when its value reads "true" in any letter case; a
            // missing setting or a null value leaves it off.
            var itemOnExistingCheck = SystemSettings.Instance.GetSetting("Kitchen", "ItemsOnExistingCheck");
            var kitchenSendItemsOnExistingChecks = false;
            if (itemOnExistingCheck != null)
            {
                kitchenSendItemsOnExistingChecks = ((itemOnExistingCheck.Value??"").ToLower() == "true");
            }

            // A check already sent to the kitchen either updates the existing order (when the
            // setting is on or this is a DeleteItems send) or becomes a new order with a letter
            // suffix. For example, a count of 1 yields IntToLetters(2) = "b", so "4567" becomes
            // "4567b".
            if (check.SubmitToKitchenCount >= 1)
            {
                if (kitchenSendItemsOnExistingChecks || transactionType == KitchenTransactionType.DeleteItems)
                {
                    orderTransType = OrderTransType.Modify;
                }
                else
                    Id += IntToLetters(check.SubmitToKitchenCount + 1);
            }

            var transaction = new Objects.Transaction
            {
                Order =
                {                    
                    OrderID = Id,                     
                    OrderTransType = orderTransType,
                    OrderStatus = OrderStatus.InProcess,
                    Destination = check.AreaName,
                    ServerName = check.ServerName,
                    Customer = new Customer
                    {
                        Phone = check.GuestPhoneNumber
                    },
                    GuestTable = guestTable
                }
            };

            // Computed before the group loop so the guest line below is addressed to every station
            // that receives any item.
            var kdsStations = GetKdsStationsForAllRoutedItems(routedItemChecks);

            // When the check carries a guest identifier, a header line is added first so it comes
            // before the food items. It has an empty-GUID ID, int.MinValue as its quantity and no
            // condiments.
            if (!string.IsNullOrEmpty(check.GuestIdentifier))
            {    
                var guestInfoItem = new Item
                {
                    ItemID = Guid.Empty.ToString(),
                    ItemName = check.GuestIdentifier,
                    ItemTransType = itemTransType,
                    Quantity = int.MinValue,
                    Category = category,
                    KDSStation = kdsStations,
                    ItemColor = new Color { FG = 224, BG = 8, Value = "-" }
                };

                transaction.Order.Item.Add(guestInfoItem);
            }

            // Each group's items are read while its tuple is current, since the next enumeration
            // step replaces the shared check's OrderedItems.
            foreach (var routedItemCheck in routedItemChecks)
            {
                var routedCheck = routedItemCheck.Item2;
                var kdsStation = routedItemCheck.Item1;

                foreach (var item in routedCheck.OrderedItems)
                {
                    // Normalizes seat numbers to integer strings before sorting and writes them
                    // back onto the items. An empty seat becomes "-1", "3" stays "3", and "A"
                    // becomes "0" because a failed TryParse writes 0.
                    var seatNumber = -1;

                    if (!string.IsNullOrEmpty(item.SeatNumber))
                    {
                        Int32.TryParse(item.SeatNumber, out seatNumber);
                    }

                    item.SeatNumber = seatNumber.ToString();                

                }

                // Int32.Parse cannot fail here because only integer strings remain; items without
                // a seat (-1) sort first.
                foreach (var orderedItemToSerialize in routedCheck.OrderedItems.OrderBy(x => Int32.Parse(x.SeatNumber)))
                {                
                    var item = GenerateItem(category, kdsStation, orderedItemToSerialize, itemTransType);

                    if (transactionType != KitchenTransactionType.DeleteCheck &&
                        transactionType != KitchenTransactionType.DeleteItems)
                    {
                        foreach (var servingOption in orderedItemToSerialize.ServingOptions)
                        {
                            item.Condiment.Add(GenerateCondiment(servingOption));
                        }

                        // Each component is followed directly by its own serving options, so they
                        // appear grouped under it.
                        foreach (var add in orderedItemToSerialize.Components)
                        {
                            item.Condiment.Add(GenerateCondiment(add));

                            foreach (var servingOption in add.ServingOptions)
                            {
                                item.Condiment.Add(GenerateCondiment(servingOption));
                            }
                        }

                        foreach (var memo in orderedItemToSerialize.Memos)
                        {
                            item.Condiment.Add(GenerateCondiment(string.Format(MEMO_FORMAT, memo)));
                        }
                    }

                    transaction.Order.Item.Add(item);

                    if (transactionType == KitchenTransactionType.DeleteItems)
                    {
                        // The suffix is added to the base ID, so the last item's sequence sets it.
                        // A sequence of 1 or less adds IntToLetters(0) = "".
                        transaction.Order.OrderID = Id + IntToLetters(orderedItemToSerialize.SubmitToKitchenSequence > 1 ? orderedItemToSerialize.SubmitToKitchenSequence : 0);
                    }
                }
            }

            var ser = new XmlSerializer(transaction.GetType());

            // Output goes beside the entry executable. The KitchenOutput folder must already
            // exist, or XmlWriter.Create throws and the send is only logged.
            var actualFilePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            // DeleteCheck builds the transaction but writes no file; the three listed types each
            // write one file named with a new GUID.
            if (transactionType == KitchenTransactionType.New || transactionType == KitchenTransactionType.Modify || transactionType == KitchenTransactionType.DeleteItems)
            {
                var exportXmlGuid = Guid.NewGuid();
                using (XmlWriter writer = XmlWriter.Create(actualFilePath + "\\KitchenOutput\\" + exportXmlGuid + ".xml"))
                {
                    ser.Serialize(writer, transaction);
                }

                // A failure writing the debug copy is logged and swallowed, so it cannot affect
                // the main file, which is already closed; both files share the GUID name.
                try
                {
                    if (ApplicationSettings.ExportLogicControlsXMLDebugFile)
                    {
                        using (
                            XmlWriter writer =
                                XmlWriter.Create(actualFilePath + "\\KitchenOutputDebug" + "\\" +
                                                 exportXmlGuid + ".xml"
                                    ))
                        {
                            ser.Serialize(writer, transaction);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);

                }
            }
        }

        /// <summary>
        /// Merges the station lists of all groups without duplicates, e.g. keys "1,2" and "2,3"
        /// give "1,2,2,3," and then "1,2,3". With no tuples, Remove would get -1 and throw; the
        /// caller's empty check comes first.
        /// </summary>
        private static string GetKdsStationsForAllRoutedItems(IEnumerable<Tuple<string, Check>> routedItemChecks)
        {
            var stations = "";
            foreach (var routedItemCheck in routedItemChecks)
            {
                stations = stations + routedItemCheck.Item1 + ",";
            }
            stations = stations.Remove(stations.Length - 1);

            var distinctStations = stations.Split(',').Distinct().ToList();
            return string.Join(",", distinctStations);
        }

        /// <summary>
        /// Converts a number to a bijective base-26 letter suffix, so 1 is "a", 26 is "z" and 27 is
        /// "aa", while zero or negative gives "". Decrementing before each digit is what lets 26
        /// map to "z" instead of carrying over.
        /// </summary>
        public static string IntToLetters(int value)
        {
            string result = string.Empty;
            while (--value >= 0)
            {
                result = (char)('a' + value % 26) + result;
                value /= 26;
            }
            return result;
        }

        /// <summary>
        /// Joins a quantity prefix, a placement tag and the name. Add with quantity 3 gives "3+ ",
        /// Extra with quantity 1 gives "x ", and Remove gives "NO " at any quantity; other
        /// modifiers add nothing. For example, Extra, quantity 2, Left and Cheese give "2x
        /// (L)Cheese".
        /// </summary>
        private static Condiment GenerateCondiment(Component condimentItem)
        {
            var condiment = new Condiment
            {
                CondimentID = condimentItem.Id.ToString(),
                Action = CondimentAction.Add,
                CondimentTransType = CondimentTransType.New,
            };

            var quantityMod = "";

            switch (condimentItem.Modifier)
            {
                case Component.ComponentModifier.Add:
                    quantityMod = string.Format("{0}+ ", condimentItem.Quantity > 1 ? condimentItem.Quantity.ToString(CultureInfo.InvariantCulture) : "");
                    break;
                case Component.ComponentModifier.Extra:
                    quantityMod = string.Format("{0}x ", condimentItem.Quantity > 1 ? condimentItem.Quantity.ToString(CultureInfo.InvariantCulture) : "");
                    break;
                case Component.ComponentModifier.Remove:
                    quantityMod = "NO ";
                    break;
            }

            var placementMod = PlacementLocationPrint(condimentItem.Placement);

            condiment.CondimentName = string.Format("{0}{1}{2}", quantityMod, placementMod, condimentItem.Name);

            return condiment;
        }

        private static Condiment GenerateCondiment(OrderedItem orderedItem)
        {
            return new Condiment
            {
                CondimentID = orderedItem.Id.ToString(),
                CondimentName = orderedItem.Name,
                Action = CondimentAction.Add,
                CondimentTransType = CondimentTransType.New,
            };
        }

        /// <summary>
        /// Placements not listed give an empty tag, so the name follows the quantity prefix
        /// directly.
        /// </summary>
        private static string PlacementLocationPrint(Component.PlacementLocationTag placement)
        {
            var placementMod = string.Empty;

            switch (placement)
            {
                case Component.PlacementLocationTag.Left:
                    placementMod = "(L)";
                    break;
                case Component.PlacementLocationTag.Right:
                    placementMod = "(R)";
                    break;
                case Component.PlacementLocationTag.TopLeft:
                    placementMod = "(TL)";
                    break;
                case Component.PlacementLocationTag.BottomLeft:
                    placementMod = "(BL)";
                    break;
                case Component.PlacementLocationTag.TopRight:
                    placementMod = "(TR)";
                    break;
                case Component.PlacementLocationTag.BottomRight:
                    placementMod = "(BR)";
                    break;
            }
            return placementMod;
        }

        /// <summary>
        /// Each call makes a fresh GUID, so the same memo sent twice never shares an ID.
        /// </summary>
        private static Condiment GenerateCondiment(string memo)
        {
            return new Condiment
            {
                CondimentID = Guid.NewGuid().ToString(),
                CondimentName = memo,
                Action = CondimentAction.Add,
                CondimentTransType = CondimentTransType.New,
            };
        }

        private static Item GenerateItem(string category, string kdsStation, OrderedItem orderedMenuItem, ItemTransType transType)
        {
            var item = new Item
            {
                ItemID = orderedMenuItem.Id.ToString(),
                ItemName = orderedMenuItem.Name,
                ItemTransType = transType,
                Quantity = (int) orderedMenuItem.Quantity,
                Category = category,
                KDSStation = kdsStation
            };

            // A seat banner is added only when the site shows seat numbers and the item had a
            // seat. "-1" marks no seat, while a seat that failed to parse shows as "==SEAT 0==".
            if (ServerSystemSetting.SiteInfo.EnableSeatNumber && !string.IsNullOrEmpty(orderedMenuItem.SeatNumber) && orderedMenuItem.SeatNumber != "-1")
            {
                item.ItemPreModifier = new PreModifier()
                {
                    ItemPreModifierCount = 1,
                    ItemPreModifierS0 = ("==SEAT " + orderedMenuItem.SeatNumber + "==")
                };
            }

            return item;
        }
    }
}
