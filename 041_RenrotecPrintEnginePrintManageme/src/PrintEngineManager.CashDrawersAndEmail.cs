/*
 * Handles the print engine's work besides the main receipts: cashout chits printed through a
 * CashoutReceipt, reprints of closed checks and e-mailed receipts rendered as HTML, opening and
 * polling cash drawers, and publishing print-engine messages. The cashout and cash-drawer entry
 * points that take a device, location or printer id resolve a printer name first. When none is
 * found they throw a FaultException wrapping RenrotecMissingPrinterConfigurationException, so WCF
 * callers get a typed fault. E-mailed receipts and password resets both go through SendSMTPReport.
 * Published messages go onto the shared _publishedMessages stream, and publishing errors are
 * logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Mail;
using System.ServiceModel;
using com.epson.pos.driver;
using CyvoFen.Core.DTO.Printing;
using Renrotec.CacheManagement;
using CyvoFen.Core.Localization;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PrintEngine.HTMLReport;
using Renrotec.PrintEngine.PrintManagement.Data;
using Renrotec.PrintEngine.PrintManagement.PrinterAPIs;
using Renrotec.PrintEngine.PrintManagement.ReceiptPrinter;
using Renrotec.SmtpManagement;
using ConfigurationManager = Renrotec.ConfigurationManagement.ConfigurationManager;
using Printer = Renrotec.DAL.DTO.Configuration.Printer;

namespace Renrotec.PrintEngine.PrintManagement
{
    /// <summary>
    /// Cashout chits, cash drawers, e-mailed receipts and the messages the print engine publishes.
    /// </summary>
    public partial class PrintEngineManager
    {
        #region Cashout
        /// <summary>
        /// Device-id overload: looks up the device's printer and hands off to the Printer overload.
        /// A device with no printer gets a missing-location-printer fault instead of a false
        /// return.
        /// </summary>
        public bool PrintCashoutByShift(Guid deviceId, Cashout.CashoutType coType, Guid filterId, DateTime businessDate, Cashout c)
        {
            Printer printer = GetDevicePrinter(deviceId);
            if (printer == null)
            {
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(string.Format(CommonResource.location_missing_printer, deviceId)), CommonResource.faultreason_MissingLocationPrinter);
            }
            return PrintCashoutByShift(printer, coType, filterId, businessDate, c);
        }

        public bool PrintCashoutByShift(Printer printer, Cashout.CashoutType coType, Guid filterId, DateTime businessDate, Cashout c)
        {
            // Returns true once Print returns, so failures reach the caller only as exceptions.
            Log.DebugFormat("PrintCashoutByShift. printer={0}, type={1}, filterId={2}, businessDate={3}", printer.Name, coType, filterId, businessDate);

            // A server chit names the server; the other chits name nobody.
            var servers = new List<ServerInfo>();
            // A filter of Guid.Empty names no server, so even a server chit then has an empty
            // list.
            if (coType == Cashout.CashoutType.Server && filterId != Guid.Empty)
            {
                servers.Add(GetServerInfo(filterId, Guid.Empty, true));
            }

            // Restaurant details come from RestaurantInfo.LoadFromSettings on each call.
            var data = CashoutReceiptData.Create(coType, c, servers, RestaurantInfo.LoadFromSettings());
            new CashoutReceipt(data)
            {
                // The nested initializer sets PrinterName on the receipt's existing
                // PrinterSettings object rather than replacing it, so the printer is chosen before
                // Print runs.
                PrinterSettings = { PrinterName = printer.Name }
            }.Print();

            return true;
        }

        /// <summary>
        /// Reprints a closed check as an HTML receipt. It uses Closed-format options with payment
        /// amounts forced on and the requested language, converts the check to the print-side
        /// Check, and prints it on the location printer. Returns whatever PrintHTMLReceipt returns.
        /// </summary>
        private bool ReprintClosedCheckReceiptShared(Check closedCheck, UserSession session, LocationPrinter receiptPrinter, Guid languageId)
        {
            var printOptions = GetGuestReceiptPrintOptions(CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat.Closed, session);
            printOptions.IncludePaymentAmount = true;
            printOptions.LanguageId = languageId;

            // The last argument is true here and false in EmailReceipt, the one difference in how
            // the two convert a check.
            CyvoFen.Core.DTO.Data.Check check = ConvertToPrintCheck(session, closedCheck, printOptions, printOptions.PrintGuestAddressOnReceipt, true).Result;
            return PrintHTMLReceipt(ReceiptType.Check, check, receiptPrinter.Printer.Name, 1);
        }
        #endregion

        #region Cash drawer
        /// <summary>
        /// Opens a drawer on the location's primary printer. A location with no primary printer
        /// raises a missing-printer fault rather than returning false.
        /// </summary>
        public bool OpenCashDrawerAtLocation(Guid locationId, int drawerNumber = 0)
        {
            var printer = new ConfigurationManager().GetPrimaryPrinterForLocation(locationId);
            if (printer == null)
            {
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(string.Format(CommonResource.location_missing_printer, locationId)), CommonResource.faultreason_MissingLocationPrinter);
            }
            return OpenCashDrawer(printer.Name, drawerNumber);
        }

        /// <summary>
        /// The printer id goes through GetPrinterName, which faults when the id is unknown.
        /// </summary>
        public bool OpenCashDrawerForPrinterId(Guid printerId, int drawerNumber = 0)
        {
            return OpenCashDrawer(GetPrinterName(printerId), drawerNumber);
        }

        public CashDrawerStatus GetCashDrawerStatusAtLocation(Guid locationId, bool forcePoll)
        {
            var printer = new ConfigurationManager().GetPrimaryPrinterForLocation(locationId);
            if (printer == null)
            {
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(string.Format(CommonResource.location_missing_printer, locationId)), CommonResource.faultreason_MissingLocationPrinter);
            }
            // forcePoll is passed straight to EpsonStatusApiClient, and its status is returned
            // unchanged.
            return EpsonStatusApiClient.GetCashDrawerStatus(printer.Name, forcePoll);
        }

        public CashDrawerStatus GetCashDrawerStatusForPrinterId(Guid printerId, bool forcePoll)
        {
            return EpsonStatusApiClient.GetCashDrawerStatus(GetPrinterName(printerId), forcePoll);
        }

        /// <summary>
        /// Only printers present in CacheManager.Instance.Printers are found. Any other id throws a
        /// FaultException whose message is the unknown_printer text formatted with the id.
        /// </summary>
        private string GetPrinterName(Guid printerId)
        {
            var printer = CacheManager.Instance.Printers.FirstOrDefault(p => p.PrinterId == printerId);
            if (printer == null)
            {
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(new RenrotecMissingPrinterConfigurationException(string.Format(CommonResource.unknown_printer, printerId)), CommonResource.unknown_printer);
            }
            return printer.Name;
        }

        /// <summary>
        /// Sends the drawer kick pulse (ESC p m t1 t2) to the printer; drawer 0 is pin 2, drawer 1 pin 5.
        /// </summary>
        private bool OpenCashDrawer(string printerName, int drawerNumber)
        {
            Log.DebugFormat("OpenCashDrawer. printer={0}, drawer={1}", printerName, drawerNumber);
            var statusApi = new StatusAPI();
            // A new status monitor is opened on each call and closed in the finally block, so it
            // is released whether the command succeeds, fails or the monitor is invalid.
            statusApi.OpenMonPrinter(OpenType.StatusMonitor, printerName);
            try
            {
                // When the monitor is not valid nothing is sent; the method logs and returns
                // false.
                if (!statusApi.IsValid)
                {
                    Log.ErrorFormat("Printer status monitor invalid for {0}", printerName);
                    return false;
                }
                var readBuffer = new byte[1];
                // The third byte selects the drawer: 0 for drawerNumber 0 and 1 for any other
                // value, so drawerNumber 2 also fires drawer 1. Only ErrorCode.Success counts as
                // opened.
                var result = statusApi.DirectIOEx(new byte[] { 0x1b, 0x70, (byte)(drawerNumber == 0 ? 0 : 1), 0x19, 0xfa }, ref readBuffer, 200, false, 0);
                return result == ErrorCode.Success;
            }
            finally
            {
                statusApi.CloseMonPrinter();
            }
        }
        #endregion

        #region Email
        /// <summary>
        /// E-mails one check's receipt. The check is looked up first in the session's open checks
        /// and then in its reference checks, so a check found in both is taken from Checks.
        /// </summary>
        public void EmailReceipt(UserSession session, Guid deviceId, Receipt receipt, bool showOrderedItems, Guid languageId)
        {
            Check c = session.Checks.FirstOrDefault(check => check.CheckId == receipt.CheckId) ?? session.ReferenceChecks.FirstOrDefault(check => check.CheckId == receipt.CheckId);
            // An unknown check id raises an invalid-check fault; its message is formatted with the
            // device id.
            if (c == null)
                throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);

            // Check-format options with item detail as requested and payment amounts on.
            // PrintPaymentId carries the receipt's payment id into the conversion.
            var printOptions = GetGuestReceiptPrintOptions(CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat.Check, session);
            printOptions.IncludeOrderItemDetail = showOrderedItems;
            printOptions.IncludePaymentAmount = true;
            printOptions.PrintPaymentId = receipt.PaymentId;
            printOptions.LanguageId = languageId;

            CyvoFen.Core.DTO.Data.Check check = ConvertToPrintCheck(session, c, printOptions, printOptions.PrintGuestAddressOnReceipt, false).Result;
            // The body is the HTML rendered for the printer found for this location and device.
            string body = GetReceiptHTMLString(ReceiptType.Check, check, GetPrinter(session.LocationId, deviceId).Printer.Name);

            // Subject precedence: first the cached localized subject for the language, then the
            // Receipt/EmailReceiptSubject setting for the server site name. An empty localized
            // subject also falls back.
            var subject = CacheManager.Instance.ReceiptSiteSettingLocalizations.Where(r => r.AccountLanguageId == languageId).Select(r => r.EmailReceiptSubject).FirstOrDefault();
            if (string.IsNullOrEmpty(subject))
                subject = GetSystemSettingValue("Receipt", "EmailReceiptSubject", ApplicationSettings.ServerSite.Name);

            // The reference tags the mail with the check number, for example "[Check Number =
            // 1042]".
            SendSMTPReport(subject, body, receipt.GetNetMailAddresses(), true, string.Format("[Check Number = {0}]", c.CheckNumber));
        }

        /// <summary>
        /// Sends a new password to the customer as HTML mail. A customer with no e-mail address is
        /// logged and gets false. Otherwise the method returns true once SendSMTPReport returns,
        /// and an SMTP failure still surfaces as a fault.
        /// </summary>
        public bool EmailPasswordReset(DAL.DTO.Customer.Customer customer, string newPassword)
        {
            if (string.IsNullOrEmpty(customer.EmailAddress))
            {
                Log.ErrorFormat("EmailPasswordReset: customer {0} has no e-mail address", customer.CustomerId);
                return false;
            }
            var body = string.Format("{0} {1},<br/><br/>Your new password is: <b>{2}</b>", customer.FirstName, customer.LastName, newPassword);
            SendSMTPReport(ApplicationSettings.ServerSite.Name + " - Password Reset", body, new List<MailAddress> { new MailAddress(customer.EmailAddress) }, true, string.Format("[Customer = {0}]", customer.CustomerId));
            return true;
        }

        /// <summary>
        /// Only SmtpException is converted, into a communication fault with the invalid-device
        /// reason text. Any other exception from SendMail passes through unchanged.
        /// </summary>
        private static void SendSMTPReport(string subject, string body, IList<MailAddress> mailAddresses, bool sendAsHtml, string reference)
        {
            try
            {
                SmtpManager.Instance.SendMail(subject, body, mailAddresses, sendAsHtml, reference);
            }
            catch (SmtpException)
            {
                throw new FaultException<RenrotecCommunicationException>(
                    new RenrotecCommunicationException(CommonResource.Unable_to_send_message),
                    CommonResource.faultreason_InvalidDevice);
            }
        }
        #endregion

        #region HTML receipt helpers
        /// <summary>
        /// Fills the parts shared by HTML receipts: logo path from the cache, site name, local send
        /// time and the Receipt/ReceiptFooter setting.
        /// </summary>
        private void SetHTMLReceiptDefaults(IReceipt receipt)
        {
            receipt.LogoPath = CacheManager.Instance.ReceiptLogoPath;
            receipt.SiteName = ApplicationSettings.ServerSite.Name;
            receipt.SentTime = DateTime.Now;
            receipt.FooterMessage = SystemSettings.Instance.GetSettingValue("Receipt", "ReceiptFooter");
        }

        private void SetWhosCopy(IReceipt receipt, ReceiptType receiptType)
        {
            // Without a check or its print options, WhosCopy is left as it was.
            if (receipt.Check == null || receipt.Check.PrintOptions == null)
                return;
            receipt.WhosCopy = receipt.Check.PrintOptions.IsCustomerCopy ? ReceiptTextResource.CustomerCopy : ReceiptTextResource.MerchantCopy;
        }

        /// <summary>
        /// The stored signature is a base64 gzip stream; the receipt wants the image itself in base64.
        /// </summary>
        private static string DecompressSignatureImage(string signatureImage)
        {
            // Null or empty input gives null, not an empty string. Input that is not valid base64
            // or not gzip data throws from the decoding calls.
            if (string.IsNullOrEmpty(signatureImage))
                return null;

            using (var input = new MemoryStream(Convert.FromBase64String(signatureImage)))
            using (var gzip = new GZipStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                // The decompressed bytes are re-encoded as base64, so a gzip stream holding an
                // image becomes the image's own bytes in base64.
                gzip.CopyTo(output);
                return Convert.ToBase64String(output.ToArray());
            }
        }
        #endregion

        #region Published messages
        /// <summary>
        /// Publishes a PrintedReceiptRequest on the common print topic. The session id is the
        /// message value, and a container named by the caller holds one CheckId child per check. A
        /// null checkIds list publishes an empty container.
        /// </summary>
        public void PublishPrintedReceiptMessage(Guid sessionId, Guid deviceId, string messageContainerName, List<Guid> checkIds)
        {
            var msgInfo = new MessageInfo { Name = RenrotecEvent.PrintedReceiptRequest.ToString(), Value = sessionId.ToString() };
            var msgContainer = new MessageContainer { Name = messageContainerName };
            foreach (var checkId in checkIds ?? new List<Guid>())
            {
                msgContainer.Children.Add(new MessageInfo { Name = "CheckId", Value = checkId.ToString() });
            }
            msgInfo.Containers.Add(msgContainer);

            // The message carries Text priority and the device id; the payload tree is built from
            // the same topic, event and priority.
            var renrotecMsg = new RenrotecMessage(RenrotecTopic.CommonPrintTopic, RenrotecEvent.PrintedReceiptRequest, MessagePriorityType.Text, deviceId);
            renrotecMsg.Payload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.CommonPrintTopic, RenrotecEvent.PrintedReceiptRequest, MessagePriorityType.Text, msgInfo, true);
            PublishMessage(RenrotecTopic.CommonPrintTopic, renrotecMsg);
        }

        /// <summary>
        /// Failover notices carry High priority and an empty device id, with the caller's title and
        /// message as the single message info.
        /// </summary>
        private void PublishPrinterFailoverMessage(string title, string message)
        {
            var msgInfo = new MessageInfo { Name = title, Value = message };
            var renrotecMsg = new RenrotecMessage(RenrotecTopic.CommonPrintTopic, RenrotecEvent.PrinterFailOver, MessagePriorityType.High, Guid.Empty);
            renrotecMsg.Payload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.CommonPrintTopic, RenrotecEvent.PrinterFailOver, MessagePriorityType.High, msgInfo, true);
            PublishMessage(RenrotecTopic.CommonPrintTopic, renrotecMsg);
        }

        /// <summary>
        /// Pushes onto _publishedMessages. An exception from OnNext is logged and not rethrown, so
        /// publishing never fails the calling operation.
        /// </summary>
        private void PublishMessage(RenrotecTopic t, RenrotecMessage renrotecMsg)
        {
            try
            {
                _publishedMessages.OnNext(Tuple.Create(t, renrotecMsg));
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion
    }
}
