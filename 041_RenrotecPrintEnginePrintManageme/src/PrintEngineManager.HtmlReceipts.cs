/*
 * Turns paid-in/out records, report requests and checks into rendered receipts and reports and
 * sends them to printers, or returns their rendered text without printing. Each printing path
 * finds a printer by location, id or name, builds a receipt or report object from a factory around
 * a printable document, fills it with site, localization and marketing data, and hands it to
 * printerManager.PrintDocument. The location and id overloads of PrintHTMLReceipt also print to
 * any duplicate-receipt printer, and both route into the name overload. The name overload adds
 * failover printers and applies localization. Methods that create a printable document dispose it
 * in a finally block and then force a garbage collection. When ApplicationSettings.PrintToFile is
 * set, printed output is also written to a file or to the printing log.
 */
using System;
using System.Linq;
using System.ServiceModel;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common.Utils;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.Localization;
using Payment = Renrotec.DAL.DTO.Payments.Payment;
using Renrotec.PrintEngine.HTMLReport;
using Renrotec.PrintEngine.HTMLReport.Receipts;
using Renrotec.PrintEngine.HTMLReport.Reports;
using Renrotec.SessionManagement;
using log4net;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.DTO.Printing;
using CyvoFen.OrderEntry.CalculationEngine;
using CyvoFen.OrderEntry.PrinterManagement;
using CyvoFen.Reporting.BI;
using Check = CyvoFen.Core.DTO.Data.Check;
using Renrotec.PrintEngine.HTMLReport.Interfaces;
using Unity;
using CyvoFen.Core.Localization;
using CyvoFen.Core.DTO.Reporting;
using Printer = Renrotec.DAL.Printer;
using System.Xml.Serialization;
using AutoMapper;
using CyvoFen.Reporting.Mapping;

namespace Renrotec.PrintEngine.PrintManagement
{
    /// <summary>
    /// Summary description for PrintEngineManager.
    /// </summary>
    public partial class PrintEngineManager : IPrintEngineManager, IDisposable
    {
        #region IPrintEngineManager Members

