namespace Renrotec.PrintEngine.PrintManagement {
    using System;
    using Renrotec.Common.Session;
    using CyvoFen.Core.DTO.Printing;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.PrintEngine.PrintManagement.Data;
    using log4net;
    using Unity;
    using Renrotec.DAL;
    using Renrotec.SessionManagement;
    using Renrotec.Common.Exceptions;
    using Renrotec.Common.Topic;
    using Renrotec.DAL.DTO.Configuration;
    using Renrotec.DAL.DTO.Customer;
    using Renrotec.DAL.DTO.Payments;
    using CyvoFen.Core.DTO.Data;
    using CyvoFen.OrderEntry.PrinterManagement;
    using Renrotec.Common.Messages;
    using Renrotec.Common.Utilities;
    using Renrotec.Common.Utils;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.ServiceModel;
    using Renrotec.CacheManagement;
    using MELVAVEL.DTOAdapter.CALSAVOModels;
    using StaffFacingSiteSettings = Renrotec.Common.Utils.StaffFacingSiteSettings;
    using AutoMapper;
    using Dtos = CyvoFen.Core.DTO.Data;
    using Renrotec.PrintEngine.HTMLReport;
    using CyvoFen.Core.Localization;
    using CyvoFen.OrderEntry.CalculationEngine;
	using CyvoFen.Reporting.Mapping;
    using Renrotec.CacheManagement.CALSAVOJsonDAL;
    using Printer = Renrotec.DAL.DTO.Configuration.Printer;
    using Check = Renrotec.DAL.DTO.Payments.Check;
    using Payment = Renrotec.DAL.DTO.Payments.Payment;
    using PaymentType = Renrotec.DAL.DTO.Payments.PaymentType;
    using OrderItem = Renrotec.DAL.DTO.OrderItems.OrderItem;
    using OrderType = Renrotec.DAL.DTO.OrderType;
    using CheckTransactionType = Renrotec.DAL.DTO.CheckTransactionType;
    using System.IO;
    using Location = Renrotec.DAL.DTO.Configuration.Location;

    /// <summary>
    /// Implementation of the Renrotec Printing services. This includes printing of all Renrotec Restaurant receipts.
    /// </summary>    
    public partial class PrintEngineManager : IPrintEngineManager, IDisposable
    {
        private CyvoFen.OrderEntry.PrinterManagement.IPrintManager printerManager;
        private static PrintEngineManager _instance;
        private Renrotec.CacheManagement.CacheManager _cacheManager;
        private bool _disposed;
        private static DAL.DTO.TimeClock.BreakSettings _breakSettings { get { return Renrotec.CacheManagement.CacheManager.Instance.BreakSettings; } }

        private const string UNKNOWN = "UNKNOWN";
        private const string NO_GUEST_NAME = "-- NO GUEST NAME --";
        private const string NO_PHONE_NUMBER = "-- NO PHONE # --";

        private const string U220 = "U220";
        private const int TM_U220_COLUMN_WIDTH = 33;
        private const int TM_88V_COLUMN_WIDTH = 42;
        private readonly string CardHolderAgreement = string.Empty;

        private object htmlReportPrintLock = new object();
        private object htmlReceiptPrintLock = new object();

        /// <summary>Singleton instance of the PrintEngineManager.</summary>
        /// <remarks>We can change this implementation if/when we decide we dont need the print manager as a singleton.</remarks>
        public static PrintEngineManager Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    if (_instance == null) {
                        _instance = new PrintEngineManager();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Observable that represent the messages that the server is publishing at any given time
        /// </summary>
        public IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; private set; }
        
        #region Constructors
        private readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();

        private PrintEngineManager()
        {
            this.PublishedMessages = this._publishedMessages.Synchronize();
            InitializePrinterManager();
            CardHolderAgreement = GetSystemSettingValue("Receipt", "CardHolderPayAgreement", String.Empty);

            Mapper.CreateMap<PaymentType, CyvoFen.Core.DTO.Data.PaymentType>();
            Mapper.CreateMap<Payment, CyvoFen.Core.DTO.Data.Payment>()
                .ForMember(d => d.CardholderName, opt => opt.MapFrom(s => s.CardholderName));

            _cacheManager = Renrotec.CacheManagement.CacheManager.Instance;
        }

