/*
 * Prints kitchen labels and guest payment, authorization and pre-bill receipts for a point-of-sale
 * user session. Each public entry point first resolves a session and a check, rejecting bad ones
 * with typed FaultExceptions. Receipt paths build GuestReceiptPrintOptions from server-wide
 * settings through GetGuestReceiptPrintOptions and SetSystemPrintOptions, then override fields per
 * receipt. They convert the check with ConvertToPrintCheck and send it to PrintHTMLReceipt on the
 * device's printer, an optional duplicate printer, or an explicit printer id. Label printing
 * instead walks unsent order items through their print routes to label-model printers and prints
 * each one on a background task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using MELVAVEL.DTOAdapter;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using StaffFacingSiteSettings = Renrotec.Common.Utils.StaffFacingSiteSettings;
using System.ServiceModel;
using System.Threading.Tasks;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
//---------------
using Renrotec.Common;
using Renrotec.Common.Session;
//---------------
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
//---------------
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.ConfigurationManagement;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.Mapper.Payment;
using Renrotec.SessionManagement;
using Renrotec.PrintEngine.PrintManagement.Data;
using Renrotec.PrintEngine.PrintManagement.ReceiptPrinter;
using CyvoFen.Core.Localization;
using Payment = Renrotec.DAL.DTO.Payments.Payment;
using GuestReceiptPrintOptions = CyvoFen.Core.DTO.Data.GuestReceiptPrintOptions;

using CyvoFen.Reporting.Mapping;
using CyvoFen.OrderEntry.CalculationEngine;

using log4net;
using CyvoFen.Framework.Core;
using Renrotec.PrintEngine.HTMLReport;
using CyvoFen.Reporting.BI;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using OrderType = Renrotec.DAL.DTO.OrderType;

namespace Renrotec.PrintEngine.PrintManagement
{
    public partial class PrintEngineManager : IPrintEngineManager,IDisposable
    {
        // <summary>
        // This method is called when the SOM enters an order, adding an item and leaves
        // the order open on the POS awaiting modifications before sending it to the kitchen (yes button).
        // Essentially we need to identify those items that require a label, and query the
        // cache for the printer route for the item. If there is no printer route attached
        // to the item it is assumed that the item does not require a label.
        // </summary>
        public bool PrintOrderItemLabelsRoute(Guid sessionId, Guid deviceId, Guid checkId)
        {
            Log.DebugFormat("PrintOrderItemLabelsRoute sessionId={0}, deviceId={1}, checkId={2}", sessionId, deviceId, checkId);
            // A missing session, or one with an empty id, is reported as a device-not-attached
            // fault, so the client gets a typed fault and not a null reference.
            UserSession us = SessionManager.CreateInstance().GetUserSession(sessionId);

            // validate parameters
            if (us == null || us.SessionId.IsEmpty())
                throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(string.Format(CommonResource.session_invalid_device_location, deviceId)), CommonResource.faultreason_InvalidSession);

            // Only the session's open checks are searched here. Reference checks are not
            // consulted, unlike in PrintPaymentReceipt.
            Check c = us.Checks.Where((Check check) => { return check.CheckId == checkId; }).FirstOrDefault();
            if (c == null || c.CheckId.IsEmpty())
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);

            // Adjustment reasons, print routes and locations come from the CacheManager singleton,
            // while menu items come from the _cacheManager field.
            CacheManager ctrl = CacheManager.Instance;
            // Only items with no SentForPrepOn value are labelled. ToList takes a snapshot of the
            // filtered items before the loop starts.
            foreach (OrderItem item in c.OrderItems.Where(oit => !oit.SentForPrepOn.HasValue).ToList())
            {
                try
                {
                    // oc is created once per item, and its OrderItems list is replaced for every
                    // matching printer, so each print request carries a single-item check.
                    var oc = new Check(); //check DTO that will be assigned components needed to print a label one item at a time
                    //Them check if the item has a refund for those item will skip.
                    var refundAdjustmentIds = ctrl.AdjustmentReasons.Where(ar => ar.AdjustmentType == AdjustmentType.Refund).Select(ar => ar.AdjustmentReasonId);
                    if (item.OrderItemAdjustments.Any(oia => refundAdjustmentIds.Contains(oia.AdjustmentReasonId)))
                        continue;

                    var mi = _cacheManager.CALSAVOJson.CacheData.MenuItems.FirstOrDefault(i => i.MenuItemId == item.MenuItemId);
                    // Items whose menu item is not in the cached menu are skipped without a log
                    // entry.
                    if (mi == null) continue;
     
                   
                    {
                        // Routes are locations looked up by menu item and area. An empty or null
                        // result means the item needs no label.
                        List<Location> routes = ctrl.GetMenuItemPrintRoutes(item.MenuItemId, item.AreaId);

                        if (routes == null || routes.Count == 0)
                        {
                            Log.DebugFormat("Menu Item {0} ({1}) has no label printing routes defined.", mi.Name, mi.MenuItemId);
                            continue;
                        }

                        foreach (Location loc in routes)
                        {
                            // Only routes whose OutputType is null or 0 reach the printer check.
                            // Any other output type is skipped.
                            if (loc.OutputType != null && loc.OutputType != 0)
                                continue;

                            foreach (Renrotec.DAL.DTO.Configuration.LocationPrinter lp in loc.LocationPrinters)
                            {
                                // A printer qualifies only when its model id equals the configured
                                // label printer model id. The setting is parsed into a Guid on
                                // every comparison, so a value that is not a GUID throws a
                                // FormatException, which the catch below logs and rethrows.
                                if (lp.PrinterModelId == new Guid(ApplicationSettings.getLabelPrinterModelId))
                                {
                                    // setup order item (don't forget combo components...)
                                    oc.OrderItems = new List<OrderItem>();
                                    // The label line takes the item's base price, its components
                                    // and its guest name, with Quantity fixed at 1 whatever the
                                    // original item's quantity is.
                                    oc.OrderItems.Add(new OrderItem
                                    {
                                        MenuItemId = item.MenuItemId,
                                        Price = item.BasePrice,
                                        Components = item.Components,
                                        GuestName = item.GuestName,
                                        Quantity = 1
                                    });

                                    // setup the rest of this nonsense
                                    oc.OrderType = c.OrderType;
                                    // The header fields copied from the real check and the session
                                    // are what the label layout can show: order type, check
                                    // number, pickup time, guest name and guest identifier.
                                    oc.CheckNumber = c.CheckNumber;
                                    oc.PickupTime = c.PickupTime;
                                    oc.GuestName = c.GuestName;
                                    oc.GuestIdentifier = us.GuestIdentifier;
                                    // The customer is looked up by the check's CustomerId when
                                    // that is set, and by the session's CustomerId otherwise.
                                    var customer = us.Customers.GetSelectedOrFirst(c.CustomerId != Guid.Empty ? c.CustomerId : us.CustomerId);
                                    var customerName = string.Concat(customer) != "" ? customer.FullName() : NO_GUEST_NAME;
                                    if (customer != null)
                                    {
                                        customerName = customer.FullName();
                                    }

                                    // GuestReceiptData is built for this route location. When it
                                    // yields no ordered items, nothing is printed for this
                                    // printer.
                                    GuestReceiptData data = GuestReceiptData.Create(deviceId, us.SiteId, oc, loc, new List<OrderItem>(), false, customerName);
                               
                                    if (data.OrderedItemList.Count > 0)
                                    {
                                        // For dine-in orders the phone slot carries the name of
                                        // the session's location. Other order types get the
                                        // customer's formatted phone, or NO_PHONE_NUMBER when
                                        // there is no customer or the phone is blank.
                                        if (c.OrderType == OrderType.DineIn)
                                        {
                                            var tempLocation = CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == us.LocationId);
                                            if (tempLocation != null)
                                            {
                                                data.CheckData.GuestPhone = tempLocation.Name;
                                            }
                                        }
                                        else
                                        {
                                            var phoneNumber = NO_PHONE_NUMBER;
                                            if (customer != null && !string.IsNullOrWhiteSpace(customer.Phone))
                                            {
                                                phoneNumber = customer.PhoneNumber();
                                            }
                                            data.CheckData.GuestPhone = phoneNumber;
                                        }
                                        // The returned task is not awaited, so labels print in the
                                        // background while the loop moves on. Print errors are
                                        // logged inside that task and never reach this method's
                                        // caller.
                                        PrintOrderItemLabelsFromGuestData(data, lp.PrinterName).ConfigureAwait(false);
                                    }
                                }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure for an item is logged and rethrown, which ends the loop, so
                    // later items in the check get no labels.
                    Log.Error(ex);
                    throw;
                }
            }
            // true means the loop finished without an exception. It does not mean that any label
            // was printed.
            return true;
        }

        /// <summary>
        /// Runs the label print on a thread-pool thread. Any exception is caught there and logged
        /// with the printer name and message, so the returned task completes normally.
        /// </summary>
        private async Task PrintOrderItemLabelsFromGuestData(GuestReceiptData data, string printerName)
        {
            await Task.Run(() =>
            {
                try
                {
                    // The object initializer sets PrinterName on the LabelReceipt's existing
                    // PrinterSettings instance before Print runs.
                    new LabelReceipt(data) { PrinterSettings = { PrinterName = printerName } }.Print();
                }
                catch (Exception e)
                {
                    Log.ErrorFormat("PrintOrderItemLabelsFromGuestData to {0} error:{1}", printerName, e.Message);
                }
            });
        }

        /// <summary>
        /// The session comes from the caller here. The check is looked up among the session's open
        /// checks first and then among its reference checks, and a fault is thrown only when
        /// neither list has it.
        /// </summary>
        public bool PrintPaymentReceipt(UserSession session, Guid deviceId, Receipt receipt, bool includeOrderReceipt, Guid languageId)
        {
            Log.DebugFormat("PrintPaymentReceipt sessionId={0}, deviceId={1}, includeOrderReceipt={2}", session.SessionId, deviceId, includeOrderReceipt);

            Check c = session.Checks.Where((Check check) => { return check.CheckId == receipt.CheckId; }).FirstOrDefault();
            if (c == null || c.CheckId.IsEmpty())
            {
                c = session.ReferenceChecks.Where((Check check) => { return check.CheckId == receipt.CheckId; }).FirstOrDefault();
                if (c == null || c.CheckId.IsEmpty())
                    throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
            }
            GuestReceiptPrintOptions printOptions = null;
            // Cashout checks use the CashoutReport format with balance due, guest address and
            // barcodes turned off. The payment chit is included only for a cash payment, or for a
            // cash-equivalent payment whose option uses the internal compound interface. If the
            // receipt's payment is not on the check, IncludePaymentChit keeps its default.
            if (c.TransactionType == CheckTransactionType.Cashout)
            {
                printOptions = GetGuestReceiptPrintOptions(CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat.CashoutReport, session);
                printOptions.IncludeBalanceDue = false;
                printOptions.PrintGuestAddressOnReceipt = false;
                printOptions.PrintBarCodesOnReceipt = false;
                printOptions.PrintBarCodesOnReceiptBottom = false;

                var payment = c.AppliedPayments.FirstOrDefault(p => p.PaymentId == receipt.PaymentId);
                if (payment != null)
                {
                    bool isCash = payment.PaymentType == Renrotec.DAL.DTO.Payments.PaymentType.Cash;
                    // Cash Equivalent payment
                    if (!isCash && payment.PaymentType == PaymentType.CashEquivelent)
                    {
                        // Cash-equivalent payments need a payment option record read through
                        // PaymentOptionDal to decide whether they count as cash.
                        var paymentOption = new Renrotec.DAL.Mapper.Payment.PaymentOptionDal().SelectRecordById(payment.PaymentOptionId);
                        isCash = paymentOption.Interface == PaymentOptionInterface.InternalCompoundInterface;
                    }
                    printOptions.IncludePaymentChit = isCash;
                }
            }
            else
            {
                // Other checks start in Check format. They switch to CustomerSignatureForm when
                // signatures are required for cash, the check is not a drawer adjustment, and the
                // payment counts as cash. The switch builds a fresh options object, so only system
                // settings carry over into it.
                printOptions = GetGuestReceiptPrintOptions(CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat.Check, session);
                if (c.OrderType != OrderType.DrawerAdjustment && ServerSystemSetting.IsSignatureRequired && ServerSystemSetting.SignatureType == ServerSystemSetting.CustomerSignatureType.RequiredForCash)
                {
                    var payment = c.AppliedPayments.FirstOrDefault(p => p.PaymentId == receipt.PaymentId);
                    if (payment != null)
                    {
                        var isCash = payment.PaymentType == Renrotec.DAL.DTO.Payments.PaymentType.Cash;
                        // Cash Equivalent payment
                        if (!isCash && payment.PaymentType == PaymentType.CashEquivelent)
                        {
                            var paymentOption = new Renrotec.DAL.Mapper.Payment.PaymentOptionDal().SelectRecordById(payment.PaymentOptionId);
                            isCash = paymentOption.Interface == PaymentOptionInterface.InternalCompoundInterface;
                        }
                        if (isCash)
                        {
                            printOptions = GetGuestReceiptPrintOptions(CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat.CustomerSignatureForm, session);
                        }
                    }
                }

                // These server and site settings are applied after the format is chosen, so they
                // hold for both the Check and the signature-form layouts.
                printOptions.PrintGuestAddressOnReceipt = ServerSystemSetting.PrintGuestAddressOnReceipt;
                printOptions.PrintGuestIdentifierOnReceipt = ServerSystemSetting.PrintGuestIdentifierOnReceipt;
                printOptions.IncludeOrderItemDetail = includeOrderReceipt;
                printOptions.PrintBarCodesOnReceipt = ServerSystemSetting.PrintBarCodesOnReceipt;
                printOptions.PrintBarCodesPriceCheckDigit = ServerSystemSetting.PrintBarCodesPriceCheckDigit;
                printOptions.PrintBarCodesOnReceiptBottom = ServerSystemSetting.PrintBarCodesOnReceiptBottom;
                // The check memo flag comes from the staff-facing settings of the session's site.
                printOptions.PrintCheckMemo = StaffFacingSiteSettings.Instance.GetStaffFacingSiteSettingBySiteId(session.SiteId).AllowCheckMemo;
            }
            // The fields from here on apply to cashout and non-cashout checks alike.
            // PrintPaymentId ties the receipt to the one payment being printed.
            printOptions.IncludePaymentAmount = true;
            printOptions.PrintPaymentId = receipt.PaymentId;
            printOptions.LanguageId = languageId;
            printOptions.PrintButtonNameOnReceipt = ServerSystemSetting.PrintButtonNameOnReceipt;

            printOptions.IsQuantityOnCombos = IsQuantityOnCombos(session.LocationId, c.SourceLocationId);
            printOptions.PrintLoyaltyRewardsOnReceipt = ServerSystemSetting.PrintLoyaltyRewardsOnReceipt;
            printOptions.MaskMemberInformationOnReceipt = MaskMemberInfoOnReceipt(session.LocationId);
            printOptions.PrintGuestIdentifierOnReceipt = ServerSystemSetting.PrintGuestIdentifierOnReceipt;

            // A closed check owned by a different session is handed to ReprintClosedCheckReceipt,
            // and its result is returned. On that path the options built above go unused, and
            // PrintCount and PrintDateTime are not changed here.
            if (c.ParentUserSessionId != null && c.ParentUserSessionId != session.SessionId)
            {
                if (c.CloseDateTime != null)
                {
                    return ReprintClosedCheckReceipt(session, deviceId, c, languageId);
                }
            }

            // Result blocks until the conversion finishes, and a failure there arrives as an
            // AggregateException. After conversion, a non-blank receipt memo is inserted as the
            // first note, typed as a payment note.
            CyvoFen.Core.DTO.Data.Check check = ConvertToPrintCheck(session, c, printOptions, printOptions.PrintGuestAddressOnReceipt, false).Result;

            // Print payment notes on the receipt
            if (!string.IsNullOrWhiteSpace(receipt.Memo))
                check.Notes.Insert(0, new CyvoFen.Core.DTO.Data.ReceiptNote() { NoteType = CyvoFen.Core.DTO.Data.ReceiptNoteType.Payment, Note = receipt.Memo });
            //print on the user defined printer id
            if (receipt.PrinterId == Guid.Empty)
            {
                // With no printer chosen on the receipt, the device's location printer is used.
                LocationPrinter lp = GetPrinter(session.LocationId, deviceId);

                // A duplicate copy is printed first, but only when the printer has a non-null,
                // non-empty DuplicateReceiptPrinterId.
                if (lp.Printer?.DuplicateReceiptPrinterId != null)
                {
                    if (lp.Printer?.DuplicateReceiptPrinterId != Guid.Empty)
                    {
                        // A null result from GetActivePrinterByPrinterId skips the duplicate
                        // without a log entry.
                        var dupPrinter = _cacheManager.CALSAVOJson.CacheData.Printers.GetActivePrinterByPrinterId(lp.Printer.DuplicateReceiptPrinterId ?? Guid.Empty);
                        if (dupPrinter != null)
                        {
                            //Print Duplicate check
                            PrintHTMLReceipt(CyvoFen.Core.DTO.Printing.ReceiptType.Check, check, dupPrinter.Name, 1);
                        }
                        
                    }
                }
                // The main copy is printed whether or not a duplicate was sent.
                PrintHTMLReceipt(CyvoFen.Core.DTO.Printing.ReceiptType.Check, check, lp.Printer.Name, 1);
            }
            else
            {
                // An explicit printer id prints a single copy by id, without the duplicate-printer
                // lookup.
                PrintHTMLReceipt(CyvoFen.Core.DTO.Printing.ReceiptType.Check, check, receipt.PrinterId, 1);
            }


            // After the check was printed. increment the print Count
            c.PrintCount++;
            // The print count and timestamp change only after printing returns. The time is local
            // time from DateTime.Now.
            c.PrintDateTime = DateTime.Now;
            return true;
        }
        /// <summary>
        /// Every receipt path creates its options here, so that system settings are applied before
        /// the caller's overrides.
        /// </summary>
        private GuestReceiptPrintOptions GetGuestReceiptPrintOptions(CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat format, UserSession us)
        {
            GuestReceiptPrintOptions printOptions = new GuestReceiptPrintOptions(format);
            SetSystemPrintOptions(printOptions,us);
            return printOptions;
        }

        /// <summary>
        /// Copies server-wide settings into the options. A null session leaves IsTraining at its
        /// default.
        /// </summary>
        private void SetSystemPrintOptions(GuestReceiptPrintOptions printOptions,UserSession us)
        {
            printOptions.GroupAdjustmentsByType = ServerSystemSetting.GroupAdjustmentsByType;
            printOptions.IncludeTipLine = ServerSystemSetting.IsTippingEnabled;
            printOptions.PrintChecksInExpandedFormat = ServerSystemSetting.PrintChecksInExpandedFormat;
            printOptions.PrintGuestIdentifierOnReceipt = ServerSystemSetting.PrintGuestIdentifierOnReceipt;
            if (us != null)
            {
                printOptions.IsTraining = us.IsTraining;
            }
            // the guest name is only printed when the guest identifier is printed
            if (!printOptions.PrintGuestIdentifierOnReceipt)
            {
                // When guest identifiers are off, IncludeGuestName is forced false. When they are
                // on, it keeps whatever the options object already held.
                printOptions.IncludeGuestName = false;
            }
        }

        /// <summary>
        /// Returns null for a null or empty customer list. Otherwise it picks a customer by
        /// customerId and copies name, address and phone into a new DeliveryInformation.
        /// </summary>
        private CyvoFen.Core.DTO.Data.DeliveryInformation GetDeliveryInformation(List<Customer> customers, Guid? customerId, bool maskInfo)
        {
            CyvoFen.Core.DTO.Data.DeliveryInformation deliveryInfo = null;
            if (!customers.IsNullOrEmpty())
            {
                var customer = customers.GetSelectedOrFirst(customerId);
                deliveryInfo = new CyvoFen.Core.DTO.Data.DeliveryInformation();
                // With masking on, the name uses MaskedName, the street lines and city use
                // MaskAddress, and the state and postal code use MaskWholeString. The phone below
                // is added unmasked either way.
                if (maskInfo)
                {
                    deliveryInfo.Name = customer.MaskedName();
                    deliveryInfo.Address1 = deliveryInfo.MaskAddress(customer.Address1);
                    deliveryInfo.Address2 = deliveryInfo.MaskAddress(customer.Address2);
                    deliveryInfo.City = deliveryInfo.MaskAddress(customer.City);
                    deliveryInfo.State = deliveryInfo.MaskWholeString(customer.State);
                    deliveryInfo.PostalCode = deliveryInfo.MaskWholeString(customer.Zip);
                }
                else
                {
                    deliveryInfo.Name = customer.FullName();
                    deliveryInfo.Address1 = customer.Address1;
                    deliveryInfo.Address2 = customer.Address2;
                    deliveryInfo.City = customer.City;
                    deliveryInfo.State = customer.State;
                    deliveryInfo.PostalCode = customer.Zip;
                }
                // The phone entry is added under the key "Phone" only when the customer has a
                // non-empty phone.
                if (!string.IsNullOrEmpty(customer.Phone))
                {
                    deliveryInfo.PhoneNumbers.Add("Phone", customer.PhoneNumber());
                }
            }
            return deliveryInfo;
        }

        #region " Reprint Methods "

        /// <summary>
        /// Prints the payment authorization form twice on the device's printer, first with
        /// IsCustomerCopy at its default and then with it set true. No duplicate printer is used
        /// here.
        /// </summary>
        public bool PrintPaymentAuthorizationReceipts(Guid sessionId, Guid deviceId, Guid checkId, Guid paymentId, Guid languageId)
        {
            Log.DebugFormat("PrintPaymentAuthorizationReceipts sessionId={0}, deviceId={1}", sessionId, deviceId);

            UserSession us = SessionManager.CreateInstance().GetUserSession(sessionId);

            // validate parameters
            if (us == null || us.SessionId.IsEmpty())
                throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(string.Format(CommonResource.session_invalid_device_location, deviceId)), CommonResource.faultreason_InvalidSession);

            Check c = us.Checks.Where((Check check) => { return check.CheckId == checkId; }).FirstOrDefault();
            if (c == null || c.CheckId.IsEmpty())
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
            // Only sale checks qualify. Any other transaction type is logged as a warning and
            // rejected with the same invalid-check fault.
            if (c.TransactionType != CheckTransactionType.Sale)
            {
                Log.WarnFormat("Check type {0} not valid to print payment authorization receipts for check sale.", c.TransactionType);
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
            }
            LocationPrinter lp = GetPrinter(us.LocationId, deviceId);

            GuestReceiptPrintOptions printOptions = GetGuestReceiptPrintOptions(CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat.CustomerSignatureForm, us);
            printOptions.LanguageId = languageId;
            printOptions.PrintPaymentId = paymentId;
            // The guest address is not requested for authorization forms, and Result blocks until
            // the conversion completes.
            CyvoFen.Core.DTO.Data.Check check = ConvertToPrintCheck(us, c, printOptions, false,true).Result;

            PrintHTMLReceipt(CyvoFen.Core.DTO.Printing.ReceiptType.PaymentAuthorizationForm, check, lp.Printer.Name, 1);

            // The second copy reuses the converted check and changes only its options in place, so
            // both forms print from the same data.
            check.PrintOptions.IsCustomerCopy = true;
            PrintHTMLReceipt(CyvoFen.Core.DTO.Printing.ReceiptType.PaymentAuthorizationForm, check, lp.Printer.Name, 1);
            return true;
        }

        /// <summary>
        /// Builds a temporary check from the session's in-progress order and prints it as a
        /// pre-bill. The temporary check is not added to the session.
        /// </summary>
        public bool PrintPreOrderReceipt(UserSession us, Guid deviceId, Guid languageId)
        {
            try
            {
                LocationPrinter lp = GetPrinter(us.LocationId, deviceId);
                Check c = new Check();
                c.CheckId = Guid.NewGuid();
                // The new list copies the order's item references, so it shares the same OrderItem
                // objects with the session order.
                c.OrderItems = new List<OrderItem>(us.Order.GetOrderItemList());
                c.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
                c.CheckNumber = us.TransactionId;
                // UpdateSubtotal runs before ConvertToPrintCheck reads the check, so the pre-bill
                // works from a freshly computed subtotal.
                CyvoFen.OrderEntry.CalculationEngine.CheckExtensions.UpdateSubtotal(c);

                Receipt r = new Receipt();
                r.CheckId = c.CheckId;
                r.DestinationType = ReceiptDestinationType.FinanceReciept;
                r.PaymentId = Guid.NewGuid();
                // Prebill options get the same barcode, button-name and check-memo settings as
                // payment receipts, but not the guest address or identifier overrides.
                GuestReceiptPrintOptions printOptions = GetGuestReceiptPrintOptions(CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat.Prebill, us);
                printOptions.LanguageId = languageId;
                printOptions.PrintBarCodesOnReceipt = ServerSystemSetting.PrintBarCodesOnReceipt;
                printOptions.PrintBarCodesPriceCheckDigit = ServerSystemSetting.PrintBarCodesPriceCheckDigit;
                printOptions.PrintBarCodesOnReceiptBottom = ServerSystemSetting.PrintBarCodesOnReceiptBottom;
                printOptions.PrintButtonNameOnReceipt = ServerSystemSetting.PrintButtonNameOnReceipt;
                printOptions.PrintCheckMemo = StaffFacingSiteSettings.Instance.GetStaffFacingSiteSettingBySiteId(us.SiteId).AllowCheckMemo;
                // PrintGuestAddressOnReceipt is passed as it stands after SetSystemPrintOptions,
                // which does not set that field.
                CyvoFen.Core.DTO.Data.Check check = ConvertToPrintCheck(us, c, printOptions, printOptions.PrintGuestAddressOnReceipt, false).Result;

                // The duplicate-printer handling matches PrintPaymentReceipt: a non-empty, active
                // duplicate printer gets a copy before the main printer.
                if (lp.Printer?.DuplicateReceiptPrinterId != null)
                {
                    if (lp.Printer?.DuplicateReceiptPrinterId != Guid.Empty)
                    {
                        var dupPrinter = _cacheManager.CALSAVOJson.CacheData.Printers.GetActivePrinterByPrinterId(lp.Printer.DuplicateReceiptPrinterId ?? Guid.Empty);
                        if (dupPrinter != null)
                        {
                            //Print Duplicate check
                            PrintHTMLReceipt(CyvoFen.Core.DTO.Printing.ReceiptType.Check, check, dupPrinter.Name, 1);
                        }

                    }
                }
                PrintHTMLReceipt(CyvoFen.Core.DTO.Printing.ReceiptType.Check, check, lp.Printer.Name, 1);
                return true;
            }catch(Exception ex)
            {
                // Any failure, including a missing printer or a failed conversion, is logged and
                // rethrown to the caller.
                Log.Error(ex);
                throw;
            }
        }
        #endregion

    }
}
