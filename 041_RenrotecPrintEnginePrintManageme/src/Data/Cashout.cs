/*
 * Holds the cashout figures the print engine turns into a cashout chit: money totals kept in
 * separate open and closed groups, and payment lists that mirror those groups.
 * CashoutReceiptData.Create copies every figure into the chit data and replaces null lists with
 * empty ones. The Locations and Users lists are later used only as lookup tables, to turn a
 * payment's ids into a table name and a user code.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Management;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// The cashout totals and payment lists handed to the print engine for a cashout chit.
    /// </summary>
    [Serializable]
    public class Cashout
    {
        /// <summary>
        /// Passed through unchanged as CashoutReceiptData.WorkShift.
        /// </summary>
        public WorkShift Shift { get; set; }

        public decimal OpenUnpaidBalance { get; set; }
        public decimal OpenTotalCash { get; set; }
        public decimal OpenTotalCreditCard { get; set; }
        public decimal OpenTotalCreditCardTips { get; set; }
        public decimal OpenTotalGiftCard { get; set; }

        public decimal ClosedTotalCash { get; set; }
        public decimal ClosedTotalCreditCard { get; set; }
        public decimal ClosedTotalCreditCardTips { get; set; }
        public decimal ClosedTotalGiftCard { get; set; }

        public decimal OpenTotalVoids { get; set; }
        public decimal OpenTotalComps { get; set; }
        public decimal OpenTotalDiscounts { get; set; }

        public decimal ClosedTotalVoids { get; set; }
        public decimal ClosedTotalComps { get; set; }
        public decimal ClosedTotalDiscounts { get; set; }

        /// <summary>
        /// Create flattens each entry into a TableLocation and copies its area name; the payment
        /// rows then look tables up by LocationId.
        /// </summary>
        public List<Location> Locations { get; set; }
        /// <summary>
        /// Payment rows look users up by UserId to print their ExternalCode.
        /// </summary>
        public List<User> Users { get; set; }

        public List<PostedPayment> OpenIncompletePaidChecks { get; set; }
        public List<PostedPayment> OpenCashPaymentList { get; set; }
        public List<PostedPayment> OpenCreditCardPaymentList { get; set; }
        public List<PostedPayment> ClosedCashPaymentList { get; set; }
        public List<PostedPayment> ClosedCreditCardPaymentList { get; set; }
        public List<PostedPayment> OpenGiftCardPaymentList { get; set; }
        public List<PostedPayment> ClosedGiftCardPaymentList { get; set; }

        public int NoSaleCount { get; set; }

        /// <summary>
        /// Create does not read this value; it takes the chit type as a separate argument instead.
        /// </summary>
        public CashoutType ChitType { get; set; }

        /// <summary>
        /// Kind of cashout chit; the first four keep the numbers of Renrotec.DailyManagement.Cashout.CashoutType.
        /// </summary>
        public enum CashoutType
        {
            /// <summary>
            /// The members have implicit values 0 to 4, so inserting one anywhere but at the end
            /// shifts the numbers of the members after it.
            /// </summary>
            Server,
            Area,
            House,
            EmployeeCashSummary,
            HouseCashSummary
        }
    }
}