        private void InitializePrinterManager()
        {
            printerManager = UnityConfiguration.Container.Resolve<IPrintManager>();
            printerManager.PrintFailover += new PrinterFailoverHandler(printerManager_PrintFailover);
        }

        private void printerManager_PrintFailover(object sender, PrinterFailoverEventArgs e)
        {
            if (e.FinalStatus != PrintStatus.Success)
            {
                this.PublishPrinterFailoverMessage(e.Title, e.Message);
            }
        }

        #endregion

        #region Printing

        #region PrintOrderReceipt Methods
        /// <summary>Prints the order receipt for the given sessionId, deviceId and checkId.</summary>
        /// <param name="session">The user session.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="checkId">The check identifier.</param>
        /// <param name="includeSuspenseItems">if set to <c>true</c> [add suspense items to check].</param>
        /// <param name="includeBalanceDue">if set to <c>true</c> [include balance due].</param>
        /// <param name="includePaymentAmount">if set to <c>true</c> [include payment amount].</param>
        /// <param name="paymentAmount">The payment amount.</param>
        /// <param name="languageId">languageId</param>
		/// <param name="showSentForPrepOn">Optional parameter to determine whether or not to show the Sent For Prep On message on the check</param>
        /// <returns>True if the receipt print was requested successfully; False otherwise</returns>
        /// <exception cref="Renrotec.Common.Exceptions.RenrotecDeviceNotAttachedException">Thrown when the client device is not associated to this session.</exception>
        /// <exception cref="Renrotec.Common.Exceptions.RenrotecInvalidCheckException">Thrown when a deviceId does not exist for the session's location.</exception>
        /// <exception cref="Renrotec.Common.Exceptions.RenrotecMissingPrinterConfigurationException">Thrown when the deviceId does not have a printer associated with it.</exception>
        /// <exception cref="Renrotec.Common.Exceptions.RenrotecPrintersOfflineException">Thrown when no devices are verified to be online when trying to print.</exception>
        public bool PrintOrderReceipt(UserSession session, System.Guid deviceId, System.Guid checkId, bool includeSuspenseItems = false, bool includeBalanceDue = false, bool includePaymentAmount = false, decimal paymentAmount = 0, Guid languageId = default(Guid), bool showSentForPrepOn = false)
        {
            Log.DebugFormat("PrintOrderReceipt sessionId={0}, deviceId={1}, checkId={2}, includeSuspenseItems={3}, " +
                "includeBalanceDue={4}, includePaymentAmount={5}, paymentAmount={6}",
                session.SessionId, deviceId, checkId, includeSuspenseItems, includeBalanceDue, includePaymentAmount, paymentAmount);

            // check the session for session and fetch printer for device
            if ((session == null) || ObjUtils.IsEmpty(session.SessionId))
                throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(
						string.Format(Common.Exceptions.Resources.CommonResource.session_invalid_device_location, deviceId)), Common.Exceptions.Resources.CommonResource.faultreason_InvalidSession);

            var locationPrinter = GetPrinter(session.LocationId, deviceId);

            // When the device's location printer names a duplicate receipt printer that is active
            // in the cache, the copy goes to it before the main receipt; a missing or inactive
            // duplicate printer is skipped without error.
            if (locationPrinter.Printer?.DuplicateReceiptPrinterId != null
                && locationPrinter.Printer?.DuplicateReceiptPrinterId != Guid.Empty)
            {
                var slavePrinter = _cacheManager.CALSAVOJson.CacheData.Printers.GetActivePrinterByPrinterId(locationPrinter.Printer.DuplicateReceiptPrinterId ?? Guid.Empty);
                if (slavePrinter != null)
                {
                    // The result of the duplicate print is ignored; only the main printer's result
                    // is returned to the caller.
                    this.PrintOrderReceipt(session, deviceId, checkId, includeSuspenseItems, includeBalanceDue, includePaymentAmount, paymentAmount,
                        slavePrinter.Name, languageId: languageId, showSentForPrepOn: showSentForPrepOn);
                }
            }
            // Location printer lookup is expected to yield a printer here; this overload does not
            // check Printer for null before reading its Name.
            return this.PrintOrderReceipt(session, deviceId, checkId, includeSuspenseItems, includeBalanceDue, includePaymentAmount, paymentAmount,
                locationPrinter.Printer.Name, languageId: languageId, showSentForPrepOn: showSentForPrepOn);
        }

