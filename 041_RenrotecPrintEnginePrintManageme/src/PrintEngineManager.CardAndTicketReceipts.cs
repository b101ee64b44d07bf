/*
 * Builds and prints guest-facing slips for loyalty program balances, gift card transactions and
 * balances, stored credit cards, advance orders and ticket items, as part of the
 * PrintEngineManager class. Every method first resolves the device's location printer with
 * GetPrinter. The gift card and advance order paths assemble a Check, turn it into a print check
 * with ConvertToPrintCheck using format-specific guest receipt options, and send it with
 * PrintHTMLReceipt, to an active duplicate receipt printer first when one is configured. The
 * loyalty summary goes through PrintHTMLReport instead, and the card-on-file slip through a
 * GuestReceipt object. The two public gift card balance overloads only build order items and hand
 * them to a shared private overload that does the printing.
 */
namespace Renrotec.PrintEngine.PrintManagement
{
    using AutoMapper;
    using log4net;
    using CyvoFen.Reporting.BI;
    using CyvoFen.Reporting.Mapping;
    using Renrotec.CacheManagement;
    using Renrotec.PrintEngine.HTMLReport.Receipts;
    using Renrotec.CacheManagement.CALSAVOJsonDAL;
    using Renrotec.Common.Exceptions;
    using Renrotec.Common.Exceptions.Resources;
    using Renrotec.Common.Session;
    using Renrotec.Common.Utils;
    using Renrotec.ConfigurationManagement;
    using Renrotec.DAL;
    using Renrotec.DAL.DTO;
    using Renrotec.DAL.DTO.Configuration;
    using Renrotec.DAL.DTO.Customer;
    using Renrotec.DAL.DTO.DataCards.CreditCards;
    using Renrotec.DAL.DTO.DataCards.GiftCards;
    using Renrotec.DAL.DTO.MenuItems;
    using Renrotec.DAL.DTO.OrderItems;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.DAL.Localization;
    using Renrotec.PrintEngine.PrintManagement.Data;
    using Renrotec.PrintEngine.PrintManagement.ReceiptPrinter;
    using GuestReceipt = Renrotec.PrintEngine.PrintManagement.ReceiptPrinter.GuestReceipt;
    using Renrotec.SessionManagement;
    using CyvoFen.Core.DTO.Printing;
    using CyvoFen.Core.DTO.Reporting;
    using CyvoFen.Core.DTO.Reporting.Shared;
    using CyvoFen.Core.Localization;
    using CyvoFen.OrderEntry.CalculationEngine;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
    using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
    using MenuItemType = Renrotec.DAL.DTO.MenuItemType;