        /// <summary>
        /// Sends a paid in/out to the print queue
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <param name="paidOut"></param>
        /// <param name="languageId"></param>
        public void PrintPaidOut(Guid deviceId, Guid locationId, PaidOut paidOut, Guid languageId)
        {
            // Every receipt printed below goes to the name of the printer returned here, so all
            // branches share one destination.
            LocationPrinter printer = GetPrinter(locationId, deviceId);

            // The paid in/out is shaped as a Check so the ordinary receipt templates can render
            // it: the payment number becomes the check number and the server name is looked up for
            // the user. UserId.Value throws InvalidOperationException when the paid out has no
            // user.
            var check = new Check
            {
                CheckNumber = paidOut.PaymentNumber,
                ServerName = GetServerInfo(paidOut.UserId.Value, languageId, true).ServerName,
                PrintTime = DateTime.Now
            };

            // This literal is always replaced on the next assignment, either by the cached reason
            // name or by the localized UNKNOWN text.
            var paidInOutReason = "UNKNOWN";
            // Linear scan of the cached reasons; when no reason matches the id, FirstOrDefault
            // yields null and the localized fallback is used.
            var paidOutReason =
                CacheManager.Instance.CALSAVOJson.CacheData.PaidOutReasons.GetAllItems()
                    .FirstOrDefault(por => por.PaidOutReasonId == paidOut.PaidOutReasonId);

            paidInOutReason = paidOutReason != null ? paidOutReason.Name : ToLocalization(UNKNOWN, UNKNOWN, languageId);

            // The receipt carries exactly one line: the reason name, quantity 1 and the amount as
            // unit price. For example, a 25.5 paid out with reason Supplies becomes one Supplies
            // line priced 25.5.
            var orderedItems = new List<OrderedMenuItem>()
            {
                new OrderedMenuItem() {Name = paidInOutReason, Quantity = 1, UnitPrice = Convert.ToDecimal(paidOut.Amount)}
            };
            check.OrderedItems = orderedItems;

            // Cash deposits, cash drops and starting banks each print two receipts of their own
            // type, first with a signature line and then without. The flag is flipped on the same
            // check object between the two calls, so the order matters, and the check is left with
            // the flag false.
            if (paidOut.PaidOutReasonId == PaidOutReasonsInternal.CashDeposit)
            {
                // In every branch the paid out's notes travel on the check as a Kitchen-type note.
                check.Notes.Add(new ReceiptNote { NoteType = ReceiptNoteType.Kitchen, Note = paidOut.Notes });

                ReceiptType receiptType = ReceiptType.CashDeposit;
                check.isRequireSignature = true;
                PrintHTMLReceipt(receiptType, check, printer.Printer.Name, 1);
                check.isRequireSignature = false;
                PrintHTMLReceipt(receiptType, check, printer.Printer.Name, 1);
            }
            else if (paidOut.PaidOutReasonId == PaidOutReasonsInternal.CashDrop)
            {
                check.Notes.Add(new ReceiptNote { NoteType = ReceiptNoteType.Kitchen, Note = paidOut.Notes });

                ReceiptType receiptType = ReceiptType.CashDrop;
                check.isRequireSignature = true;
                PrintHTMLReceipt(receiptType, check, printer.Printer.Name, 1);
                check.isRequireSignature = false;
                PrintHTMLReceipt(receiptType, check, printer.Printer.Name, 1);
            }
            else if (paidOut.PaidOutReasonId == PaidOutReasonsInternal.StartingBank)
            {
                check.Notes.Add(new ReceiptNote { NoteType = ReceiptNoteType.Kitchen, Note = paidOut.Notes });

                ReceiptType receiptType = ReceiptType.StartingBank;
                check.isRequireSignature = true;
                PrintHTMLReceipt(receiptType, check, printer.Printer.Name, 1);
                check.isRequireSignature = false;
                PrintHTMLReceipt(receiptType, check, printer.Printer.Name, 1);
            }
            else
            {
                // Any other reason prints a single copy with no signature, and PaidType chooses
                // between the PaidOut and PaidIn templates.
                check.Notes.Add(new ReceiptNote { NoteType = ReceiptNoteType.Kitchen, Note = paidOut.Notes });

                ReceiptType receiptType = paidOut.PaidType == PaidOutType.PaidOut ? ReceiptType.PaidOut : ReceiptType.PaidIn;
                PrintHTMLReceipt(receiptType, check, printer.Printer.Name, 1);
            }
        }

        /// <summary>
        /// Prints a report object
        /// </summary>
        /// <param name="reportData"></param>
        /// <param name="printerId"></param>
        /// <returns></returns>
        public bool PrintHTMLReport(PrintRequest reportData, Guid printerId)
        {
            // Declared outside the using block because the InvalidPrinterException handler still
            // reads the printer's name after the DAL is disposed.
            Printer printer = null;
            var destinationPrinters = new List<string>();
            using (var locationPrinterDal = new LocationPrinterDal())
            {
                printer = locationPrinterDal.SelectPrinterById(printerId);

                // A missing printer row raises this fault outside the try block, so the caller
                // receives it as-is rather than as an unknown-report fault.
                if (printer == null)
                {
                    Log.ErrorFormat("No printer associated with PrinterId {0}", printerId);
                    throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(
                        string.Format(Renrotec.Common.Exceptions.Resources.CommonResource.unknown_printer, printerId)), Renrotec.Common.Exceptions.Resources.CommonResource.unknown_printer);
                }

                // Reports go to this single printer; unlike receipts, no failover printers are
                // added.
                destinationPrinters.Add(printer.Name);
            }

