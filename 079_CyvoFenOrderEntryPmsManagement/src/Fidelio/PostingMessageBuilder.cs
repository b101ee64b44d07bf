/*
 * Builds a Fidelio PostingMessage for a check payment in place. All lookups go through the cache
 * manager. Build validates the check and payment, fills the header, then spreads sales, tax, tip
 * and service charge across one CategorySale per Fidelio sales category. BuildPostingDetail adds
 * per-item details and BuildReceiptImage adds a printed voucher to the same message. Some of
 * Build's checks throw before the header is written and some after, so a failed Build can leave a
 * partly filled message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.Sites;
using Renrotec.PrintEngine.PrintManagement;
using CyvoFen.Core.DTO.Printing;
using CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio
{
    public class PostingMessageBuilder
    {
        private readonly ICacheManager _cacheManager;
        private readonly IPrintEngineManager _printEngineManager;

        public PostingMessageBuilder(PostingMessage message, ICacheManager cacheManager,
            IPrintEngineManager printEngineManager)
        {
            _cacheManager = cacheManager;
            _printEngineManager = printEngineManager;
            Message = message;
        }

        public PostingMessage Message { get; private set; }

        /// <summary>
        /// Throws PmsPostingException for a missing check number, account id, items, item external
        /// codes, location or area code. It throws PmsException for a tip on a check whose items
        /// are all voided.
        /// </summary>
        public void Build(string deviceName, Check check, Payment payment, PaymentOption options)
        {
            if (!check.CheckNumber.HasValue)
            {
                throw new PmsPostingException("Invalid check number");
            }

            // With card capture required, the account is the captured card number and the entry
            // type becomes CardNumber. Otherwise the configured default is used and treated as a
            // cabin number.
            var accountId = options.RequireCaptureOfPmsCardNumber
                ? payment.CardDetails.CardNumber
                : options.DefaultPmsCardNumber;
            if (string.IsNullOrEmpty(accountId))
            {
                throw new PmsPostingException("Invalid account number");
            }

            // A zero payment amount marks a back-office posting. Only the tip is posted, tax,
            // adjustment and service charge are zeroed, and manual gratuity is not added to the
            // tip.
            var isBackOffice = payment.Amount == 0.0m;

            var voidAdjustmentIds =
                _cacheManager.AdjustmentReasons.Where(a => a.AdjustmentType == Renrotec.DAL.DTO.AdjustmentType.Void)
                    .Select(a => a.AdjustmentReasonId);

            // An item is dropped if any of its adjustments uses a void reason. These LINQ queries
            // are re-evaluated each time they are enumerated.
            var orderItems =
                check.OrderItems.Where(
                    o => !o.OrderItemAdjustments.Any(a => voidAdjustmentIds.Contains(a.AdjustmentReasonId)));

            if (!orderItems.Any())
            {
                // Separates the case where every item was voided from a check that had no items at
                // all.
                if (check.OrderItems.Any() && payment.IsTipAdjustment())
                {
                    throw new PmsException("Can't post a tip on a voided check.");
                }

                throw new PmsPostingException("There are no items to post against.");
            }

            // Each Build call generates a new GUID request number.
            Message.RequestNumber = System.Guid.NewGuid().ToString();
            Message.CreatedDateTime = System.DateTime.Now;
            Message.Reference = deviceName;
            Message.AccountId = accountId;
            Message.PostingFlag = PostingFlag.Normal;
            Message.Status = AccountStatus.CheckedIn;

            Message.AccountEntryType = options.RequireCaptureOfPmsCardNumber
                ? AccountEntryType.CardNumber
                : AccountEntryType.CabinNumber;

            var user = _cacheManager.Users.FirstOrDefault(u => u.UserId == check.ServerId);
            if (user != null)
            {
                // Notes carries the server's external code when that user is in the cache.
                Message.Notes = user.ExternalCode.ToString();
            }

            var menuItemIds = orderItems.Select(o => o.MenuItemId).Distinct();

            // Every menu item used must have a sales category code, because the grouping below
            // reads .Value on it.
            if (_cacheManager.MenuItems.Any(m => menuItemIds.Contains(m.MenuItemId) && !m.SalesCategoryExternalCode.HasValue))
            {
                throw new PmsPostingException("There are missing external codes for some items.");
            }

            var location = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == check.SourceLocationId);

            if (location == null)
            {
                throw new PmsPostingException("Invalid Location");
            }

            if (!location.AreaExternalCode.HasValue)
            {
                throw new PmsPostingException("Missing external code for Area for the Location.");
            }

            // Groups the menu items by their Fidelio category id, so area 7 with category 3 forms
            // the group "00703".
            var menuItemsBySalesCategoryExternalCode =
                _cacheManager.MenuItems.Where(m => menuItemIds.Contains(m.MenuItemId))
                    .GroupBy(k => GetFidelioSalesCategoryId(location, k.SalesCategoryExternalCode.Value));

            // The group count lets the loop recognise its last group, which absorbs the service
            // charge rounding remainder.
            var count = menuItemsBySalesCategoryExternalCode.Count();
            var itemsSalesTotal = orderItems.Sum(o => o.ExtendedAdjustedPrice);
            var taxAmount = check.TaxOwed;

            // Automatic gratuities are posted as service charge. The rest of the check's
            // gratuities is treated as manual and added to the tip for non-back-office postings.
            var autoGratuityAmount = GetAutoGratuityAmount(check.CheckGratuities);
            var gratuityAmount = check.CheckGratuities.Sum(g => g.GratuityAmount) - autoGratuityAmount;

            var tipAmount = payment.TipAmountRemainingAfterRefunds;

            var totalPostedTipAmount = 0.0m; // used to track prior to dividing 
            var totalPostedTaxAmount = 0.0m; // used to track prior to dividing taxes amongst categories 
            var totalPostedServiceChargeAmount = 0.0m; // track prior to dividing amongst categories 

            var i = 1;

            if (!isBackOffice)
            {
                tipAmount += gratuityAmount;
            }

            foreach (var groupOfItems in menuItemsBySalesCategoryExternalCode)
            {
                var ids = groupOfItems.Select(m => m.MenuItemId);

                var currentOrderItems = orderItems.Where(o => ids.Contains(o.MenuItemId));
                var salesCategoryExternalCode = groupOfItems.First().SalesCategoryExternalCode.Value;


                var itemsCategoryExtendedAdjustedPrice = currentOrderItems.Sum(o => o.ExtendedAdjustedPrice);

                // A category's share is by absolute value: a category of 30 against items
                // totalling 120 gives 0.25, so an auto gratuity of 10 yields 2.50.
                var categoryPercentage = Math.Abs(itemsCategoryExtendedAdjustedPrice) > 0.0m
                    ? Math.Abs(itemsCategoryExtendedAdjustedPrice)/Math.Abs(itemsSalesTotal)
                    : 0.0m;

                var postedServiceChargeForCategory = Math.Round((autoGratuityAmount*categoryPercentage), 2);

                // Prior to calculating tips make sure the rounding is correct based on previous rounding calculations 


                // current Round is (totalTipAmount -  totalPostedTipAmount)
                var postedTipAmountForCategory = tipAmount - totalPostedTipAmount;

                // increment the totalPostedTipAmount to ensure accurate rounding and twho decimal place calcs 
                totalPostedTipAmount = totalPostedTipAmount + postedTipAmountForCategory;

                // Like the tip above, the first group receives the whole remaining amount and
                // every later group gets zero. Tax of 9.60 over three categories posts 9.60, 0 and
                // 0.
                var postedTaxAmountForCategory = taxAmount - totalPostedTaxAmount;
                totalPostedTaxAmount = postedTaxAmountForCategory + totalPostedTaxAmount;

                totalPostedServiceChargeAmount += postedServiceChargeForCategory;

                decimal adjustmentAmount;

                // Rounding each share can miss the total. For example, 10.00 split into three
                // equal shares gives 3.33 each, or 9.99, so the last group takes the 0.01
                // difference and posts 3.34.
                if (i == count)
                {
                    var diff = autoGratuityAmount - totalPostedServiceChargeAmount;
                    if (diff != 0.0m)
                    {
                        postedServiceChargeForCategory = postedServiceChargeForCategory + diff;
                    }
                }

                // Only adjustments that are not tax-exempt count toward the category's adjustment
                // amount.
                adjustmentAmount = currentOrderItems.SelectMany(o => o.OrderItemAdjustments).Where(a => !a.TaxExempt).Sum(a => a.ExtendedAppliedAdjustmentAmount);

                // A normal posting's Amount is category sales plus tax, tip and service charge,
                // while a back-office Amount is the tip alone. Math.Round uses banker's rounding
                // here, so 2.345 becomes 2.34.
                var categorySale = new CategorySale
                {
                    AdjustmentAmount = isBackOffice ? 0.0m : Math.Round(adjustmentAmount, 2),
                    Amount = isBackOffice
                        ? Math.Round(postedTipAmountForCategory, 2)
                        : Math.Round(
                            itemsCategoryExtendedAdjustedPrice + postedTaxAmountForCategory +
                            postedTipAmountForCategory + postedServiceChargeForCategory, 2),
                    SalesCategoryId =
                        GetFidelioSalesCategoryId(location, salesCategoryExternalCode),
                    TaxAmount = isBackOffice ? 0.0m : Math.Round(postedTaxAmountForCategory, 2),

                    // Round our total, don't Round in increments initially 
                    TipAmount = Math.Round(postedTipAmountForCategory, 2),
                    ServiceChargeAmount = isBackOffice ? 0.0m : Math.Round(postedServiceChargeForCategory, 2),
                };

                Message.CategorySales.Add(categorySale);

                i++;
            }
        }

        /// <summary>
        /// Unlike Build, this uses every order item, voided ones included. Location and user may be
        /// null, because the detail builder ignores missing values.
        /// </summary>
        public void BuildPostingDetail(Check check)
        {
            var location = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == check.SourceLocationId);

            var user = _cacheManager.Users.FirstOrDefault(u => u.UserId == check.ServerId);

            var menuItemIds = check.OrderItems.Select(o => o.MenuItemId).Distinct();

            var menuItems = _cacheManager.MenuItems.Where(m => menuItemIds.Contains(m.MenuItemId));

            // ToDictionary throws if the cache holds two menu items with the same id.
            var builder = new PostingDetailBuilder(Message.Details, menuItems.ToDictionary(k => k.MenuItemId, v => v.ExternalCode));

            builder.BuildCheckDetails(check);
            builder.BuildSiteLocationDetail(_cacheManager.CurrentSite, location);
            builder.BuildUserDetail(user);
        }

        /// <summary>
        /// Renders the hotel-check guest receipt as a payment voucher for this one payment, with a
        /// server signature line and the payment chit. The result is stored as plain text on the
        /// message.
        /// </summary>
        public void BuildReceiptImage(Check check, Payment payment)
        {
            const CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat receiptPrintFormat =
                CyvoFen.Core.DTO.Data.GuestReceiptPrintFormat.HotelCheck;
            
            var printOptions = new CyvoFen.Core.DTO.Data.GuestReceiptPrintOptions(receiptPrintFormat)
            {
                ServerNameDisplay = CyvoFen.Core.DTO.Data.ServerNameDisplayOption.Signature,
                PrintPaymentId = payment.PaymentId,
                IncludePaymentChit = true
            };

            Message.ReceiptImage = _printEngineManager.GetReceiptFormattedPlainString(
                check,
                printOptions,
                CyvoFen.Core.DTO.Printing.ReceiptType.PaymentVoucher,
                payment);
        }

        /// <summary>
        /// Sums only the check gratuities whose definition has ApplyAutomatically set.
        /// </summary>
        private decimal GetAutoGratuityAmount(IEnumerable<CheckGratuity> gratuities)
        {
            var autoGratIds = _cacheManager.GratuityDefinitions.Where(g => g.ApplyAutomatically).Select(g => g.GratuityId);
            return gratuities.Where(g => autoGratIds.Contains(g.GratuityId)).Sum(g => g.GratuityAmount);
        }

        /// <summary>
        /// Pads the area code to three digits and the category code to two, so area 7 with category
        /// 3 gives "00703". Wider values keep all their digits, so category 123 gives "007123".
        /// </summary>
        private string GetFidelioSalesCategoryId(Location location, int? salesCategoryExternalCode)
        {
            return location.AreaExternalCode.Value.ToString("000") + salesCategoryExternalCode.Value.ToString("00");
        }
    }
}
