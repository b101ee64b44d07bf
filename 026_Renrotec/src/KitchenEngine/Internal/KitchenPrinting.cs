/*
 * Sends a kitchen check to every kitchen printer that has items, on a thread-pool thread.
 * SendAsync bumps a shared queue-length counter and queues SendToPrinter. SendToPrinter reads
 * cached settings once, then handles the component dictionary and then the item dictionary. For
 * each printer key it maps a fresh printable check, organizes that printer's items, may attach
 * items routed from other stations, and prints an HTML receipt. Each key packs a one-character
 * print flag, a 36-character location GUID and the printer name. Print errors are caught and
 * logged per printer, and the counter is decremented when the pass ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AutoMapper;
using Renrotec.CacheManagement;
using Renrotec.Common.Performance;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.PrintEngine.PrintManagement.Helper;
using Renrotec.KitchenEngine.Transaction;
using log4net;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.DTO.Printing;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.KitchenEngine.Internal
{
    internal static class KitchenPrinting
    {
        /// <summary>
        /// Length of a Guid in hyphenated text form; with the one-character flag in front, the
        /// printer name in a key starts at index 37.
        /// </summary>
        private const int GUID_LENGTH = 36;

		private static readonly ILog Log = LogManager.GetLogger("NSOE.Kitchen");

        /// <summary>
        /// Returns at once. The counter goes up before queuing, so it also counts work still
        /// waiting in the pool. Any exception escaping SendToPrinter is logged here, because an
        /// unhandled exception on a pool thread would end the process.
        /// </summary>
        public static void SendAsync( Dictionary<string, List<OrderedMenuItem>> items, KitchenCheck check, KitchenOutputConfiguration config, Dictionary<string, List<OrderedMenuItem>> itemComponents)
        {
            Interlocked.Increment(ref Measurements.KitchenPrinterQueueLength);

            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    SendToPrinter(items, check, config, itemComponents);
                }
                catch (Exception e)
                {
                    Log.ErrorFormat("KitchenTransaction Print Error {0}", e);
                }
            });
        }

        /// <summary>
        /// Handles component lists first, then item lists; keys whose list is empty are skipped. An
        /// exception thrown outside the per-printer try blocks, such as from settings parsing, ends
        /// the pass for all remaining printers.
        /// </summary>
        internal static void SendToPrinter(Dictionary<string, List<OrderedMenuItem>> items, KitchenCheck check, KitchenOutputConfiguration config, Dictionary<string, List<OrderedMenuItem>> itemComponents)
        {
            try
            {
            var printerManager = PrintEngineManager.Instance;  
            // Fetched once per pass and reused for every printer key's notify check.
            var locationPrinters = GetLocationPrinters();
            var printSettings = CacheManager.Instance.CALSAVOJson.CacheData.SystemSettings.SingleOrDefault(o => o.Name == "PrintItemByCourse");
            // A missing setting or a null value falls back to "False". Any value bool.Parse cannot
            // read throws, and no printer receives the check.
            var printItemByCourse = bool.Parse((printSettings != null ? printSettings.Value : null) ?? false.ToString());

			// Component lists are optional; when null, only the item dictionary is printed.
			if (itemComponents != null)
            {
				foreach (var printerName in itemComponents.Keys)
				{
					if (itemComponents[printerName].Count > 0)
					{
						// Example: a key of "0", then a 36-character GUID, then "Grill" gives
						// "Grill".
						var actualPrinterName = printerName.Substring(GUID_LENGTH + 1);

						var seatNumbersEnabled = config.SeatNumbersEnabled;
						// Seat grouping needs both the global seat-number switch and the printer's
						// own flag.
						var groupBySeat = seatNumbersEnabled ? GroupItemsBySeatEnabledForPrinter(actualPrinterName) : false;
						// Only a leading "0" prints. Any other flag still builds the check, but it
						// is never sent.
						var dontActuallyPrint = printerName.Substring(0, 1) != "0";

						var itemOrganizerOptions = ItemOrganizerOptions.None;
						if (config.ConsolidateLikeItems) { itemOrganizerOptions = itemOrganizerOptions | ItemOrganizerOptions.ConsolidateLikeItems; }
						if (groupBySeat) { itemOrganizerOptions = itemOrganizerOptions | ItemOrganizerOptions.GroupBySeat; }

						var itemOrganizer = new OrderedItemOrganizer(itemOrganizerOptions);

						// Each printer gets a new mapped check, so the options and item lists set
						// below do not carry over between printers.
						var checkForPrinter = Mapper.Map<Check>(check.CheckInfo);
						checkForPrinter.PrintOptions.PrintSeatNumbers = seatNumbersEnabled;
						checkForPrinter.PrintOptions.GroupBySeatNumber = groupBySeat;
						checkForPrinter.PrintOptions.PrintItemByCourse = printItemByCourse;
						checkForPrinter.OrderedItems = itemOrganizer.GetItemComponentListForOutput(itemComponents[printerName]);
						// Items from other stations are attached only when notify is enabled and
						// this key's location and printer pair is a kitchen location printer.
						// Otherwise the list is empty, not null.
						checkForPrinter.CoursedOrderedItems = config.NotifyStationsEnabled && IsValidLocationPrinterToNotify(printerName, locationPrinters)
							? UpdateCheckForNotifyStations(printerName, itemComponents)
							: new List<OrderedMenuItem>();

						try
						{
							if (dontActuallyPrint == false)
							{
								// Components print as KitchenHTML, while plain items below print
								// as Kitchen; one copy each.
								printerManager.PrintHTMLReceipt( ReceiptType.KitchenHTML, checkForPrinter, actualPrinterName, 1);
							}
						}
						catch (System.Drawing.Printing.InvalidPrinterException)
						{
							// A missing printer is only logged as a warning, and the loop goes on
							// to the next key.
							Log.WarnFormat("PRINTER NOT FOUND: {0}", actualPrinterName);
						}
						catch (Exception e)
						{
							Log.ErrorFormat("KitchenTransaction Print Error {0}", e);
						}
					}
				}
            }

            // Same steps as the component pass, but it uses GetItemListForOutput, the Kitchen
            // receipt type and, for notify items, this item dictionary.
            foreach (var printerName in items.Keys)
            {
                if (items[printerName].Count > 0)
                {
                    var actualPrinterName = printerName.Substring(GUID_LENGTH + 1);
                    var seatNumbersEnabled = config.SeatNumbersEnabled;
                    var groupBySeat = seatNumbersEnabled ? GroupItemsBySeatEnabledForPrinter(actualPrinterName) : false;
                    var dontActuallyPrint = printerName.Substring(0, 1) != "0";

                    var itemOrganizerOptions = ItemOrganizerOptions.None;
                    if (config.ConsolidateLikeItems) { itemOrganizerOptions = itemOrganizerOptions | ItemOrganizerOptions.ConsolidateLikeItems; }
                    if (groupBySeat) { itemOrganizerOptions = itemOrganizerOptions | ItemOrganizerOptions.GroupBySeat; }

                    var itemOrganizer = new OrderedItemOrganizer(itemOrganizerOptions);

                    var checkForPrinter = Mapper.Map<Check>(check.CheckInfo);
                    checkForPrinter.PrintOptions.PrintSeatNumbers = seatNumbersEnabled;
                    checkForPrinter.PrintOptions.GroupBySeatNumber = groupBySeat;
                    checkForPrinter.PrintOptions.PrintItemByCourse = printItemByCourse;
                    checkForPrinter.OrderedItems = itemOrganizer.GetItemListForOutput(items[printerName]).ToList();
                    checkForPrinter.CoursedOrderedItems = config.NotifyStationsEnabled && IsValidLocationPrinterToNotify(printerName, locationPrinters)
                        ? UpdateCheckForNotifyStations(printerName, items)
                        : new List<OrderedMenuItem>();

                    try
                    {
                        if (dontActuallyPrint == false)
                        {
                            printerManager.PrintHTMLReceipt( ReceiptType.Kitchen, checkForPrinter, actualPrinterName, 1);
                        }
                    }
                    catch (System.Drawing.Printing.InvalidPrinterException)
                    {
                        Log.WarnFormat("PRINTER NOT FOUND: {0}", actualPrinterName);
					}
					catch (Exception e)
					{
						Log.ErrorFormat("KitchenTransaction Print Error {0}", e);
					}
                }
            }
            }
            finally
            {
                // Pairs with the increment in SendAsync and runs even when an exception escapes.
                Interlocked.Decrement(ref Measurements.KitchenPrinterQueueLength);
            }
        }

        /// <summary>
        /// Looks the printer up by name, ignoring case. No match gives false, and so does more than
        /// one match, because SingleOrDefault throws and the exception is caught.
        /// </summary>
        private static bool GroupItemsBySeatEnabledForPrinter(string printerName)
        {
            try
            {
                var printerForCheck = CacheManager.Instance.Printers.Where(p => p.Name.ToLower() == printerName.ToLower()).Select(p => p).SingleOrDefault();
                if (printerForCheck != null)
                {
                    return printerForCheck.GroupBySeatNumber;
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                //Nothing to do we just move on and this printer's grouping will remain false
            }

            return false;
        }

        /// <summary>
        /// Captured once when the type is initialized; used by the location lookups below.
        /// </summary>
        private static readonly CacheManager cacheManager = CacheManager.Instance;

        /// <summary>
        /// Both the location Guid and the printer name must match one pair. The name comparison
        /// through Equals is exact and case-sensitive. Malformed GUID text makes the Guid
        /// constructor throw.
        /// </summary>
        private static bool IsValidLocationPrinterToNotify(string locationIdPrinterName, List<dynamic> locationPrinters)
        {
            Guid locationId = new Guid(locationIdPrinterName.Substring(1, GUID_LENGTH));
            string printerName = locationIdPrinterName.Substring(GUID_LENGTH + 1, locationIdPrinterName.Length - (GUID_LENGTH + 1));

            return locationPrinters
                        .Where(lp => (lp.LocationId.Equals(locationId))
                            && (lp.PrinterName.Equals(printerName)))
                        .Any();
        }

        /// <summary>
        /// Builds one (LocationId, PrinterName) pair per printer of each location listed for the
        /// kitchen site. The pairs are returned as dynamic, so callers read their members
        /// late-bound.
        /// </summary>
        private static List<dynamic> GetLocationPrinters()
        {
            var kitchenLocations = cacheManager.CALSAVOJson.CacheData.KitchenSiteKitchenLocations.Select(kl => kl.LocationId);

            var locationPrinters = cacheManager.Locations
                                         .Where(l => kitchenLocations.Contains(l.LocationId))
                                         .SelectMany(locations => locations.LocationPrinters, (location, printer) => new { LocationId = location.LocationId, PrinterName = printer.PrinterName })
                                         .AsEnumerable()
                                         .ToList<dynamic>();
            return locationPrinters;
        }

        /// <summary>
        /// For the printer at location L, walks every other key's items and each metadata route. A
        /// route is a 36-character location id followed by display text. Routes starting with L are
        /// skipped, and so are routes already added for the same item Id and text. Each kept route
        /// adds a copy whose only metadata is that text. Example: an item with routes
        /// &lt;A&gt;+"Bar" and &lt;L&gt;+"Grill" yields one copy with metadata ["Bar"].
        /// </summary>
        private static List<OrderedMenuItem> UpdateCheckForNotifyStations(string locationIdPrinterName, Dictionary<string, List<OrderedMenuItem>> items)
        {
            var itemsForOutput = new List<OrderedMenuItem>();
            string locationIdString = locationIdPrinterName.Substring(1, GUID_LENGTH); // change to string format "468ddf7c-7c27-4bcf-8a9f-be5299f0c72f" for matching with values sent from POS via metadata using Guid.ToString()

            foreach (KeyValuePair<string, List<OrderedMenuItem>> itemsForPrinter in items.Where(k => k.Key != locationIdPrinterName)) // do not send items from line cook station to line cook station
            {
                foreach (OrderedMenuItem itemForPrinter in itemsForPrinter.Value)
                {
                    foreach (string route in itemForPrinter.Metadata)
                    {
                        if (itemsForOutput.Where(o => o.Id == itemForPrinter.Id && o.Metadata[0] == route.Substring(locationIdString.Length)).Any() == false // don't add duplicate items
                                && route.Substring(0, locationIdString.Length) != locationIdString) // do not send items back to originating printer
                        {
                            var itemForOutput = new OrderedMenuItem();
                            // The item is copied, so replacing its metadata leaves the original
                            // that other printers use unchanged.
                            Mapper.Map(itemForPrinter, itemForOutput);
                            itemForOutput.Metadata = new List<string>() { route.Substring(locationIdString.Length) }; // replace desination location with originating location for display
                            itemsForOutput.Add(itemForOutput);
                        }
                    }
                }
            }

            // The collected copies are merged by consolidating like items before they are
            // returned.
            var reprintItemOrganizer = new OrderedItemOrganizer(ItemOrganizerOptions.ConsolidateLikeItems);
            return reprintItemOrganizer.GetItemListForOutput(itemsForOutput);
        }
    }
}
