/*
 * Helpers that turn order and payment data into the print-side Check used for guest receipts, and
 * answer small questions about order items. ConvertOrderToPrintCheck builds a Check from a user
 * session: header fields, item lines, totals and per-tax lines. ProcessGratuityTaxes adds gratuity
 * taxes to an existing Check. GetGrossSaleAmount maps a payments check through Sessions and an
 * OrderItemProcessor to get a sales figure. The methods share no state except the tax, location
 * and adjustment data read from the cache manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.CacheManagement;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.ConfigurationManagement;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Taxes;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Sessions;
using Renrotec.DAL.Localization;
using Renrotec.PrintEngine.HTMLReport;
using Renrotec.PrintEngine.HTMLReport.Reports;
using Renrotec.Common.Utilities;
using Renrotec.SessionManagement;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.Localization;
using CyvoFen.OrderEntry.PrinterManagement;
using CyvoFen.Reporting.BI.Classes;
using CyvoFen.Reporting.Mapping;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
using MenuItemType = Renrotec.DAL.DTO.MenuItemType;

namespace Renrotec.PrintEngine.PrintManagement
{
    public partial class PrintEngineManager : IPrintEngineManager, IDisposable
    {
        #region _Helper functions

        /// <summary>
        /// Updates the passed print check in place. Each gratuity tax is added to TotalTaxes, and
        /// then either gets its own named line or is added to TotalGratuityTax. A gratuity with no
        /// CheckGratuities or no taxes changes nothing.
        /// </summary>
        private void ProcessGratuityTaxes(Renrotec.DAL.DTO.Payments.Check paymentChecks, CyvoFen.Core.DTO.Data.Check check)
        {
            if (!paymentChecks.CheckGratuities.IsNullOrEmpty())
            {
                foreach (var gratuity in paymentChecks.CheckGratuities)
                {
                    // The cache is filtered once per gratuity, keeping only the tax definitions
                    // whose ids appear on that gratuity, so the inner loop searches this short
                    // list.
                    if (gratuity.CheckGratuityTaxes.Count() > 0)
                    {
                        // grab only the taxes that apply to gratuities and can be displayed
                        var taxes =
                            _cacheManager.Taxes.Where(
                                t => gratuity.CheckGratuityTaxes.Select(i => i.TaxId).Contains(t.TaxId)).ToList();
                        foreach (var GratuityTax in gratuity.CheckGratuityTaxes)
                        {
                            // SingleOrDefault throws if the tax cache holds the same TaxId twice,
                            // and yields null when the id is not in the cache; such a tax is then
                            // folded into the gratuity.
                            var taxItem = taxes.Where(t => t.TaxId == GratuityTax.TaxId).SingleOrDefault();
                            // Every gratuity tax counts toward TotalTaxes, whether it is printed
                            // on its own line or not.
                            check.TotalTaxes += GratuityTax.Tax;
                            // A separate line is printed only when the cached definition exists
                            // and has DisplaySeparately set, so its DisplayName is the label used.
                            if (taxItem != null && taxItem.DisplaySeparately)
                            {
                                check.GratuityTaxes.Add(new NamedAmount
                                {
                                    DisplayName =
                                        (taxItem.DisplaySeparately ? taxItem.DisplayName : taxItem.Name),
                                    Amount = GratuityTax.Tax,
                                });
                            }
                            else // if it is set as not displayable then make it part of the gratuity
                            {
                                // For example, a 0.40 tax whose definition is missing or not
                                // separate adds 0.40 to both TotalTaxes and TotalGratuityTax.
                                check.TotalGratuityTax += GratuityTax.Tax;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh print check from the session's master check, order, customers and
        /// location. includeGuestInfo adds delivery details when customers exist. The
        /// overrideAuthorizationStatusValidation flag is not read in this body.
        /// </summary>
        private CyvoFen.Core.DTO.Data.Check ConvertOrderToPrintCheck(UserSession us, 
                                                            CyvoFen.Core.DTO.Data.GuestReceiptPrintOptions printOptions,
                                                            bool includeGuestInfo = false,
                                                            bool overrideAuthorizationStatusValidation=false)
        {
            // A location is null when no cached location matches the session's LocationId. The
            // initializer below guards each use of it.
            var location = Renrotec.CacheManagement.CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == us.LocationId);
            // string.Concat of a null location yields an empty string, so TableNumber falls back
            // to the localized UNKNOWN text. A null check number becomes 9999.
            var check = new CyvoFen.Core.DTO.Data.Check
                {
                    PrintCount = 1,
                    PrintOptions = printOptions,
                    PrintTime = DateTime.Now,
                    CheckNumber = us.MasterCheck.CheckNumber ?? 9999,
                    TableNumber = string.Concat(location) != "" ? location.Name : ToLocalization(UNKNOWN, UNKNOWN, printOptions.LanguageId),
                    NumberInParty = us.NumberInParty,
                    PickUpTime = us.MasterCheck.PickupTime,
                    GuestName = us.Customers.Select(c => c.FirstName + " " + c.LastName).FirstOrDefault(),
                    GuestIdentifier = us.GuestIdentifier,
                    AreaName = location?.AreaName,
                    OrderType = ToLocalization($"UserSessionHandling.{us.SessionHandling.ToString()}",
                                               us.SessionHandling.ToString(),
                                               printOptions.LanguageId),
                    DayPartName = "",
                    ExpediteReasons = "",
                    SuspenseListItems = ConvertToPrintOrderItems(us.Order.OrderItems, printOptions.PrintFormat, printOptions.LanguageId),
                    OrderedItems = new List<CyvoFen.Core.DTO.Data.OrderedMenuItem>(),
                    CreditAgreement = CardHolderAgreement
                };

            // Totals are derived here: with item ExtendedPrices of 12.00 and 8.00 and TaxOwed of
            // 1.60, Subtotal is 20.00, and Total and BalanceDue are 21.60.
            check.Subtotal = us.Order.OrderItems.Sum(oi => oi.ExtendedPrice);

            check.TotalTaxes += us.Order.TaxOwed;

            // Total uses TotalTaxes as it stands now, so later additions to TotalTaxes on this
            // check, such as those made by ProcessGratuityTaxes, are not part of Total unless it
            // is recalculated.
            check.Total = check.Subtotal + check.TotalTaxes;
            check.BalanceDue = check.Total;

            // Use a regular expression that matches the name given to a non-named check by the user interface.
            // NOTE:  CultureInvariant is used because we don't have the user's culture available in PrintEngine.  
            // This may need to change when we get that data.  MELVAVEL uses the current thread's culture.
            var re = new System.Text.RegularExpressions.Regex(@"^(Check #\d{1,})$", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
            // An empty name or a default one like "Check #12" is replaced. The first customer's
            // first and last name is used, or else the localized NO_GUEST_NAME text when the
            // session has no customers.
            if (string.IsNullOrEmpty(check.GuestName) || re.Match(check.GuestName).Success)
            {
                if (us.Customers.Count > 0)
                {
                    check.GuestName = String.Format("{0} {1}", us.Customers[0].FirstName, us.Customers[0].LastName);
                }
                else
                {
                    check.GuestName = ToLocalization("NO_GUEST_NAME", NO_GUEST_NAME, printOptions.LanguageId);
                }
            }

            // Delivery information is added only when the caller asks for it and at least one
            // customer exists. The masking choice comes from the print options.
            if (includeGuestInfo && us.Customers.Count > 0)
            {
                check.DeliveryInformation = GetDeliveryInformation(us.Customers, null, check.PrintOptions.MaskMemberInformationOnReceipt);
            }
            if (!printOptions.IncludeOrderItemPrice)
            {
                check.PrintOptions.IncludeOrderItemPrice = false;
            }
            // Adding separated taxes (like Basic Tax) to the check
            var taxesToSeparate = Renrotec.CacheManagement.CacheManager.Instance.Taxes
                .Where(t => t.DisplaySeparately == true)
                .OrderBy(t => t.DisplayOrder);
            var taxLocalizations = Renrotec.CacheManagement.CacheManager.Instance.TaxLocalizations
                    .Where(r => r.AccountLanguageId == check.PrintOptions.LanguageId)
                    .ToList();
            // Tax lines follow the cache's DisplayOrder, and only taxes flagged DisplaySeparately
            // are considered.
            foreach (var taxItem in taxesToSeparate)
            {
                // Sums every order tax row for this tax id, so rows of 0.50 and 0.25 give one 0.75
                // line.
                var calculateCategoryTax =
                        us.Order.Taxes.Where(t => t.TaxId == taxItem.TaxId)
                                  .Sum(t => t.Tax);
                // A separate tax with no positive amount on this order gets no line.
                if (calculateCategoryTax > 0)
                {
                    // get tax localization
                    var namedAmount = new NamedAmount(taxItem.DisplayName, calculateCategoryTax);
                    
                    // The match is case-insensitive, through ToUpper. A "Sales Tax" name is
                    // translated through the SalesTax localization key with the cached name as
                    // fallback, and the per-tax localization table is skipped.
                    if (taxItem.DisplayName.ToUpper() == "SALES TAX")
                    {
                        namedAmount.DisplayName = ToLocalization("SalesTax", taxItem.DisplayName, printOptions.LanguageId);
                    }

                    else if (taxLocalizations != null && taxLocalizations != (new List<TaxLocalization>()))
                    {
                        // Takes the first localization row for this tax in the print language.
                        // When none is found, the cached DisplayName stays.
                        var taxNameLocalizationObject = taxLocalizations.Where(t => t.TaxId == taxItem.TaxId)
                           .FirstOrDefault();
                        if (taxNameLocalizationObject != (new TaxLocalization {Name="" }) && taxNameLocalizationObject != null)
                        {
                            namedAmount.DisplayName = taxNameLocalizationObject.Name;
                        }

                    }
                        // These lines are for display only; their amounts are not added to
                        // TotalTaxes here, since TaxOwed already supplied the tax total.
                        check.SeparatedTaxes.Add(namedAmount);
                }
            }
            return check;
        }

        /// <summary>
        /// Collects the ids of adjustment reasons of type Returns and gives them to an
        /// OrderItemProcessor. The payments check is mapped into session form for the given session
        /// id, and its order items are fed to the processor. The processor's Sales value is
        /// returned.
        /// </summary>
        private static decimal GetGrossSaleAmount(Renrotec.DAL.DTO.Payments.Check c, Guid sessionId)
        {
            var cacheManager = Renrotec.CacheManagement.CacheManager.Instance;

            List<Guid> adjustmentIds = new List<Guid>();
            adjustmentIds.AddRange(cacheManager.GetAdjustmentReasonsByType(AdjustmentType.Returns));

            var processor = new OrderItemProcessor(adjustmentIds);
            var iFSSesssion = new Sessions();
            var s = iFSSesssion.MapCheck(c, sessionId);
            processor.AddOrderItems(s.OrderItems);

            return processor.Sales;
        }

        /// <summary>
        /// Returns true only when the item has a non-empty parent id and that parent is found among
        /// the siblings as a Combo item. A parent that is missing or of another type gives false.
        /// </summary>
        private bool IsComboItemChild(IEnumerable<OrderItem> siblings, Guid? parentOrderItemId)
        {
            // siblings is the collection of all R&C D [orderitems] for build out of the check. 
            // siblings might be a parent or a child. 
            if (parentOrderItemId == null || parentOrderItemId.Value == Guid.Empty)
            {
                return false; // if it does not have a parent at all, it cannot be child. 
            }

            //fetch parent.. and check if it is not null. 
            var parentOrderItem = siblings.FirstOrDefault(oi => oi.OrderItemId == parentOrderItemId.Value);

            //if data integrity issue. 
            
            if (parentOrderItem == null)
            {
                // A parent id that points to no sibling is treated as not a combo child rather
                // than as an error.
                return false;
            }
            return parentOrderItem.MenuItemType == MenuItemType.Combo;
        }

        #endregion


    }
}
