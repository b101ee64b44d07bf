using Renrotec.Common.Session;
using Renrotec.DAL.DTO.DataCards;
using Renrotec.DAL.DTO.Payments;
using System;
using System.Collections.Generic;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.DTO.Printing;
using CyvoFen.Core.DTO.Reporting;
using Check = Renrotec.DAL.DTO.Payments.Check;
using Payment = Renrotec.DAL.DTO.Payments.Payment;
using Renrotec.PrintEngine.PrintManagement.PrinterAPIs;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.PrintEngine.PrintManagement
{
    /// <summary>
    /// Defines operations for printing receipt checks.
    /// </summary>
    public interface IPrintEngineManager
    {
        /// <summary>
        /// Prints the order receipt.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="checkId">The check id.</param>
        /// <param name="includeSuspenseItems">if set to <c>true</c> [include suspense items].</param>
        /// <param name="includeBalanceDue">if set to <c>true</c> [include balance due].</param>
        /// <param name="includePaymentAmount">if set to <c>true</c> [include payment amount].</param>
        /// <param name="paymentAmount">The payment amount.</param>
        /// <param name="showSentForPrepOn">Show sent for prep on.</param>
        /// <returns></returns>
        bool PrintOrderReceipt(UserSession session, Guid deviceId, Guid checkId, bool includeSuspenseItems = false, bool includeBalanceDue = false, bool includePaymentAmount = false, decimal paymentAmount = 0, Guid languageId = default(Guid), bool showSentForPrepOn = false);

        /// <summary>
        /// Prints the order receipt.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="checkId">The check id.</param>
        /// <param name="printerId">The printer id.</param>
        /// <param name="includeSuspenseItems">if set to <c>true</c> [include suspense items].</param>
        /// <param name="includeBalanceDue">if set to <c>true</c> [include balance due].</param>
       /// <param name="includePaymentAmount">if set to <c>true</c> [include payment amount].</param>
        /// <param name="paymentAmount">The payment amount.</param>
        /// <param name="showSentForPrepOn">Show sent for prep on.</param>
        /// <returns></returns>
        bool PrintOrderReceipt(UserSession session, Guid deviceId, Guid checkId, bool includeSuspenseItems, bool includeBalanceDue, bool includePaymentAmount, decimal paymentAmount, Guid printerId, Guid languageId, bool showSentForPrepOn = false);

        /// <summary>
        /// Prints the order receipt.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="checkId">The check id.</param>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="includeSuspenseItems">if set to <c>true</c> [include suspense items].</param>
        /// <param name="includeBalanceDue">if set to <c>true</c> [include balance due].</param>
        /// <param name="includePaymentAmount">if set to <c>true</c> [include payment amount].</param>
        /// <param name="paymentAmount">The payment amount.</param>
        /// <param name="showSentForPrepOn">Show sent for prep on.</param>
        bool PrintOrderReceipt(UserSession session, Guid deviceId, Guid checkId, bool includeSuspenseItems, bool includeBalanceDue, bool includePaymentAmount, decimal paymentAmount, string printerName, Guid languageId, bool showSentForPrepOn);

        /// <summary>
        /// Prints the advance order receipt.
        /// </summary>
        /// <param name="us">The us.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="showSentForPrepOn">Show sent for prep on.</param>
        bool PrintAdvanceOrderReceipt(UserSession us, Guid deviceId, Guid languageId, bool showSentForPrepOn);

        /// <summary>
        /// Prints the order item ticket receipts.
        /// </summary>
        /// <param name="checks">The checks.</param>
        /// <param name="locationId">The location id.</param>
        /// <param name="deviceId">The device id.</param>
        bool PrintOrderItemTicketReceipts(List<Check> checks, Guid locationId, Guid deviceId, Guid languageId);

        /// <summary>
        /// Prints the payment receipt.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="receipt">The receipt.</param>
        /// <param name="includeOrderReceipt">if set to <c>true</c> [include order receipt].</param>
        bool PrintPaymentReceipt(UserSession session, Guid deviceId, Receipt receipt, bool includeOrderReceipt, Guid languageId);

        /// <summary>
        /// Prints the payment receipts.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="checkId">The check id.</param>
        /// <param name="receiptId">The receipt id.</param>
        bool PrintPaymentAuthorizationReceipts(Guid sessionId, Guid deviceId, Guid checkId, Guid receiptId, Guid languageId);

        /// <summary>
        /// Emails the receipt.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="receipt">The receipt.</param>
        /// <param name="showOrderedItems">if set to <c>true</c> [show ordered items].</param>
        void EmailReceipt(UserSession session, Guid deviceId, Receipt receipt, bool showOrderedItems, Guid languageId);

        /// <summary>
        /// Emails the password reset.
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <param name="newPassword">The new password.</param>
        /// <returns></returns>
        bool EmailPasswordReset(DAL.DTO.Customer.Customer customer, String newPassword);

        /// <summary>
        /// Prints the cashout by shift.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="coType">Cashout Type.</param>
        /// <param name="filterId">Shift/Service Id.</param>
        /// <param name="businessDate">The business date.</param>
        /// <param name="c">The cashout.</param>
        bool PrintCashoutByShift(Guid deviceId, Data.Cashout.CashoutType coType, Guid filterId, DateTime businessDate, PrintEngine.PrintManagement.Data.Cashout c);

        /// <summary>
        /// Prints cashout by shift.
        /// </summary>
        /// <param name="printer">The printer.</param>
        /// <param name="coType">Cashout Type.</param>
        /// <param name="filterId">Shift/Service Id.</param>
        /// <param name="businessDate">The business date.</param>
        /// <param name="c">The cashout.</param>
        /// <returns></returns>
        bool PrintCashoutByShift(Printer printer, Data.Cashout.CashoutType coType, Guid filterId, DateTime businessDate, PrintEngine.PrintManagement.Data.Cashout c);

        /// <summary>
        /// Prints the paid out.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="locationId">The location id.</param>
        /// <param name="paidOut">The paid out.</param>
        void PrintPaidOut(Guid deviceId, Guid locationId, PaidOut paidOut, Guid languageId);

        /// <summary>
        /// Opens the cash drawer with the given locationId.
        /// </summary>
        /// <param name="locationId">The location id.</param>
        /// <param name="drawerNumber">The drawer number.</param>
        /// <returns></returns>
        bool OpenCashDrawerAtLocation(Guid locationId, int drawerNumber = 0);

        /// <summary>
        /// Opens the cash drawer for a given printerId. 
        /// </summary>
        /// <param name="printerId">The printer id.</param>
        /// <param name="drawerNumber">The drawer number.</param>
        /// <returns></returns>
        bool OpenCashDrawerForPrinterId(Guid printerId, int drawerNumber = 0);

        /// <summary>
        /// Prints the gift card receipt.
        /// </summary>
        /// <param name="us">The session.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="giftcardTransaction">The giftcard transaction.</param>
        /// <param name="tranType">Type of the tran.</param>
        bool PrintGiftCardReceipt(UserSession us, Guid deviceId, DAL.DTO.DataCards.GiftCards.GiftCardTransaction giftcardTransaction, Guid languageId, String tranType);

        /// <summary>
        /// Prints the gift card balance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="giftcard">The giftcard.</param>
        bool PrintGiftCardBalance(Guid sessionId, Guid deviceId, DAL.DTO.DataCards.GiftCards.GiftCard giftcard, List<DAL.DTO.Customer.ProgramEnrollment> enrollments, Guid languageId);

        /// <summary>
        /// Prints the gift card balance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="giftCard">The giftcard.</param>
        bool PrintGiftCardBalance(Guid sessionId, Guid deviceId, DAL.DTO.DataCards.GiftCards.GiftCard giftCard, Guid languageId);

        /// <summary>
        /// Prints the credit card on file receipt.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="ccf">The CCF.</param>
        bool PrintCreditCardOnFileReceipt(Guid sessionId, Guid deviceId, DAL.DTO.DataCards.CreditCards.CreditCardFile ccf, Guid languageId);

        /// <summary>
        /// Prints the time card.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="periodStartDate">The period start date.</param>
        /// <param name="periodEndDate">The period end date.</param>
        /// <param name="dailyPunches">The punches.</param>
        bool PrintTimeCard(Guid deviceId, Guid userId, DateTime periodStartDate, DateTime periodEndDate, List<PrintEngine.PrintManagement.Data.TimeClockDailyPunchContainer> dailyPunches);

        /// <summary>
        /// Prints the time card.
        /// </summary>
        /// <param name="timeCard">The time card.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        bool PrintTimeCard(DAL.DTO.TimeClock.TimeCard timeCard, Guid? deviceId = null);

        /// <summary>
        /// Prints the order item labels.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checkId">The check id.</param>
        /// <param name="printerName">Name of the printer.</param>
        /// <returns></returns>
        bool PrintOrderItemLabels(Guid sessionId, Guid deviceId, Guid checkId, string printerName);

        /// <summary>
        /// Prints the order item labels route.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checkId">The check id.</param>
        /// <returns></returns>
        bool PrintOrderItemLabelsRoute(Guid sessionId, Guid deviceId, Guid checkId);

        /// <summary>
        /// Renders the check as HTML for the given receipt type, formatted for the named printer.
        /// </summary>
        string GetReceiptHTMLString(CyvoFen.Core.DTO.Printing.ReceiptType receiptType, CyvoFen.Core.DTO.Data.Check check, String printerName);

        /// <summary>
        /// Formats the check for a receipt printer given the check data and some print options.
        /// </summary>
        /// <param name="check">The check.</param>
        /// <param name="receiptOptions">The receipt options, including which items to add to the receipt (paid, prev paid, suspense).</param>
        /// <returns>A formatted receipt.</returns>
        string GetReceiptFormattedPlainString(Check check, GuestReceiptPrintOptions receiptOptions, CyvoFen.Core.DTO.Printing.ReceiptType receiptType = CyvoFen.Core.DTO.Printing.ReceiptType.Check, Payment paymentToPrint = null);

        /// <summary>
        /// Based on a report name and filter criteria, convert the data into an HTML formatted string which can be printed 
        /// </summary>
        /// <param name="reportData">The data to print.</param>
        /// <param name="printerId">The id of the effective printer to be used.</param>
        /// <returns></returns>
        bool PrintHTMLReport(PrintRequest reportData, Guid printerId);

        /// <summary>
        /// Resolves the printer from the location; copies defaults to one.
        /// </summary>
        bool PrintHTMLReceiptFromLocation(CyvoFen.Core.DTO.Printing.ReceiptType receiptType, CyvoFen.Core.DTO.Data.Check check, Guid locationId, int copies = 1);

        /// <summary>
        /// Prints the HTML receipt on the printer with this id; copies defaults to one.
        /// </summary>
        bool PrintHTMLReceipt(CyvoFen.Core.DTO.Printing.ReceiptType receiptType, CyvoFen.Core.DTO.Data.Check check, Guid printerId, int copies = 1);

        /// <summary>
        /// Same as the id overload but addresses the printer by name.
        /// </summary>
        bool PrintHTMLReceipt(CyvoFen.Core.DTO.Printing.ReceiptType receiptType, CyvoFen.Core.DTO.Data.Check check, String printerName, int copies = 1);

        /// <summary>
        /// Prints the time clock punch chit.
        /// </summary>
        /// <param name="punch">The punch.</param>
        /// <param name="previousPunch">The previous punch.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="breakHours">This is the time to be show on th break if applicable.</param>
        /// <returns></returns>
        bool PrintTimeClockPunchChit(DAL.DTO.TimeClock.Punch punch, DAL.DTO.TimeClock.Punch previousPunch, DateTime periodStartDateTime, DateTime periodEndDateTime, Guid? deviceId = null, double breakHours = 0);

        /// <summary>
        /// Prints the meal voucher ticket.
        /// </summary>
        /// <param name="voucherMessage">The voucher message.</param>
        /// <param name="deviceId">The device id.</param>
        void PrintMealVoucherTicket(String voucherMessage, Guid? deviceId = null);

        /// <summary>
        /// Prints time clock break notifications.
        /// </summary>
        /// <param name="breakNotifications"></param>
        /// <returns></returns>
        bool PrintBreakNotifications(List<DAL.DTO.TimeClock.BreakStatus> breakNotifications, DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// Announces to the named message container that the listed checks were printed from this
        /// session and device.
        /// </summary>
        void PublishPrintedReceiptMessage(Guid sessionId, Guid deviceId, string messageContainerName, List<Guid> checkIds);

        /// <summary>
        /// Builds the per-user break notifications for the given range without printing them.
        /// </summary>
        List<CyvoFen.Core.DTO.Printing.UserBreakNotifications> GetUserBreakNotifications(List<DAL.DTO.TimeClock.BreakStatus> breakNotifications, DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// Polls a NSPrinter.API instance for the status of the cash drawer attached to the NSPrinter associated with some location.
        /// </summary>
        /// <param name="locationId">The ID of the location associated with the NSPrinter that might be attached to a cash drawer.</param>
        /// <param name="forcePoll">If true, a cache refresh for the given location will be issued prior to getting the CashDrawerStatus.</param>
        /// <returns></returns>
        CashDrawerStatus GetCashDrawerStatusAtLocation(Guid locationId, bool forcePoll);

        /// <summary>
        /// Polls a NSPrinter.API instance for the status of the cash drawer attached to a NSPrinter given its ID.
        /// </summary>
        /// <param name="printerId">The ID of the NSPrinter that might be attached to a cash drawer.</param>
        /// <param name="forcePoll">If true, a cache refresh for the given printerId will be issued prior to getting the CashDrawerStatus.</param>
        /// <returns></returns>
        CashDrawerStatus GetCashDrawerStatusForPrinterId(Guid printerId, bool forcePoll);

        /// <summary>
        /// Prints a report showing the user's schedule for a given pay period.  Assumes the shift schedules are all for the same user.
        /// Assumes all the IDs in the shiftSchedule have been populated to their respective objects, except for ScheduleId, ShiftCodeId, ShiftCode, LocationId, and Location.
        /// Requires the startDateTime to be populated in ShiftSchedule, but does not account for locationId.
        /// </summary>
        /// <param name="shiftSchedules"></param>
        /// <returns></returns>
        bool PrintUserScheduleByPayPeriod(List<DAL.DTO.TimeClock.ShiftSchedule> shiftSchedules, DateTime periodEndDateTime);

        /// <summary>
        /// Prints acknowledgements of time clock adjustment exceptions; returns whether printing
        /// succeeded.
        /// </summary>
        bool PrintAdjustmentExceptions(List<DAL.DTO.TimeClock.AdjustmentAcknowledgementHeaderResponse> adjustmentAcknowledgementsHeaderResponse);
    }
}