            // Created before the try so that the finally block can dispose it on every exit.
            var printableDocument = new PrintableDocument();
            try
            {
                // The factory picks the report generator from reportData.ReportType and wraps the
                // printable document; the same request is then assigned to ReportData.
                var reportGenerator = HTMLReportFactory.Create(reportData.ReportType, reportData, printableDocument);
                reportGenerator.ReportData = reportData;
                reportGenerator.DestinationPrinterNames = destinationPrinters;
                // The header address fields come from the server site settings, not from the
                // report request.
                reportGenerator.SiteName = ApplicationSettings.ServerSite.Name;
                reportGenerator.Address1 = ApplicationSettings.ServerSite.Address1;
                reportGenerator.Address2 = ApplicationSettings.ServerSite.Address2;
                reportGenerator.City = ApplicationSettings.ServerSite.City;
                reportGenerator.State = ApplicationSettings.ServerSite.State;
                reportGenerator.Zip = ApplicationSettings.ServerSite.Zip;
                reportGenerator.PhoneNumber = ApplicationSettings.ServerSite.PhoneNumber;
                // Only the guest program summary report gets the general receipt footer; other
                // report types keep whatever footer the factory gave them.
                if (reportGenerator is GuestProgramSummaryReport)
                {
                    reportGenerator.FooterMessage =
                        Common.Utils.SystemSettings.Instance.GetSettingValue("Receipt", "ReceiptFooter");
                }
                reportGenerator.LogoPath = CacheManager.Instance.ReceiptLogoPath;
                reportGenerator.HeaderMessage = reportData.HeaderMessage;
                // Time card punch reports get the declared-tips setting and their own time clock
                // footer.
                if (reportGenerator is TimeCardPunchReport)
                {
                    ((TimeCardPunchReport)reportGenerator).RequireDeclaredTips = ServerSystemSetting.RequireDeclaredTips;
                    reportGenerator.FooterMessage =
                         Common.Utils.SystemSettings.Instance.GetSettingValue("Receipt", "TimeClockPunchFooter");
                }

                // One copy is printed, and the report is sent before the optional file copy is
                // written.
                printerManager.PrintDocument(reportGenerator, 1);

                // With PrintToFile on, the generated HTML is saved as
                // yyyyMMddHHmmss-ReportType-report.html under a fixed temp folder. Two reports of
                // the same type in the same second share a name, and File.WriteAllText lets the
                // later one replace the earlier.
                if (ApplicationSettings.PrintToFile)
                {
                    string dir = @"C:\temp\log\reports";
                    Directory.CreateDirectory(dir);
                    File.WriteAllText($@"{dir}\{DateTime.Now:yyyyMMddHHmmss}-{reportData.ReportType}-report.html", reportGenerator.SourceHTML);
                }
                return true;

            }
            catch (InvalidPrinterException ipe)
            {
                // An InvalidPrinterException is logged as a printer missing from the system and
                // rewrapped as the same missing-printer fault used for an unknown id.
                Log.ErrorFormat("Printer {0} does not exist on the system. {1}", printer.Name, ipe);
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(
                    string.Format(Renrotec.Common.Exceptions.Resources.CommonResource.unknown_printer, printer.Name)), string.Format(Renrotec.Common.Exceptions.Resources.CommonResource.unknown_printer, printer.Name));
            }
            catch (Exception ex)
            {
                // Every other failure, whatever its cause, reaches the caller as an unknown-report
                // fault naming the report type.
                Log.ErrorFormat("Error printing report {0}. {1}", reportData.ReportType, ex);
                throw new FaultException<RenrotecInvalidParameterException>(new RenrotecInvalidParameterException(
                     string.Format(Renrotec.Common.Exceptions.Resources.CommonResource.reporting_unknown_report, reportData.ReportType)),
                     string.Format(Renrotec.Common.Exceptions.Resources.CommonResource.reporting_unknown_report, reportData.ReportType));
            }
            finally
            {
                // Runs on success and failure alike, so the document is released and a collection
                // is forced after every report.
                printableDocument.Dispose();
                GC.Collect();
            }
        }


        /// <summary>
        /// Prints a receipt to the specified printer at the specified location
        /// </summary>
        /// <param name="receiptType"></param>
        /// <param name="check"></param>
        /// <param name="locationId"></param>
        /// <param name="copies"></param>
        public bool PrintHTMLReceiptFromLocation(ReceiptType receiptType, Check check, Guid locationId, int copies = 1)
        {
            // Only the first printer mapped to the location is used; any further mappings are
            // ignored.
            LocationPrinterDal dal = new LocationPrinterDal();
            Renrotec.DAL.LocationPrinter locationPrinter = dal.SelectRecordByLocation(locationId).FirstOrDefault();
            // A missing mapping and a mapping without a printer record both raise the
            // missing-location-printer fault.
            if (locationPrinter == null || locationPrinter.Printer == null)
            {
                Log.WarnFormat("No printer available for location {0}", locationId);
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(
                         string.Format(Renrotec.Common.Exceptions.Resources.CommonResource.location_missing_printer, locationId)), Renrotec.Common.Exceptions.Resources.CommonResource.faultreason_MissingLocationPrinter);
            }

            // A duplicate receipt printer counts as configured only when its id is neither null
            // nor Guid.Empty, so the HasValue test inside the lookup is then always true.
            if(locationPrinter.Printer?.DuplicateReceiptPrinterId != null && locationPrinter.Printer?.DuplicateReceiptPrinterId != Guid.Empty)
            {
                // The duplicate is searched among active printers in the cache; an inactive or
                // unknown id yields null and is skipped without a message.
                var dupeReceiptPrinter = CacheManager.Instance.CALSAVOJson.CacheData.Printers.GetActivePrinterByPrinterId(locationPrinter.Printer.DuplicateReceiptPrinterId.HasValue ? locationPrinter.Printer.DuplicateReceiptPrinterId.Value : Guid.Empty);
                // The duplicate prints first and its result is discarded. If it throws, the main
                // copy is not printed.
                if (dupeReceiptPrinter != null) PrintHTMLReceipt(receiptType, check, dupeReceiptPrinter.Name, copies);
            }

            // The returned value reflects only the location's main printer.
            return PrintHTMLReceipt(receiptType, check, locationPrinter.Printer.Name, copies);
        }
        /// <summary>
        /// Prints a receipt to the specified printer
        /// </summary>
        /// <param name="receiptType"></param>
        /// <param name="check"></param>
        /// <param name="printerId"></param>
        /// <param name="copies"></param>
        public bool PrintHTMLReceipt(ReceiptType receiptType, Check check, Guid printerId, int copies = 1)
        {
            // Same flow as the location overload, but it starts from a printer id, and the printer
            // row comes from the database rather than from the printer cache.
            LocationPrinterDal dal = new LocationPrinterDal();
            Printer printer = dal.SelectPrinterById(printerId);
            if (printer == null)
            {
                Log.WarnFormat("Invalid printer Id specified {0}", printerId);

                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(
                          string.Format(Renrotec.Common.Exceptions.Resources.CommonResource.location_missing_printer, printerId)), Renrotec.Common.Exceptions.Resources.CommonResource.faultreason_MissingLocationPrinter);
            }

            if (printer.DuplicateReceiptPrinterId != null && printer.DuplicateReceiptPrinterId != Guid.Empty)
            {
                // Reads the printer cache through the injected _cacheManager, while the location
                // overload uses CacheManager.Instance.
                var dupeReceiptPrinter = _cacheManager.CALSAVOJson.CacheData.Printers.GetActivePrinterByPrinterId(printer.DuplicateReceiptPrinterId.HasValue ? printer.DuplicateReceiptPrinterId.Value : Guid.Empty);
                // This call and the one below both go through the name overload, so each
                // destination also gets its own failover list, localization and print-to-file
                // handling.
                if (dupeReceiptPrinter != null) PrintHTMLReceipt(receiptType, check, dupeReceiptPrinter.Name, copies);
            }

            return PrintHTMLReceipt(receiptType, check, printer.Name, copies);
        }

        /// <summary>
        /// Always returns true when it completes, and failures reach the caller as exceptions. The
        /// id and location overloads, and PrintPaidOut, all end up here.
        /// </summary>
        public bool PrintHTMLReceipt(ReceiptType receiptType, Check check, string printerName, int copies = 1)
        {
            // The printable document comes from the Unity container, and the finally block
            // disposes it on every exit.
            var printableDocument = UnityConfiguration.Container.Resolve<IPrintableDocument>();
            try
            {
                var destinationPrinters = new List<string>();
                // The requested name is always first in the destination list, and failover
                // printers follow it.
                destinationPrinters.Add(printerName);

                // Names match case-insensitively. SingleOrDefault throws InvalidOperationException
                // if two cached printers share a name or differ only in case.
                var printer = CacheManager.Instance.Printers.Where(ap => string.Compare(ap.Name, printerName, true) == 0).SingleOrDefault();
                if (printer == null)
                {
                    Log.ErrorFormat("No printer named PrinterId {0}", printerName);

                    throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(
                            string.Format(Renrotec.Common.Exceptions.Resources.CommonResource.unknown_printer, printerName)), Renrotec.Common.Exceptions.Resources.CommonResource.unknown_printer);
                }

                if (printer.FailoverPrinters.Any())
                {
                    // Failover printers are appended in ascending FailoverOrder. For example,
                    // failovers B with order 2 and A with order 1 give the list [requested, A, B].
                    destinationPrinters.AddRange(printer.FailoverPrinters.OrderBy(pfp => pfp.FailoverOrder).Select(pfp => pfp.Name));
                }

                // Capabilities are copied onto the document before the factory runs, so the
                // receipt is laid out for this printer's column width, color and inverted-text
                // support.
                printableDocument.ColumnWidth = printer.ColumnWidth();
                printableDocument.SupportsColor = printer.SupportsColor();
                printableDocument.SupportsInvertedText = printer.SupportsInvertedText();

                var receipt = HTMLReceiptFactory.Create(receiptType, printableDocument);
                // Bump, Kitchen and KitchenComponent tickets hide quantities when like items are
                // not consolidated. A KitchenComponent receipt is cast to its own type, and the
                // other two are cast to KitchenReceipt.
                if (receiptType == ReceiptType.Bump || receiptType == ReceiptType.Kitchen || receiptType == ReceiptType.KitchenComponent)
                {
                    if (!ServerSystemSetting.KitchenConsolidateLikeItems)
                    {
                        if(receiptType == ReceiptType.KitchenComponent)
                        { ((KitchenComponentReceipt)receipt).HideQuantities = true; }
                        else { ((KitchenReceipt)receipt).HideQuantities = true; }
                    }
                }
                
                // Defaults are applied before the check and the localized values, so anything set
                // below overrides them.
                SetHTMLReceiptDefaults(receipt);

                receipt.Check = check;
                // SetWhosCopy runs only after the check is assigned, and it is given the receipt
                // type.
                SetWhosCopy(receipt, receiptType);

                // Localizations are chosen by the check's print language; when none matches, the
                // defaults stay in place.
                var receiptLocalization = CacheManager.Instance.ReceiptSiteSettingLocalizations.Where(r => r.AccountLanguageId == check.PrintOptions.LanguageId).FirstOrDefault();
                var siteLocalization = CacheManager.Instance.SiteLocalizations.Where(r => r.AccountLanguageId == check.PrintOptions.LanguageId).FirstOrDefault();
                if (receiptLocalization != null)
                {
                    receipt.FooterMessage = receiptLocalization.ReceiptFooter;
                    receipt.Check.CreditAgreement = receiptLocalization.CardHolderPayAgreement;
                    // Guest-facing receipts rebuild their header marketing list from scratch. Each
                    // entry is prefixed with a slot digit: 0 for the account message, and 1 to 4
                    // for the site messages.
                    if(receipt is IGuestFacingReceipt)
                    {
                        var gfr = receipt as IGuestFacingReceipt;
                        gfr.MarketingHeaderMessages.Clear();
                        // Slot 0 takes the account-language message when an account localization
                        // exists. The server-wide account message is used only when none exists,
                        // and an empty message adds nothing.
                        if (ServerSystemSetting.AccountMarketingMessagePosition != SystemSettings.AccountMarketingMessagePositions.SuppressMessage)
                        {
                            var accountReceiptLocalization = CacheManager.Instance.ReceiptAccountSettingLocalizations.Where(r => r.AccountLanguageId == check.PrintOptions.LanguageId).FirstOrDefault();
                            if (accountReceiptLocalization != null)
                            {
                                if ((accountReceiptLocalization.MarketingMessage ?? "") != "") { gfr.MarketingHeaderMessages.Add("0" + accountReceiptLocalization.MarketingMessage); }
                            }
                            else
                            {
                                if ((ServerSystemSetting.AccountMarketingMessage ?? "") != "") { gfr.MarketingHeaderMessages.Add("0" + ServerSystemSetting.AccountMarketingMessage); }
                            }
                        }

                        // For example, an account message Welcome plus only MarketingMessage2 set
                        // to Try dessert gives ["0Welcome", "2Try dessert"]; empty slots leave
                        // gaps in the numbering.
                        if ((receiptLocalization.MarketingMessage1 ?? "") != "") { gfr.MarketingHeaderMessages.Add("1" + receiptLocalization.MarketingMessage1); }
                        if ((receiptLocalization.MarketingMessage2 ?? "") != "") { gfr.MarketingHeaderMessages.Add("2" + receiptLocalization.MarketingMessage2); }
                        if ((receiptLocalization.MarketingMessage3 ?? "") != "") { gfr.MarketingHeaderMessages.Add("3" + receiptLocalization.MarketingMessage3); }
                        if ((receiptLocalization.MarketingMessage4 ?? "") != "") { gfr.MarketingHeaderMessages.Add("4" + receiptLocalization.MarketingMessage4); }

                        // The gratuity label is replaced only when it is non-empty, but the
                        // percentages are assigned whenever a receipt localization matched.
                        if ((receiptLocalization.SuggestedGratuityDisplayName ?? "") != "") { gfr.SuggestedGratuityText = receiptLocalization.SuggestedGratuityDisplayName; }

                        gfr.SuggestedGratuities = ServerSystemSetting.SuggestedGratuityPercentages;
                    }
                }

                //Override Account marketing message with Account Language setting
                if (ServerSystemSetting.AccountMarketingMessagePosition != SystemSettings.AccountMarketingMessagePositions.SuppressMessage && receipt is IGuestFacingReceipt)
                {
                    // This step runs whether or not a site receipt localization matched, so slot 0
                    // is also set for languages that have no site localization.
                    var gfr = receipt as IGuestFacingReceipt;

                    var accountReceiptLocalization = CacheManager.Instance.ReceiptAccountSettingLocalizations.Where(r => r.AccountLanguageId == check.PrintOptions.LanguageId).FirstOrDefault();
                    if (accountReceiptLocalization != null)
                    {
                        // An empty account message leaves the list as it is. Otherwise every
                        // slot-0 entry is removed and the new one is inserted first, so exactly
                        // one slot-0 entry sits at the front.
                        if ((accountReceiptLocalization.MarketingMessage ?? "") != "")
                        {
                            gfr.MarketingHeaderMessages.RemoveAll(x => x.Substring(0, 1) == "0");
                            gfr.MarketingHeaderMessages.Insert(0, "0" + accountReceiptLocalization.MarketingMessage);

                        }
                    }
                }

                // The site localization replaces the site name and, on guest-facing receipts, the
                // address lines set by the defaults.
                if (siteLocalization != null)
                {
                    receipt.SiteName = siteLocalization.Name;
                    
                    if (receipt is IGuestFacingReceipt)
                    {
                        (receipt as IGuestFacingReceipt).Address1 = siteLocalization.Address1;
                        (receipt as IGuestFacingReceipt).Address2 = siteLocalization.Address2;
                        (receipt as IGuestFacingReceipt).City = siteLocalization.City;
                        (receipt as IGuestFacingReceipt).State = siteLocalization.State;
                        (receipt as IGuestFacingReceipt).Zip = siteLocalization.Zip;
                    }
                }

                // The whole list, with the requested printer first, replaces the receipt's
                // destinations just before printing.
                receipt.DestinationPrinterNames = destinationPrinters;
                printerManager.PrintDocument(receipt, copies);

                if (ApplicationSettings.PrintToFile)
                {
                    // With PrintToFile on, kitchen-style tickets and pre-checks go to the printing
                    // log as plain text, and every other type is saved as HTML.
                    switch (receiptType)
                    {
                        case ReceiptType.Kitchen:
                        case ReceiptType.KitchenComponent:
                        case ReceiptType.Bump:
                        case ReceiptType.PreCheck:
                            PrintingLog.Debug(receipt.FormattedPlainText);
                            break;
                        default:
                            string dir = @"C:\temp\log\receipts";
                            Directory.CreateDirectory(dir);
                            // The file name stamps the time to ten-thousandths of a second and
                            // turns backslashes in the printer name into underscores, so a share
                            // name like \\host\printer appears as __host_printer.
                            File.WriteAllText($@"{dir}\{DateTime.Now:yyyyMMddHHmmssffff}-{printerName.Replace('\\', '_')}-Receipt.html", receipt.SourceHTML);
                            break;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Logs and rethrows with the original stack, so callers see the same exception
                // type, including the faults raised above.
                Log.Error(ex);
                throw;
            }
            finally
            {
                printableDocument.Dispose();
                GC.Collect();
            }
        }

        /// <summary>
        /// Renders a receipt to HTML without printing. It does no printer lookup, failover,
        /// localization or who's-copy step, and it uses the printer name only as the single
        /// destination on the receipt.
        /// </summary>
        public string GetReceiptHTMLString(ReceiptType receiptType, Check check, string printerName)
        {
            var printableDocument = UnityConfiguration.Container.Resolve<IPrintableDocument>();
            try
            {
                var receipt = HTMLReceiptFactory.Create(receiptType, printableDocument);
                SetHTMLReceiptDefaults(receipt);

                if (receipt is IGuestFacingReceipt)
                {
                    ((IGuestFacingReceipt)receipt).MarketingHeaderMessages = ((IGuestFacingReceipt) receipt).MarketingHeaderMessages;
                    ((IGuestFacingReceipt) receipt).MarketingFooterMessages = ((IGuestFacingReceipt) receipt).MarketingFooterMessages;
                }

                receipt.Check = check;

                receipt.DestinationPrinterNames.Clear();
                receipt.DestinationPrinterNames.Add(printerName);

                // SourceHTML is read inside the try, while the document is still alive; the
                // finally block disposes it only after the value has been taken.
                return receipt.SourceHTML;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            finally
            {
                printableDocument.Dispose();
                GC.Collect();
            }
        }

        /// <summary>
        /// Produces the plain-text form of a receipt from a payments-layer check. When
        /// paymentToPrint is given, the receipt shows only that payment, marked as a successful
        /// added tip.
        /// </summary>
        public string GetReceiptFormattedPlainString(Renrotec.DAL.DTO.Payments.Check check, GuestReceiptPrintOptions receiptPrintOptions, ReceiptType receiptType = ReceiptType.GuestReceipt, Payment paymentToPrint = null)
        {
            // Without a payment, a new empty UserSession is used; with one, the session is fetched
            // by the payment's session id.
            var userSession = new UserSession();
            if (paymentToPrint != null)
            {
                userSession = SessionManager.CreateInstance().GetUserSession(paymentToPrint.SessionId);
            }
            var printableDocument = UnityConfiguration.Container.Resolve<IPrintableDocument>();
            try
            {
                // Build a guest receipt object
                var receipt = HTMLReceiptFactory.Create(receiptType, printableDocument);
                SetHTMLReceiptDefaults(receipt);

                if (receipt is IGuestFacingReceipt)
                {
                    ((IGuestFacingReceipt)receipt).MarketingHeaderMessages = ((IGuestFacingReceipt)receipt).MarketingHeaderMessages;
                    ((IGuestFacingReceipt)receipt).MarketingFooterMessages = ((IGuestFacingReceipt)receipt).MarketingFooterMessages;
                }


                // Print options are filled from the system settings and the session before they
                // are passed to the check conversion.
                SetSystemPrintOptions(receiptPrintOptions, userSession);

                Renrotec.DAL.DTO.Payments.Check paymentCheck;
                if (paymentToPrint != null)
                {
                    // The check and the payment are deep-cloned, so the caller's objects keep
                    // their own payments and statuses. For example, a check with three payments
                    // yields a clone that holds only the tip payment.
                    paymentCheck = ObjUtils.DeepClone(check);
                    var paymentToUse = ObjUtils.DeepClone(paymentToPrint);
                    paymentToUse.TransactionType = TransactionType.AddedTip;
                    paymentToUse.PaymentStatus = AuthorizationStatus.Success;
                    paymentCheck.AppliedPayments.Clear();
                    paymentCheck.AppliedPayments.Add(paymentToUse);
                }
                else
                {
                    paymentCheck = check;
                }

                // .Result blocks this thread until the conversion task finishes. A failure inside
                // it arrives wrapped in an AggregateException, which the catch logs and rethrows.
                receipt.Check = ConvertToPrintCheck(userSession, paymentCheck, receiptPrintOptions, false, false).Result;
                // Destinations are cleared because the text is only returned and never printed.
                receipt.DestinationPrinterNames.Clear();

                return receipt.FormattedPlainText;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            finally
            {
                printableDocument.Dispose();
                GC.Collect();
            }
        }
        #endregion
    }
}
