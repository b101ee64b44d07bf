/*
 * Seeds the site's order-taking and payment rows into both the configuration database context and
 * the pushed snapshot, under the static ids that tests use to reach them. AddOrdersAndPayments
 * adds a counter device with its receipt printer, a bar area with sixteen seated locations, one
 * taxable menu item, credit card and due bill payment options, a void reason and the payment
 * settings. Some rows go only to the database (the due bill), some only to the snapshot (menu,
 * tax, credit card), and others to both with matching ids and field values. The payment ping URL
 * comes from Paymover, which on its first call starts an in-process HTTP listener on a free
 * loopback port and reuses it on every later call.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Backend.Tests
{
    internal static partial class ConfiguredSite
    {
        /// <summary>The counter till that takes orders and card payments; its receipts go to the "Kitchen" printer (the CUPS queue).</summary>
        internal static readonly Guid CounterId = Guid.NewGuid();
        /// <summary>
        /// Fresh ids are made once per test process, so every Prepare in that process writes the
        /// same ids, and tests can refer to these rows without reading them back.
        /// </summary>
        internal static readonly Guid CounterRegistrationId = Guid.NewGuid();
        internal static readonly Guid CounterPrinterId = Guid.NewGuid();
        internal static readonly Guid BarId = Guid.NewGuid();
        /// <summary>Bar seats, one per check the tests open (a seated location is taken until cleared).</summary>
        internal static readonly Guid[] BarSeats = Enumerable.Range(0, 16).Select(seat => Guid.NewGuid()).ToArray();
        internal static readonly Guid BurgerId = Guid.NewGuid();
        internal static readonly Guid SalesTaxId = Guid.NewGuid();
        internal static readonly Guid CreditCardOptionId = Guid.NewGuid();
        internal static readonly Guid VoidReasonId = Guid.NewGuid();
        internal static readonly Guid DueBillOptionId = Guid.NewGuid();
        /// <summary>
        /// Null until Paymover first runs; nothing shown here stops it, so one listener answers for
        /// the rest of the process.
        /// </summary>
        private static HttpListener _paymover;

        /// <summary>
        /// The back office's menu (a burger at 8.00 with a 10% sales tax), the counter till with its receipt printer and
        /// bar table, a credit card payment option, a due bill option, a void reason, and the card gateway: PPI's Paymover, whose SDK is the Paygateway
        /// stand-in inside the program; the program pings HttpPingUrl before each card call, answered here.
        /// </summary>
        static partial void AddOrdersAndPayments(RenrotecModelContainer db, CALSAVO snapshot)
        {
            // These three rows exist so the counter's Device row can point at real configuration
            // rows; their ids are new on every call and no test refers to them.
            var applicationType = new ApplicationType { ApplicationTypeId = Guid.NewGuid(), Name = "Counter POS" };
            var applicationConfiguration = new ApplicationConfiguration { ApplicationConfigurationId = Guid.NewGuid(), ApplicationTypeId = applicationType.ApplicationTypeId, Name = "Counter POS" };
            var deviceConfiguration = new DeviceConfiguration { DeviceConfigurationId = Guid.NewGuid(), Name = "Counter" };
            db.ApplicationTypes.Add(applicationType);
            db.ApplicationConfigurations.Add(applicationConfiguration);
            db.DeviceConfigurations.Add(deviceConfiguration);
            // The database row also carries the device and application configuration links, while
            // the snapshot row gets only id, name, registration and printer.
            db.Devices.Add(new Device { DeviceId = CounterId, Name = "Counter", RegistrationId = CounterRegistrationId, PrinterId = CounterPrinterId, DeviceConfigurationId = deviceConfiguration.DeviceConfigurationId, ApplicationConfigurationId = applicationConfiguration.ApplicationConfigurationId });
            snapshot.Devices.Add(new Devices { DeviceId = CounterId, Name = "Counter", RegistrationId = CounterRegistrationId, PrinterId = CounterPrinterId });
            // The printer model is added only to the snapshot, yet both printer rows point at its
            // id.
            var epson = new PrinterModels { PrinterModelId = Guid.NewGuid(), Name = "TM-T88V", Description = "EPSON TM-T88V", Manufacturer = "EPSON" };
            snapshot.PrinterModels.Add(epson);
            db.Printers.Add(new Printer { PrinterId = CounterPrinterId, Name = "Kitchen", Description = "Receipts", PrinterModelId = epson.PrinterModelId });
            snapshot.Printers.Add(new Printers { PrinterId = CounterPrinterId, Name = "Kitchen", Description = "Receipts", PrinterModelId = epson.PrinterModelId });

            db.Areas.Add(new Area { AreaId = BarId, Name = "Bar" });
            snapshot.Areas.Add(new Areas { AreaId = BarId, Name = "Bar" });
            // Seat 0 becomes "Bar 1" with table number "40", and seat 15 becomes "Bar 16" with
            // table "55"; each starts active and available, so every seat can be opened once.
            for (var seat = 0; seat < BarSeats.Length; seat++)
            {
                var name = "Bar " + (seat + 1);
                db.Locations.Add(new Location { LocationId = BarSeats[seat], AreaId = BarId, Name = name, Description = name, TableNumber = (40 + seat).ToString(), IsActive = true, Available = true });
                snapshot.Locations.Add(new Locations { LocationId = BarSeats[seat], AreaId = BarId, Name = name, TableNumber = (40 + seat).ToString(), IsActive = true, Available = true });
            }

            // The category id stays local because the burger is its only user.
            var food = Guid.NewGuid();
            snapshot.SalesCategories.Add(new SalesCategories { SalesCategoryId = food, Name = "Food", Description = "Food", ExternalCode = 1 });
            // TaxRate is a fraction: 0.10 means ten percent of a taxed amount.
            snapshot.Taxes.Add(new Taxes { TaxId = SalesTaxId, Name = "Sales tax", DisplayName = "Tax", TaxRate = 0.10m });
            // ExternalCode stores the numeric value of the DAL's Sales menu item type, tying the
            // row to that enum member.
            var sales = new MenuItemTypes { MenuItemTypeId = Guid.NewGuid(), Name = "Sales", EnumName = "Sales", ExternalCode = (int)Renrotec.DAL.DTO.MenuItemType.Sales };
            snapshot.MenuItemTypes.Add(sales);
            snapshot.MenuItems.Add(new MenuItems { MenuItemId = BurgerId, Name = "Burger", ButtonLabel = "Burger", MenuItemTypeId = sales.MenuItemTypeId, SalesCategoryId = food, IsActive = true, IsTaxable = true, PrintOnCheck = true });
            // This link row joins the burger to the sales tax by their ids.
            snapshot.MenuItemTaxes.Add(new MenuItemTaxes { MenuItemTaxId = Guid.NewGuid(), MenuItemId = BurgerId, TaxId = SalesTaxId });

            var creditCard = new PaymentOptionTypes { PaymentOptionTypeId = Guid.NewGuid(), Name = "Credit Card", EnumName = "CreditCard", EnumValue = (int)Renrotec.DAL.DTO.Payments.PaymentType.CreditCard };
            snapshot.PaymentOptionTypes.Add(creditCard);
            snapshot.PaymentOptions.Add(new PaymentOptions { PaymentOptionId = CreditCardOptionId, Name = "Visa", PaymentOptionTypeId = creditCard.PaymentOptionTypeId, IsActive = true });
            // Prepare creates this list when it builds the snapshot; the row makes the credit card
            // option active at SiteId.
            snapshot.PaymentOptionInActiveSites.Add(new PaymentOptionInActiveSites { PaymentOptionId = CreditCardOptionId, SiteId = SiteId });

            // A due bill: an alternate payment through the due-bill interface.
            var alternate = new PaymentOptionType { PaymentOptionTypeId = Guid.NewGuid(), Name = "Alternate", EnumName = "Alternate", EnumValue = (int)Renrotec.DAL.DTO.Payments.PaymentType.Alternate };
            db.PaymentOptionTypes.Add(alternate);
            // The Interface value sends this option through the due-bill interface; it is written
            // only to the database.
            db.PaymentOptions.Add(new PaymentOption { PaymentOptionId = DueBillOptionId, Name = "Due bill", PaymentOptionTypeId = alternate.PaymentOptionTypeId, IsActive = true, Interface = Renrotec.DAL.DTO.Payments.PaymentOptionInterface.DueBill });

            // The void reason a server picks to take an item off a check: the whole price.
            var voidType = new AdjustmentType { AdjustmentTypeID = Guid.NewGuid(), Name = "Void", EnumName = "Void" };
            db.AdjustmentTypes.Add(voidType);
            // With IsPercentage set, DefaultAmount 100 is read as a percentage: on an 8.00 item it
            // takes off 8.00.
            db.AdjustmentReasons.Add(new AdjustmentReason { AdjustmentReasonID = VoidReasonId, Description = "Wrong item", AdjustmentTypeID = voidType.AdjustmentTypeID, ItemApplicable = true, IsPercentage = true, DefaultAmount = 100 });
            snapshot.AdjustmentTypes.Add(new AdjustmentTypes { AdjustmentTypeId = voidType.AdjustmentTypeID, Name = "Void", EnumName = "Void" });
            // The snapshot copy repeats the database row's id, type and amounts, so both sources
            // agree on the same reason.
            snapshot.AdjustmentReasons.Add(new AdjustmentReasons { AdjustmentReasonID = VoidReasonId, Description = "Wrong item", AdjustmentTypeID = voidType.AdjustmentTypeID, ItemApplicable = true, IsPercentage = true, DefaultAmount = 100 });

            // The restaurant's time zone (the checks' business dates; 013 builds no restaurant configuration without it).
            foreach (var site in snapshot.Sites.Where(s => s.SiteId == SiteId && s.TimeZoneId == null))
                site.TimeZoneId = "UTC";

            // These three settings share one "Payment" subsystem row: Setting reuses a parent it
            // finds in the context, or adds it.
            Setting(db, "Payment", "CreditCardProcessorEngine", "PPI");
            // The "N" format prints the site id as 32 hex digits without hyphens, so each site id
            // yields its own token.
            Setting(db, "Payment", "PPI.AccountToken", "ppi-site-" + SiteId.ToString("N"));
            // Paymover may start the listener here, and it returns the URL the program pings.
            Setting(db, "Payment", "HttpPingUrl", Paymover());
        }

        /// <summary>Paymover's web address as the PPI adapters ping it: any answer with a body means on line.</summary>
        private static string Paymover()
        {
            // Only the first call builds the listener; later calls return the existing prefix.
            if (_paymover == null)
            {
                // Port 0 makes the OS choose a free port; the probe is stopped right after reading
                // it, which frees the port for the HttpListener.
                var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                // HttpListener prefixes have to end in "/", so the URL includes it.
                var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                _paymover = new HttpListener();
                _paymover.Prefixes.Add(url);
                _paymover.Start();
                // The loop runs in the background, so Paymover returns at once while every request
                // keeps getting an answer.
                Task.Run(async () =>
                {
                    while (_paymover.IsListening)
                    {
                        HttpListenerContext context;
                        // GetContextAsync throws once the listener is stopped or closed, and the
                        // catch ends the loop without an unobserved error.
                        try { context = await _paymover.GetContextAsync(); } catch { return; }
                        // Every request gets the same short ASCII body whatever its path or
                        // method, and the summary above treats any body as on line.
                        var body = Encoding.ASCII.GetBytes("Paymover");
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
            }
            return string.Join("", _paymover.Prefixes);
        }
    }
}
