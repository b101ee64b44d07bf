/*
 * Flattens a Cashout into the data printed on a cashout chit, and turns its payment lists into
 * string rows for the printer. Create copies the totals one to one, replaces each null list with
 * an empty one and stamps the print time with local time. The formatting methods resolve each
 * payment's table and user by a linear search of TableLocations and Users. Because Create sets
 * both lists, an instance it builds can always be formatted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Management;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// The data printed on a cashout chit.
    /// </summary>
    [Serializable]
    public class CashoutReceiptData : ReceiptData
    {
        /// <summary>
        /// Filled from Create's coType argument, not from Cashout.ChitType.
        /// </summary>
        public Cashout.CashoutType ChitType { get; set; }
        public WorkShift WorkShift { get; set; }
        public List<User> Users { get; set; }
        /// <summary>
        /// Searched by LocationId when a row is formatted; if two entries share an id, the first
        /// one wins.
        /// </summary>
        public List<TableLocation> TableLocations { get; set; }

        public decimal OpenUnpaidBalance { get; set; }
        public decimal OpenCashTotal { get; set; }
        public decimal OpenCreditTotal { get; set; }
        public decimal OpenCreditCardTipTotal { get; set; }
        public decimal OpenGiftCardTotal { get; set; }
        public decimal ClosedCashTotal { get; set; }
        public decimal ClosedCreditTotal { get; set; }
        public decimal ClosedCreditCardTipTotal { get; set; }
        public decimal ClosedGiftCardTotal { get; set; }
        public decimal OpenVoidTotal { get; set; }
        public decimal OpenCompTotal { get; set; }
        public decimal OpenDiscountTotal { get; set; }
        public decimal ClosedVoidTotal { get; set; }
        public decimal ClosedCompTotal { get; set; }
        public decimal ClosedDiscountTotal { get; set; }

        public List<PostedPayment> OpenIncompletePaidChecks { get; set; }
        public List<PostedPayment> OpenCashPayments { get; set; }
        public List<PostedPayment> ClosedCashPayments { get; set; }
        public List<PostedPayment> OpenCreditPayments { get; set; }
        public List<PostedPayment> ClosedCreditPayments { get; set; }
        public List<PostedPayment> OpenGiftCardPayments { get; set; }
        public List<PostedPayment> ClosedGiftCardPayments { get; set; }

        public int NoSaleCount { get; set; }

        /// <summary>
        /// Builds the chit data from a cashout; the servers and restaurant come from the caller.
        /// </summary>
        public static CashoutReceiptData Create(Cashout.CashoutType coType, Cashout c, List<ServerInfo> servers, RestaurantInfo restaurant)
        {
            // The cashout c must not be null. Servers and restaurant are stored as given, and may
            // be null. A location whose Area is null gets an empty AreaName.
            return new CashoutReceiptData()
            {
                ChitType = coType,
                WorkShift = c.Shift,
                Users = c.Users ?? new List<User>(),
                TableLocations = (c.Locations ?? new List<Location>()).Select(l => new TableLocation()
                {
                    LocationId = l.LocationId,
                    Name = l.Name,
                    Description = l.Description,
                    TableNumber = l.TableNumber,
                    AreaId = l.AreaId,
                    AreaName = l.Area != null ? l.Area.Name : string.Empty,
                    IsActive = l.IsActive
                }).ToList(),
                OpenUnpaidBalance = c.OpenUnpaidBalance,
                OpenCashTotal = c.OpenTotalCash,
                OpenCreditTotal = c.OpenTotalCreditCard,
                OpenCreditCardTipTotal = c.OpenTotalCreditCardTips,
                OpenGiftCardTotal = c.OpenTotalGiftCard,
                ClosedCashTotal = c.ClosedTotalCash,
                ClosedCreditTotal = c.ClosedTotalCreditCard,
                ClosedCreditCardTipTotal = c.ClosedTotalCreditCardTips,
                ClosedGiftCardTotal = c.ClosedTotalGiftCard,
                OpenVoidTotal = c.OpenTotalVoids,
                OpenCompTotal = c.OpenTotalComps,
                OpenDiscountTotal = c.OpenTotalDiscounts,
                ClosedVoidTotal = c.ClosedTotalVoids,
                ClosedCompTotal = c.ClosedTotalComps,
                ClosedDiscountTotal = c.ClosedTotalDiscounts,
                OpenIncompletePaidChecks = c.OpenIncompletePaidChecks ?? new List<PostedPayment>(),
                OpenCashPayments = c.OpenCashPaymentList ?? new List<PostedPayment>(),
                ClosedCashPayments = c.ClosedCashPaymentList ?? new List<PostedPayment>(),
                OpenCreditPayments = c.OpenCreditCardPaymentList ?? new List<PostedPayment>(),
                ClosedCreditPayments = c.ClosedCreditCardPaymentList ?? new List<PostedPayment>(),
                OpenGiftCardPayments = c.OpenGiftCardPaymentList ?? new List<PostedPayment>(),
                ClosedGiftCardPayments = c.ClosedGiftCardPaymentList ?? new List<PostedPayment>(),
                NoSaleCount = c.NoSaleCount,
                PrintTime = DateTime.Now,
                Servers = servers,
                Restaurant = restaurant
            };
        }

        /// <summary>
        /// One row per payment: check number, table, user's external code (-1 when unknown) and amount.
        /// </summary>
        public IEnumerable<string[]> FormattedPayments(List<PostedPayment> payments)
        {
            // The payments list must not be null. The rows are built lazily, so each lookup
            // happens when the caller enumerates them. Money uses the current culture's currency
            // format: an amount of 12.5 under en-US prints as "$12.50".
            return payments.Select(p => new[] { p.Payment.CheckNumber.ToString(), TableName(p.LocationId), UserCode(p.UserId), string.Format("{0:C}", p.Payment.Amount) });
        }

        /// <summary>
        /// One row per payment: check number, table, user's external code (-1 when unknown), tip and amount.
        /// </summary>
        public IEnumerable<string[]> FormattedPaymentsWithTip(List<PostedPayment> payments)
        {
            // Same as FormattedPayments with a tip column before the amount, so each row has five
            // columns instead of four.
            return payments.Select(p => new[] { p.Payment.CheckNumber.ToString(), TableName(p.LocationId), UserCode(p.UserId), string.Format("{0:C}", p.Payment.TipAmount), string.Format("{0:C}", p.Payment.Amount) });
        }

        /// <summary>
        /// An id missing from TableLocations gives an empty table name rather than an error.
        /// </summary>
        private string TableName(Guid locationId)
        {
            var location = TableLocations.FirstOrDefault(l => l.LocationId == locationId);
            return location != null ? location.Name : string.Empty;
        }

        private string UserCode(Guid userId)
        {
            var user = Users.FirstOrDefault(u => u.UserId == userId);
            // A missing user or a null ExternalCode both print as "-1", while a code of 42 prints
            // as "42".
            return (user != null ? user.ExternalCode ?? -1 : -1).ToString();
        }
    }
}