        /// <summary>Prints the order receipt for the given sessionId, deviceId and checkId.</summary>
        /// <param name="session">session Id</param>
        /// <param name="deviceId">Device Id</param>
        /// <param name="checkId">Check id</param>
        /// <param name="includeSuspenseItems">if set to <c>true</c> [add suspense items to check].</param>
        /// <param name="includeBalanceDue">if set to <c>true</c> [include balance due].</param>
        /// <param name="includePaymentAmount">if set to <c>true</c> [include payment amount].</param>
        /// <param name="paymentAmount">The payment amount.</param>
        /// <param name="printerId">Printer Id</param>
        /// <param name="languageId">language Id</param>
		/// <param name="showSentForPrepOn">Optional parameter to determine whether or not to show the Sent For Prep On message on the check</param>
        /// <returns>True if print jobs are successfully generating otherwise false</returns>
        public bool PrintOrderReceipt(UserSession session, Guid deviceId, Guid checkId, bool includeSuspenseItems, bool includeBalanceDue, bool includePaymentAmount, decimal paymentAmount, Guid printerId, Guid languageId, bool showSentForPrepOn = false)
        {
            // Check for device printing override before checking for database printer
            //Note: Device printer is not a table, it is sent from the UI with the check is closed
            var printer = GetDevicePrinter(deviceId);
            // A device printer sent from the client takes precedence over the database printer, so
            // printerId is only consulted when the device has no override.
            if (printer == null)
            {
                printer = Mapper.Map<Printer>(new LocationPrinterDal().SelectPrinterById(printerId));
            }
            else
            {
                Log.DebugFormat("Print to {0} override by device printer {1}", printerId, printer.PrinterId);
            }
            // Both the device override and the database lookup can come back empty; this is the
            // single point that turns that into a missing-printer fault.
            if (printer == null)
            {
                Log.WarnFormat("Invalid printer Id specified {0}", printerId);
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(
						string.Format(Common.Exceptions.Resources.CommonResource.location_missing_printer, printerId)), Common.Exceptions.Resources.CommonResource.faultreason_MissingLocationPrinter);
            }

            // Duplicate printing is driven by the printer actually chosen, so a device override
            // with its own duplicate printer gets a copy even if printerId's printer has none.
            if (printer.DuplicateReceiptPrinterId != null
               && printer.DuplicateReceiptPrinterId != Guid.Empty)
            {
                var slavePrinter = _cacheManager.CALSAVOJson.CacheData.Printers.GetActivePrinterByPrinterId(printer.DuplicateReceiptPrinterId ?? Guid.Empty);
                if (slavePrinter != null)
                {
                    this.PrintOrderReceipt(session, deviceId, checkId, includeSuspenseItems, includeBalanceDue, includePaymentAmount, paymentAmount,
                        slavePrinter.Name, languageId: languageId, showSentForPrepOn: showSentForPrepOn);
                }
            }