    public partial class PrintEngineManager : IPrintEngineManager, IDisposable
    {
        /// <summary>
        /// Prints a loyalty summary with one data point per program enrollment and an HTML header
        /// naming the guest and card; returns whatever PrintHTMLReport reports.
        /// customer.LoyaltyAccount must be non-null, since it is dereferenced both here and for the
        /// header.
        /// </summary>
        public bool ProgramEnrollmentSummaryReport(Customer customer, Guid deviceId, Guid locationId)
        {
            List<DataPoint> dataPoints = new List<DataPoint>();
            // With no enrollments (null or empty) the data list stays empty, but the report is
            // still built and printed with only the header.
            if (customer.LoyaltyAccount.ProgramEnrollments != null &&
                 customer.LoyaltyAccount.ProgramEnrollments.Count > 0)
                foreach (ProgramEnrollment programEnrollment in customer.LoyaltyAccount.ProgramEnrollments)
                {
                    // Scale chooses decimal places for the value: 0 for point programs, 2 for
                    // anything else, so 150 points shows as 150 while a stored value of 12.5 shows
                    // as 12.50.
                    DataPoint program = new DataPoint
                    {
                        Title = programEnrollment.PointName,
                        Value = programEnrollment.Points,
                        Scale = programEnrollment.Program.ValueType == Renrotec.DAL.DTO.Configuration.Programs.ProgramValueType.Points ? 0 : 2

                    };

                    // Each expiring batch is appended to the title as its own HTML line, so a
                    // program with two batches gets two extra "<br> - amount exp:date" lines under
                    // its name.
                    if (programEnrollment.ExpirationDates != null && programEnrollment.ExpirationDates.Any())
                    {
                        foreach (ProgramEnrollmentExpirationDate expirationDate in programEnrollment.ExpirationDates)
                        {
                            // Non-point programs hold money, so their amounts use the "C" currency
                            // format of the current culture; point programs print the raw number.
                            if (programEnrollment.Program.ValueType != Renrotec.DAL.DTO.Configuration.Programs.ProgramValueType.Points)
                            {
                                program.Title += "<br> - " + expirationDate.Points.ToString("C") + " exp:" + expirationDate.Date.ToShortDateString();
                            }
                            else
                            {
                                program.Title += "<br> - " +  expirationDate.Points + " exp:" + expirationDate.Date.ToShortDateString();
                            }

                        }
                    }

                    dataPoints.Add(program);
                }

            string guestName = string.Empty;
            // The name line, including its trailing <br/>, is added only when a first name exists;
            // otherwise the header starts directly with the account description.
            if (!string.IsNullOrEmpty(customer.FirstName))
                guestName += $"{customer.FirstName} {customer.LastName}<br/>";

            guestName += customer.LoyaltyAccount.Description;
            // The card number is appended unmasked after the localized short label, on its own
            // HTML line.
            guestName += "<br/>" + ReceiptTextResource.CardNumberShort + ": " + customer.LoyaltyAccount.CardNumber;
            var printRequest = new PrintRequest
            {
                ReportType = ReportType.ProgramEnrollmentSummary,
                SiteName = ApplicationSettings.ServerSite.Name,
                Data = dataPoints,
                HeaderMessage = guestName
            };

            LocationPrinter printer = GetPrinter(locationId, deviceId);
            return PrintHTMLReport(printRequest, printer.Printer.PrinterId);
        }