            return this.PrintOrderReceipt(session, deviceId, checkId, includeSuspenseItems, includeBalanceDue, includePaymentAmount, paymentAmount, printer.Name,
                languageId: languageId, showSentForPrepOn: showSentForPrepOn);
        }

        /// <summary>Prints the order receipt for the given sessionId, deviceId and checkId.</summary>
        /// <param name="session">user session object</param>
        /// <param name="deviceId">Device Id</param>
        /// <param name="checkId">Check id</param>
        /// <param name="includeSuspenseItems">if set to <c>true</c> [add suspense items to check].</param>
        /// <param name="includeBalanceDue">if set to <c>true</c> [include balance due].</param>
        /// <param name="includePaymentAmount">if set to <c>true</c> [include payment amount].</param>
        /// <param name="paymentAmount">The payment amount.</param>
        /// <param name="printerName">Printer name string</param>
        /// <param name="languageId">language Id</param>
		/// <param name="showSentForPrepOn">Property to determine whether or not certain check items that are fired will show their datetime fired or none</param>
        /// <returns>Returns the class true if print job successfully request else retruns false</returns>
        public bool PrintOrderReceipt(UserSession session, Guid deviceId, Guid checkId, bool includeSuspenseItems, bool includeBalanceDue, bool includePaymentAmount, decimal paymentAmount, string printerName, Guid languageId, bool showSentForPrepOn)
        {
            GuestReceiptPrintOptions printOptions;

            // The check may live in the session's own checks or, failing that, in its reference
            // checks; the first match wins, and a null ReferenceChecks is treated as no match.
            var check = session.Checks.Where(c => c.CheckId == checkId).FirstOrDefault() ??
                        session.ReferenceChecks?.FirstOrDefault(c => c.CheckId == checkId);

            bool bSuspenseItems = false;

            // check the session for session and fetch check for checkId
            if ((check == null) || ObjUtils.IsEmpty(check.CheckId))
            {
                // With suspense items requested, an unknown check is replaced by an empty
                // placeholder numbered 9999 and printed in the suspense format instead of
                // faulting.
                if (includeSuspenseItems)
                {
                    check = new Check();
                    bSuspenseItems = true;
                    check.CheckNumber = 9999;
                }
                else
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(
                        string.Format(Common.Exceptions.Resources.CommonResource.check_invalid_check, deviceId)),
                        Common.Exceptions.Resources.CommonResource.faultreason_InvalidCheck);
            }

            // A closed check owned by another session is handed to the reprint path and returns
            // there, skipping the print options, print count and print time updates below. Open
            // checks of other sessions, and checks with no parent session, print normally.
            if (check.ParentUserSessionId != null)
            {
                if (check.ParentUserSessionId.Value != session.SessionId)
                {
                    if (check.CloseDateTime != null)
                    {
                        return ReprintClosedCheckReceipt(session, deviceId, check, languageId);
                    }
                }
            }

            // Cash-out checks use the cash-out format only; none of the balance, payment, barcode,
            // guest or memo options below apply to them.
            if (check.TransactionType == CheckTransactionType.CashOut)
                printOptions = GetGuestReceiptPrintOptions(GuestReceiptPrintFormat.CashOut, session);
            else
            {
                // Only non-cash-out receipts copy the receipt toggles from the server system
                // settings, so changing those settings never affects cash-out prints.
                printOptions = GetGuestReceiptPrintOptions(bSuspenseItems ? GuestReceiptPrintFormat.SuspenseOut : GuestReceiptPrintFormat.GroupDetailOut, session);
                printOptions.IncludeBalanceDue = includeBalanceDue;
                printOptions.IncludePaymentAmount = includePaymentAmount;
                printOptions.PrintGuestAddressOnReceipt = ServerSystemSetting.PrintGuestAddressOnReceipt;
                printOptions.PrintGuestIdentifierOnReceipt = ServerSystemSetting.PrintGuestIdentifierOnReceipt;
                printOptions.PrintBarCodesOnReceipt = ServerSystemSetting.PrintBarCodesOnReceipt;
                printOptions.PrintBarCodesPriceCheckDigit = ServerSystemSetting.PrintBarCodesPriceCheckDigit;
                printOptions.PrintBarCodesOnReceiptBottom = ServerSystemSetting.PrintBarCodesOnReceiptBottom;
                printOptions.PrintButtonNameOnReceipt = ServerSystemSetting.PrintButtonNameOnReceipt;
                printOptions.PrintSentForPrepOn = showSentForPrepOn;
                printOptions.PrintCheckMemo = StaffFacingSiteSettings.Instance.GetStaffFacingSiteSettingBySiteId(session.SiteId).AllowCheckMemo;
            }

            // These settings apply to every format, including cash-out.
            printOptions.IncludeSuspenseItems = includeSuspenseItems;
            printOptions.LanguageId = languageId;
            printOptions.IsQuantityOnCombos = IsQuantityOnCombos(session.LocationId, check.SourceLocationId);
            // Result blocks this thread until the conversion finishes; an exception from it
            // surfaces wrapped in an AggregateException.
            Dtos.Check printCheck = ConvertToPrintCheck(session, check, printOptions, printOptions.PrintGuestAddressOnReceipt, false).Result;
            // One copy is printed per call; the duplicate copy comes from the separate call made
            // by the printerId and deviceId overloads.
            PrintHTMLReceipt(ReceiptType.CheckOut, printCheck, printerName, 1);
            // The print count and time are changed on the in-memory session check only, after the
            // print is requested; true is returned whether or not the printer accepts the job.
            check.PrintCount++;
            check.PrintDateTime = DateTime.Now;
            return true;
        }
        #endregion
        
        /// <summary>
        /// The session location wins; the check's source location is used only when the session has
        /// no location. No matching location means combo quantities are off.
        /// </summary>
        private bool IsQuantityOnCombos(Guid locationId, Guid checkSourceLocationId)
        {
            var location = locationId != Guid.Empty ? Renrotec.CacheManagement.CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == locationId) : Renrotec.CacheManagement.CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == checkSourceLocationId);
            if (location == null)
            {
                return false;
            }

            var areaDal = new AreaDal();
            var area = areaDal.SelectRecordById(location.AreaId);

            // Relies on the area record existing for the location's AreaId; no null check is made
            // on it.
            return area.IsComboQuantity;
        }

        /// <summary>
        /// Masking is off when the location's area is not in the cache. The location itself is not
        /// null-checked before its AreaId is read.
        /// </summary>
        private bool MaskMemberInfoOnReceipt(Guid locationId)
        {
            var location = CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == locationId);
            var area = _cacheManager.CALSAVOJson.CacheData.Areas.GetItemByAreaId(location.AreaId);

            if (area == null)
            {
                return false;
            }

            return area.DisplayMaskMemberInfoOnReceipts;
        }

        #region PrintOrderItemLabels Methods
        /// <summary>Prints the order label for the given sessionId, deviceId and checkId.</summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier that the label is being printed to.</param>
        /// <param name="checkId">The check identifier.</param>
        /// <param name="printerName">Name of the destination printer.</param>
        /// <returns>True if the label print was requested successfully; False otherwise</returns>
        /// <exception cref="Renrotec.Common.Exceptions.RenrotecDeviceNotAttachedException">Thrown when the client device is not associated to this session.</exception>
        /// <exception cref="Renrotec.Common.Exceptions.RenrotecInvalidCheckException">Thrown when a deviceId does not exist for the session's location.</exception>
        /// <exception cref="Renrotec.Common.Exceptions.RenrotecMissingPrinterConfigurationException">Thrown when the deviceId does not have a printer associated with it.</exception>
        /// <exception cref="Renrotec.Common.Exceptions.RenrotecPrintersOfflineException">Thrown when no devices are verified to be online when trying to print.</exception>
        public bool PrintOrderItemLabels(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, string printerName)
        {
            Log.DebugFormat("PrintOrderItemLabels printerName={3}, sessionId={0}, deviceId={1}, checkId={2}", sessionId, deviceId, checkId, printerName);
            // fetch session
            UserSession session = SessionManager.CreateInstance().GetUserSession(sessionId);

            // check the session for session and fetch check for checkId
            if ((session == null) || ObjUtils.IsEmpty(session.SessionId))
                throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(
						string.Format(Common.Exceptions.Resources.CommonResource.session_invalid_device_location, deviceId)),
						Common.Exceptions.Resources.CommonResource.faultreason_InvalidSession);

            Check check = session.Checks.Where(c => c.CheckId == checkId).FirstOrDefault();

            if ((check == null) || ObjUtils.IsEmpty(check.CheckId))
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(
                    string.Format(Common.Exceptions.Resources.CommonResource.check_invalid_check, deviceId)), Common.Exceptions.Resources.CommonResource.faultreason_InvalidCheck);

            // Is there a to-go of some type so we'll have a label to print?
            if (!check.OrderItems.Any(item => item.OrderType == OrderType.TakeOut))
            {
                Log.DebugFormat("No takeout order items found. CheckId={0}", checkId);
                
                return false;
            }

            Location location = GetLocation(session.LocationId);

            // Labels are built from a separate check so the session's check is never modified by
            // label printing.
            Check cloneCheck = new Check();
            // Items already sent for prep are left out, so labels print once per item, before it
            // goes to prep.
            List<OrderItem> orderItems = check.OrderItems.Where(oit => !oit.SentForPrepOn.HasValue && (oit.OrderType == OrderType.TakeOut)).ToList();

            cloneCheck.OrderItems = new List<OrderItem>();
            foreach (OrderItem orderItem in orderItems)
            {
                Log.DebugFormat("Adding items to cloneCheck sessionId={0}, deviceId={1}, checkId={2}", sessionId, deviceId, checkId);
                // Each unit gets its own label: an item with Quantity 3 becomes three clone items
                // of quantity 1. A fractional quantity rounds up, e.g. 1.5 gives two labels.
                for (int i = 0; i < orderItem.Quantity; i++)
                {
                    cloneCheck.OrderItems.Add(new OrderItem()
                    {
                        MenuItemId = orderItem.MenuItemId,
                        Price = orderItem.BasePrice,
                        Components = orderItem.Components,
                        GuestName = orderItem.GuestName,
                        Quantity = 1
                    });
                }
            }

            cloneCheck.OrderType = check.OrderType;
            cloneCheck.CheckNumber = check.CheckNumber;
            cloneCheck.PickupTime = check.PickupTime;
            cloneCheck.GuestName = check.GuestName;
            cloneCheck.GuestIdentifier = session.GuestIdentifier;
            // The check's own customer is used unless it is empty, in which case the session
            // customer is used.
            Customer selectedCustomer = session.Customers.GetSelectedOrFirst(check.CustomerId == Guid.Empty ? session.CustomerId : check.CustomerId);
            // A null customer concatenates to an empty string, so the placeholder guest name is
            // used. When a customer exists, the next block overwrites the name anyway.
            string guestName = string.Concat(selectedCustomer) != "" ? selectedCustomer.FullName() : NO_GUEST_NAME;
            if (selectedCustomer != null)
            {
                guestName = selectedCustomer.FullName();
            }
            GuestReceiptData guestData = GuestReceiptData.Create(deviceId, session.SiteId, cloneCheck, location, new List<OrderItem>(), false, guestName);

            // Without any ordered items in the guest data there is nothing to label, yet true is
            // still returned.
            if (guestData.OrderedItemList.Count > 0)
            {
                string guestPhone;
                // On dine-in labels the phone field shows the table name, taken from the session
                // location, instead of a phone number.
                if (cloneCheck.OrderType == OrderType.DineIn)
                {
                    Log.DebugFormat("OrderType=DineIn sessionId={0}, deviceId={1}, checkId={2}", sessionId, deviceId, checkId);
                    // Use table so switch indentifier to table to display it
                    Location table = CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == session.LocationId);
                    if (table != null)
                    {
                        guestData.CheckData.GuestPhone = table.Name;
                    }
                }
                else
                {
                    Log.DebugFormat("OrderType!=DineIn sessionId={0}, deviceId={1}, checkId={2}", sessionId, deviceId, checkId);
                    guestPhone = NO_PHONE_NUMBER;
                    // The placeholder stays unless the customer has a non-blank phone.
                    if ((selectedCustomer != null && !string.IsNullOrWhiteSpace(selectedCustomer.Phone)))
                    {
                        guestPhone = selectedCustomer.PhoneNumber();
                    }
                    guestData.CheckData.GuestPhone = guestPhone;
                }

                Log.DebugFormat("Printing Labels to {3} sessionId={0}, deviceId={1}, checkId={2}", sessionId, deviceId, checkId, printerName);
                // The label task is not awaited, so the completion log below only means the job
                // was started. A failure in it is never seen by this method, which still returns
                // true.
                PrintOrderItemLabelsFromGuestData(guestData, printerName).ConfigureAwait(false);
                Log.DebugFormat("Print labels to {3} complete sessionId={0}, deviceId={1}, checkId={2}", sessionId, deviceId, checkId, printerName);
            }
            else
            {
                Log.DebugFormat("No takeaway items found for printing on sessionId={0}, deviceId={1}, checkId={2}", sessionId, deviceId, checkId);
                return true;
            }
            return true;
        }
        #endregion PrintOrderItemLabels Methods

        #endregion Printing
    }
}