        /// <summary>
        /// Print gift card receipt
        /// </summary>
        public bool PrintGiftCardReceipt(UserSession us, Guid deviceId, GiftCardTransaction giftcardTransaction, Guid languageId, string tranType = "")
        {
            // Sets the shared cache manager field that the duplicate printer lookup below, and the
            // same lookup in other methods, read from.
            _cacheManager = CacheManager.Instance;

            try
            {
                Log.DebugFormat("PrintGiftCardReceipt() - Session Id = {0}, Device Id = {1}, Printing gitfcardmessage...",us.SessionId,deviceId);

                // Only the first session check holding an order item for this transaction is used;
                // if the transaction is not in any check of the session, an exception is thrown
                // and then logged and rethrown by the catch below.
                Check check = us.Checks.Where(ck => ck.OrderItems.Exists(oi => oi.GiftCardTransaction != null && oi.GiftCardTransaction.TransactionId == giftcardTransaction.TransactionId)).FirstOrDefault();
                if (check == null)
                {
                    throw new Exception("Gift card does not exist in this session.");
                }

                // Every order item of that check tied to the transaction is collected, and each
                // has its transaction replaced with the one passed in, so the receipt reflects the
                // caller's latest transaction data. These are the session's own items, so the
                // replacement persists in the session.
                List<OrderItem> orderItems = check.OrderItems.Where(oi => oi.GiftCardTransaction != null && oi.GiftCardTransaction.TransactionId == giftcardTransaction.TransactionId).ToList();

                foreach (OrderItem oi in orderItems)
                {
                    oi.GiftCardTransaction = giftcardTransaction;
                }

                LocationPrinter printer = GetPrinter(us.LocationId, deviceId);

                // The print check carries the original check id, number and business date but only
                // the gift card items, so no other items of the check appear on this receipt.
                Check printCheck = new Check { CheckId = check.CheckId, OrderItems = orderItems };

                printCheck.BusinessDate = check.BusinessDate;
                printCheck.CheckNumber = check.CheckNumber;

                Receipt receipt = new Receipt
                {
                    CheckId = printCheck.CheckId,
                    DestinationType = ReceiptDestinationType.Printer,
                    PaymentId = Guid.NewGuid()
                };

                // Create print check
                CyvoFen.Core.DTO.Data.GuestReceiptPrintOptions printOptions = GetGuestReceiptPrintOptions(CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat.GiftCardHtmlReceipt, us);
                printOptions.LanguageId = languageId;

                var printCheckResult = ConvertToPrintCheck(us, printCheck, printOptions, printOptions.PrintGuestAddressOnReceipt);

                CyvoFen.Core.DTO.Data.Check giftcardReceipt = printCheckResult.Result;

                // For a refund every printed extended price is forced negative: 25.00 becomes
                // -25.00, while a value already at -25.00 is left unchanged so it is not flipped
                // back to positive.
                if (tranType == "refund")
                {
                    foreach (CyvoFen.Core.DTO.Data.OrderedMenuItem oi in giftcardReceipt.OrderedItems)
                    {
                        oi.ExtendedPrice = oi.ExtendedPrice < 0 ? oi.ExtendedPrice : oi.ExtendedPrice * -1;
                    }
                }

                // A duplicate copy is printed only when the printer has a non-empty duplicate
                // printer id and the cache finds an active printer for it; the main printer then
                // always prints.
                if (printer.Printer?.DuplicateReceiptPrinterId != null && printer.Printer.DuplicateReceiptPrinterId != Guid.Empty)
                {
                    var duplicateReceiptPrintJob = _cacheManager.CALSAVOJson.CacheData.Printers.GetActivePrinterByPrinterId((Guid)printer.Printer.DuplicateReceiptPrinterId);
                    if (duplicateReceiptPrintJob != null) PrintHTMLReceipt(ReceiptType.GuestReceipt, giftcardReceipt, duplicateReceiptPrintJob.Name);
                }
                PrintHTMLReceipt(ReceiptType.GuestReceipt, giftcardReceipt, printer.Printer.Name);

                return true;
            }
            catch (Exception e)
            {
                Log.Error(e);
                // A bare throw keeps the original stack trace after logging, so callers still see
                // the failure.
                throw;
            }
        }

        #region Gift Card Balance
        /// <summary>
        /// Obsolete due to Gift Cards no longer using Enrollments to store points/balances
        /// </summary>
        [Obsolete("Gift cards to not use enrollments, use other method")]
        public bool PrintGiftCardBalance(Guid sessionId, Guid deviceId, GiftCard giftcard, List<ProgramEnrollment> enrollments, Guid languageId)
        {
            // Builds order items from the passed enrollments rather than from the card's own
            // balance, then prints through the shared private overload.
            try
            {
                // The card number is masked before logging so only its last four characters reach
                // the log.
                Log.DebugFormat("PrintGiftCardBalance. sessionId={0}, deviceId={1}, giftCard={2}", sessionId, deviceId, MaskCardNumber(giftcard.CardNumber));

                UserSession us = SessionManager.CreateInstance().GetUserSession(sessionId);

                List<OrderItem> orderItems = new List<OrderItem>();

                // Without enrollments a single zero-priced line carrying the whole gift card is
                // printed under the localized gift card balance title.
                if (enrollments == null || enrollments.Count == 0)
                {
                    OrderItem oi = new OrderItem
                    {
                        OrderItemId = Guid.Empty,
                        Price = 0,
                        GiftCardTransaction = new GiftCardTransaction
                        {
                            TransactionId = Guid.Empty,
                            TransactionNumber = 0,
                            GiftCardInfo = giftcard
                        }
                    };

                    oi.DisplayName = ToLocalization("GIFT_CARD_BALANCE", ReceiptTextResource.GIFT_CARD_BALANCE, languageId);

                    orderItems.Add(oi);
                }
                else
                {
                    // Otherwise each enrollment becomes its own zero-priced line whose gift card
                    // copy has the enrollment's external code, the card number and the
                    // enrollment's points as its balance.
                    foreach (ProgramEnrollment enrollment in enrollments)
                    {
                        OrderItem oi = new OrderItem
                        {
                            OrderItemId = Guid.Empty,
                            Price = 0,
                            DisplayName = String.Format("{0}{1}", enrollment.Program.Name.ToUpper(), enrollment.Program.Name.ToLower().Contains("balance") ? "" : $" {ToLocalization("BALANCE", ReceiptTextResource.BALANCE, languageId)}"),
                            GiftCardTransaction = new GiftCardTransaction
                            {
                                TransactionId = Guid.Empty,
                                TransactionNumber = 0,
                                GiftCardInfo = new GiftCard
                                {
                                    ProgramExternalCode = enrollment.ExternalCode,
                                    CardNumber = giftcard.CardNumber,
                                    Balance = enrollment.Points
                                }
                            }
                        };

                        orderItems.Add(oi);
                    }
                }

                PrintGiftCardBalance(deviceId, us, orderItems, languageId);

                return true;
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Print gift card balance
        /// </summary>
        public bool PrintGiftCardBalance(Guid sessionId, Guid deviceId, GiftCard giftCard, Guid languageId)
        {
            // Prints one line carrying the card's balance as its price; a session must exist for
            // the id.
            Log.DebugFormat("PrintGiftCardBalance. sessionId={0}, deviceId={1}, giftCard={2}", sessionId, deviceId, MaskCardNumber(giftCard.CardNumber));

            UserSession us = SessionManager.CreateInstance().GetUserSession(sessionId);

            // A missing session is reported with an explicit NullReferenceException naming the
            // session id instead of failing later on a null dereference.
            if (us == null)
            {
                throw new NullReferenceException($"Could not find a session for sessionId={sessionId}, null reference exception");
            }

            #region Inject enrollment details into order items
            List<OrderItem> orderItems = new List<OrderItem>();

            OrderItem oi = new OrderItem
            {
                OrderItemId = Guid.Empty,
                Price = giftCard.Balance,
                DisplayName = giftCard.Description ?? ToLocalization("PaymentType.GiftCard", "GIFT CARD", languageId),
                GiftCardTransaction = new GiftCardTransaction
                {
                    TransactionId = Guid.Empty,
                    TransactionNumber = 0,
                    GiftCardInfo = giftCard
                }
            };

            orderItems.Add(oi);
            #endregion Inject enrollment details into order items

            PrintGiftCardBalance(deviceId, us, orderItems, languageId);

            return true;
        }

        /// <summary>
        /// Shared printing step for both balance overloads. Because no real check exists, it builds
        /// a throwaway one with a fresh id, the current business date and check number 9999,
        /// formatted with the gift card balance layout.
        /// </summary>
        private void PrintGiftCardBalance(Guid deviceId, UserSession us, List<OrderItem> orderItems, Guid languageId)
        {
            LocationPrinter printer = GetPrinter(us.LocationId, deviceId);

            Check printCheck = new Check
            {
                CheckId = Guid.NewGuid(),
                OrderItems = orderItems,
                BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis(),
                CheckNumber = 9999,
                TransactionType = CheckTransactionType.Normal
            };

            // Create print check
            CyvoFen.Core.DTO.Data.GuestReceiptPrintOptions printOptions = GetGuestReceiptPrintOptions(CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat.GiftCardBalance, us);
            printOptions.LanguageId = languageId;

            var printCheckResult = ConvertToPrintCheck(us, printCheck, printOptions, printOptions.PrintGuestAddressOnReceipt);

            CyvoFen.Core.DTO.Data.Check printCheckBalance = printCheckResult.Result;

            // Same duplicate printer rule as the gift card receipt: the copy goes out first, and
            // only if an active printer is found for the configured id.
            if (printer.Printer?.DuplicateReceiptPrinterId != null && printer.Printer.DuplicateReceiptPrinterId != Guid.Empty)
            {
                var duplicateReceiptPrintJob =
                _cacheManager.CALSAVOJson.CacheData.Printers.GetActivePrinterByPrinterId(
                    (Guid)printer.Printer.DuplicateReceiptPrinterId);
                 if (duplicateReceiptPrintJob != null) PrintHTMLReceipt(ReceiptType.GuestReceipt, printCheckBalance, duplicateReceiptPrintJob.Name);
            }

            PrintHTMLReceipt(ReceiptType.GuestReceipt, printCheckBalance, printer.Printer.Name);
        }

        /// <summary>
        /// Keeps the last four characters and replaces the rest with asterisks, so a 16-character
        /// number yields 12 asterisks followed by its last four. Null, empty and values of four
        /// characters or fewer are returned as given.
        /// </summary>
        private static string MaskCardNumber(string cardNumber)
        {
            if (string.IsNullOrEmpty(cardNumber) || cardNumber.Length <= 4)
                return cardNumber;

            return new string('*', cardNumber.Length - 4) + cardNumber.Substring(cardNumber.Length - 4);
        }
        #endregion Gift Card Balance

        #region Credit Card on File
        /// <summary>
        /// Print Credit Car on file
        /// </summary>
        public bool PrintCreditCardOnFileReceipt(Guid sessionId, Guid deviceId, CreditCardFile ccf, Guid languageId)
        {
            // Prints a slip confirming a credit card stored on file, with payer id, last four
            // digits and, when set, the expiry of the stored card.
            try
            {
                UserSession us = SessionManager.CreateInstance().GetUserSession(sessionId);

                // A missing session is reported as a service fault carrying the invalid session
                // exception, so a service caller receives a typed fault.
                if (us == null)
                {
                    throw new FaultException<RenrotecInvalidSessionException>(new RenrotecInvalidSessionException(String.Format(CommonResource.session_invalid_session, $"NULL")), CommonResource.faultreason_InvalidSession);
                }

                LocationPrinter printer = GetPrinter(us.LocationId, deviceId);

                // As with the balance slip, a placeholder check with a fresh id and number 9999
                // gives the receipt builder the check data it requires.
                Check receiptCheck = new Check
                {
                    CheckId = Guid.NewGuid(),
                    OrderItems = new List<OrderItem>(),
                    BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis(),
                    CheckNumber = 9999
                };

                receiptCheck.TransactionType = CheckTransactionType.Normal;

                Receipt receiptCC = new Receipt
                {
                    CheckId = receiptCheck.CheckId,
                    DestinationType = ReceiptDestinationType.Printer,
                    PaymentId = Guid.NewGuid()
                };

                // The receipt data is created from the session's order items, but the next two
                // lines replace both item lists, so only the card-on-file line built below is
                // printed.
                GuestReceiptData receiptData = GuestReceiptData.Create(us.DeviceId, receiptCC, receiptCheck, printer.Location, us.Order.GetOrderItemList(), Renrotec.PrintEngine.PrintManagement.ReceiptPrinter.ReceiptDocument.GuestReceiptFormat.CardOnFile);

                receiptData.SuspenseItemList = new List<Renrotec.PrintEngine.PrintManagement.Data.OrderedItem>();
                receiptData.OrderedItemList = new List<Renrotec.PrintEngine.PrintManagement.Data.OrderedItem>();

                receiptData.OrderedItemList.Add(
                    new OrderedItem
                    {
                        Name = ToLocalization("CreditCardOnFile", ReceiptTextResource.CreditCardOnFile, languageId),
                        UnitPrice = 0,
                        Components = new List<OrderedItem>() {
                            new OrderedItem { Name = String.Format(ToLocalization("PayerId", ReceiptTextResource.PayerId, languageId) + ": {0}", ccf.PayerId) },
                            new OrderedItem { Name = String.Format(ToLocalization("LastFour", ReceiptTextResource.LastFour, languageId) + ": {0}", ccf.CardNumber.Substring(ccf.CardNumber.Length-4))}
                        }
                    });

                if (ccf.FileValidUntil.HasValue)
                {
                    // Index 0 is the card-on-file line added just above; the expiry date is added
                    // as a further component under it.
                    receiptData.OrderedItemList[0].Components.Add(
                        new OrderedItem { Name = String.Format(ToLocalization("GoodUntil", ReceiptTextResource.GoodUntil, languageId) + ": {0}", ccf.FileValidUntil.Value.ToShortDateString()) });

                }

                // This slip prints through the GuestReceipt printer class to the named printer,
                // not through the HTML receipt path the other methods use.
                GuestReceipt receipt = new GuestReceipt(receiptData);
                receipt.PrinterSettings.PrinterName = printer.Printer.Name;

                receipt.Print();

                return true;
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }
        #endregion Credit Card on File

        #region Advance Order
        /// <summary>
        /// Prints the session's current order as an advance order receipt with its pickup time and
        /// no payments, then mirrors it to a duplicate printer if one is configured.
        /// </summary>
        public bool PrintAdvanceOrderReceipt(UserSession us, Guid deviceId, Guid languageId, bool showSentForPrepOn)
        {
            try
            {
                LocationPrinter printer = GetPrinter(us.LocationId, deviceId);

                Check printCheck = new Check
                {
                    CheckId = Guid.NewGuid(),
                    OrderItems = new List<OrderItem>(us.Order.GetOrderItemList())
                };

                // The master check must have a pickup time; reading Value of an empty one throws
                // and is logged and rethrown.
                printCheck.PickupTime = us.MasterCheck.PickupTime.Value;
                printCheck.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
                // The session's transaction id is used as the printed check number.
                printCheck.CheckNumber = us.TransactionId;

                // An empty payment list makes the receipt show the order without any applied
                // payments; the subtotal is then recalculated from the copied items.
                printCheck.AppliedPayments = new List<Payment>();

                printCheck.UpdateSubtotal();

                Receipt receipt = new Receipt
                {
                    CheckId = printCheck.CheckId,
                    DestinationType = ReceiptDestinationType.Printer,
                    PaymentId = Guid.NewGuid()
                };

                // Create print check
                CyvoFen.Core.DTO.Data.GuestReceiptPrintOptions printOptions = GetGuestReceiptPrintOptions(CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat.AdvanceOrder, us);
                printOptions.LanguageId = languageId;
                // The bar code, button name, sent-for-prep and check memo options are overridden
                // from server settings, the caller's flag and the site's staff settings, replacing
                // whatever the advance order format supplied.
                printOptions.PrintBarCodesOnReceipt = ServerSystemSetting.PrintBarCodesOnReceipt;
                printOptions.PrintBarCodesPriceCheckDigit = ServerSystemSetting.PrintBarCodesPriceCheckDigit;
                printOptions.PrintBarCodesOnReceiptBottom = ServerSystemSetting.PrintBarCodesOnReceiptBottom;
                printOptions.PrintButtonNameOnReceipt = ServerSystemSetting.PrintButtonNameOnReceipt;
                printOptions.PrintSentForPrepOn = showSentForPrepOn;
                printOptions.PrintCheckMemo = StaffFacingSiteSettings.Instance.GetStaffFacingSiteSettingBySiteId(us.SiteId).AllowCheckMemo;

                var printCheckResult = ConvertToPrintCheck(us, printCheck, printOptions, printOptions.PrintGuestAddressOnReceipt);

                CyvoFen.Core.DTO.Data.Check printCheckAdvanceOrder = printCheckResult.Result;

                if (printer.Printer?.DuplicateReceiptPrinterId != null && printer.Printer.DuplicateReceiptPrinterId != Guid.Empty)
                {
                    var duplicateReceiptPrintJob =
                        _cacheManager.CALSAVOJson.CacheData.Printers.GetActivePrinterByPrinterId(
                            (Guid)printer.Printer.DuplicateReceiptPrinterId);
                    if (duplicateReceiptPrintJob != null) PrintHTMLReceipt(ReceiptType.GuestReceipt, printCheckAdvanceOrder, duplicateReceiptPrintJob.Name);
                }

                PrintHTMLReceipt(ReceiptType.GuestReceipt, printCheckAdvanceOrder, printer.Printer.Name);

                return true;
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }
        #endregion Advance Order

        #region Item Ticket Receipts
        /// <summary>
        /// Prints one ticket receipt per eligible ticket item across all given checks and marks
        /// each as printed; returns true once the loop ends.
        /// </summary>
        public bool PrintOrderItemTicketReceipts(List<Check> checks, Guid locationId, Guid deviceId, Guid languageId)
        {
            LocationPrinter printer = GetPrinter(locationId, deviceId);

            ConfigurationManager cm = new ConfigurationManager();

            // Order items carrying a quantity or missing-items adjustment are excluded from
            // printing; the reason ids are read once for all checks.
            List<Guid> excludedAdjustments = CacheManager.Instance.GetAdjustmentReasonsByType(AdjustmentType.Quantity, AdjustmentType.MissingItems);

            foreach (Check c in checks)
            {
                // Only ticket items with a print count of zero are considered, so an item already
                // printed is never printed again by this method.
                IEnumerable<OrderItem> ordersList = c.OrderItems.Where(oi => oi.MenuItemType == MenuItemType.TicketItem && oi.PrintCount == 0);

                ServerInfo serverInfo = GetServerInfo(c.DeviceId, languageId);
                // An interpolated null becomes an empty string, so a null server info falls back
                // to the localized unknown name.
                string serverName = $"{serverInfo}" != "" ? serverInfo.ServerName : ToLocalization(UNKNOWN, GeneralResource.UNKNOWN, languageId);

                CyvoFen.Core.DTO.Data.Check printCheck = new CyvoFen.Core.DTO.Data.Check
                {
                    AreaName = printer.Location.AreaName,
                    CheckNumber = c.CheckNumber ?? 9999,
                    ServerName = serverName,
                    TableNumber = printer.Location.Name
                };

                // Localize menu items
                List<MenuItemLocalization> localizations = CacheManager.Instance.MenuItemLocalizations.Where(m => m.AccountLanguageId == languageId).ToList();

                // Items with zero or negative quantity, or with any excluded adjustment, are
                // skipped.
                foreach (OrderItem orderItem in ordersList.Where(oi => oi.Quantity > 0 &&
                                                                        !oi.OrderItemAdjustments.Any(oia => excludedAdjustments.Contains(oia.AdjustmentReasonId))))
                {
                    // The redemption count defaults to 1 and is taken from the cached menu item
                    // only when that item is found.
                    int redemptionCount = 1;
                    
                    MenuItem menuItem = CacheManager.Instance.MenuItems.FirstOrDefault(mi => mi.MenuItemId == orderItem.MenuItemId);

                    if (menuItem != null)
                    {
                        redemptionCount = menuItem.RedemptionCount;
                    }

                    Log.DebugFormat("Ticket Order Item {0}. Quantity = {1}, RedemptionCount = {2}", orderItem.DisplayName, orderItem.Quantity, redemptionCount);

                    // Localize order item name
                    printCheck.OrderedItems.Clear();

                    string localizedName = "";
                    if ($"{localizations}" != "")
                    {
                        // When no localization matches the menu item, the interpolated null yields
                        // an empty string, so the order item's display name is used.
                        MenuItemLocalization localization = localizations.Where(m => m.MenuItemId == orderItem.MenuItemId).FirstOrDefault();
                        localizedName = $"{localization}" != "" ? localization.Name : "";
                    }

                    printCheck.OrderedItems.Add(
                        new CyvoFen.Core.DTO.Data.OrderedMenuItem
                        {
                            Quantity = orderItem.Quantity,
                            Name = string.IsNullOrEmpty(localizedName) ? orderItem.DisplayName : localizedName,
                            RedemptionCount = redemptionCount,
                            ImagePath = cm.GetMediaFilePathByMenuItemId(orderItem.MenuItemId, "default")
                        });

                    PrintHTMLReceipt(ReceiptType.TicketItemReceipt, printCheck, printer.Printer.Name);

                    // The print count is raised after printing so the next call skips this item;
                    // the change is made on the caller's check items.
                    orderItem.PrintCount++;
                }
            }

            return true;
        }
        #endregion Item Ticket Receipts
    }
}
