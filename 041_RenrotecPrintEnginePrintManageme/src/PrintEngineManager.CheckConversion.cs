/*
 * Turns a stored payments check into the printable check model that receipt printing consumes,
 * with display text resolved for the requested language. The one method reads location, area,
 * server, payment option, gratuity, adjustment reason and tax data from the CacheManager
 * singleton. ToLocalization supplies translated labels and falls back to default text. When a
 * session is passed, it also merges the session's pending order items, deposit, customer, pickup
 * time and delivery details. Totals are recomputed from the converted lines and checked against
 * the check's expected total. Payment status names are localized only at the end, after balance
 * due has been worked out from the raw status names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Renrotec.Common;
using Renrotec.Common.Utils;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Taxes;
using Renrotec.DAL.Localization;
using CyvoFen.Core.DTO.Data;
using CacheManager = Renrotec.CacheManagement.CacheManager;
using Renrotec.DAL.DTO;
using CyvoFen.Core.Localization;
using CyvoFen.OrderEntry.CalculationEngine;
using CyvoFen.OrderEntry.PrinterManagement;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.PrintEngine.PrintManagement
{   
    public partial class PrintEngineManager : IPrintEngineManager, IDisposable
    {
        /// <summary>
        /// The session may be null; the location then comes from the check's source location, and
        /// customer, suspense items, deposit, pickup time and delivery details stay unset.
        /// overrideAuthorizationStatusValidation goes to PrintablePayments to choose which payments
        /// print. includeGuestInfo matters only when the session has customers.
        /// </summary>
        private async System.Threading.Tasks.Task<CyvoFen.Core.DTO.Data.Check> ConvertToPrintCheck(Renrotec.Common.Session.UserSession session, Renrotec.DAL.DTO.Payments.Check c, GuestReceiptPrintOptions printOptions,
            bool includeGuestInfo = false, bool overrideAuthorizationStatusValidation = false)
        {
            Location location = null;

            // The session's location wins over the check's source location when a session exists.
            if (session != null)
            {
                location = CacheManagement.CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == session.LocationId);
            }
            else
            {
                location = CacheManagement.CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == c.SourceLocationId);
            }

            // The table number field holds the location name, or the localized unknown placeholder
            // when no cached location matches the id.
            var tableNumber = location != null ? location.Name : ToLocalization(UNKNOWN, UNKNOWN, printOptions.LanguageId);

            // Only the count of this id list is used below, to decide whether check-level
            // adjustment lines are built; the loop itself walks c.CheckAdjustments.
            var adjustments = new List<Guid>();
            if (!c.CheckAdjustments.IsNullOrEmpty())
            {
                adjustments = c.CheckAdjustments.Select(ca => ca.AdjustmentId).ToList();
            }

            // PrintCount is one higher than the stored count, so it counts this print. A missing
            // business date becomes DateTime.MinValue, a missing print time becomes the current
            // local time and a missing check number becomes 9999.
            var check = new CyvoFen.Core.DTO.Data.Check
            {
                PrintCount = c.PrintCount + 1,
                PrintOptions = printOptions,
                BusinessDate = c.BusinessDate ?? DateTime.MinValue,
                PrintTime = c.PrintDateTime ?? DateTime.Now,
                CheckNumber = c.CheckNumber ?? 9999,
                TableNumber = tableNumber,
                NumberInParty = c.NumberInParty,
                NSPayLink = c.NSPayLink,
                Memo = c.Memo
            };
            if(session!=null)
            {
                check.PickUpTime = session.MasterCheck.PickupTime;
            }

            // The alternate name is used only when its flag is set and the name is non-empty;
            // otherwise GuestName is copied even if empty, and an empty value can be replaced from
            // the session further down.
            if (c.UseAltGuestName && !c.GuestAltName.IsNullOrEmpty())
            {
                check.GuestName = c.GuestAltName;
            }
            else
            {
                check.GuestName = c.GuestName;
            }

            if (session != null)
            {
                // A non-empty customer id on the check is preferred over the session's customer
                // id; the same rule picks the guest name and the delivery details later.
                check.Customer = session.Customers.GetSelectedOrFirst(c.CustomerId != Guid.Empty ? c.CustomerId : session.CustomerId);
            }

            string areaName = "";
            if (location != null)
            {
                // Area name order is the localized area name for the print language, then the
                // location's own AreaName, then the localized unknown placeholder. ToList never
                // returns null, so the null check always passes.
                var localizations = CacheManager.Instance.AreaLocalizations.Where(r => r.AccountLanguageId == printOptions.LanguageId).ToList();
                if (localizations != null)
                {
                    var localization = localizations.Where(p => p.AreaId == location.AreaId).FirstOrDefault();
                    areaName = localization != null ? localization.Name : location.AreaName;
                }
            }
            check.AreaName = !string.IsNullOrEmpty(areaName) ? areaName : ToLocalization(UNKNOWN, UNKNOWN, printOptions.LanguageId); 

            // The localization key is "OrderType." plus the enum name, and the bare enum name is
            // the fallback text.
            check.OrderType = ToLocalization("OrderType." + c.OrderType.ToString(), c.OrderType.ToString(), printOptions.LanguageId);
            check.DayPartName = "";
            check.ExpediteReasons = "";

            // These converted lines feed Subtotal, adjustment grouping and component adjustment
            // totals; the Total copied on the next line is overwritten later by the recomputed
            // value.
            check.OrderedItems = ConvertToPrintOrderItems(c.OrderItems, printOptions.PrintFormat, printOptions.LanguageId);
            check.Total = c.Total;

            check.CreditAgreement = CardHolderAgreement;

            // UserName prints the server number, UserNameAndId prints "number - name", and any
            // other option prints only the name. The same rule sets AppliedByServerName for each
            // payment.
            var info = GetServerInfo(c.ServerId, printOptions.LanguageId, false);
            switch (printOptions.ServerNameDisplay)
            {
                case ServerNameDisplayOption.UserName:
                    check.ServerName = info.ServerNumber;
                    break;
                case ServerNameDisplayOption.UserNameAndId:
                    check.ServerName = String.Format("{0} - {1}", info.ServerNumber, info.ServerName);
                    Log.DebugFormat("Check ServerId {0} = {1}", c.ServerId, check.ServerName);
                    break;
                default:
                    check.ServerName = info.ServerName;
                    break;
            }

            // The suspense list is the session's current order. Its tax owed is copied only when
            // at least one line converts, so an empty suspense list adds nothing to taxes later.
            if (session != null)
            {
                check.GuestIdentifier = session.GuestIdentifier;

                check.SuspenseListItems = ConvertToPrintOrderItems(session.Order.OrderItems, printOptions.PrintFormat, printOptions.LanguageId);
                if (check.SuspenseListItems.Count > 0)
                {
                    check.SuspenseListTaxOwed = session.Order.TaxOwed;
                }
                else
                {
                    check.SuspenseListTaxOwed = 0;
                }
            }

            // The list is created only when the check has applied payments; which payments
            // actually print is decided by PrintablePayments below.
            if (c.AppliedPayments.Count > 0)
            {
                check.AppliedPayments = new List<CyvoFen.Core.DTO.Data.Payment>();
            }
            // Payment option names for the print language are fetched once and reused for every
            // alternate payment in the loop.
            var paymentOptionLocalizations = CacheManager.Instance.PaymentOptionLocalizations.Where(r => r.AccountLanguageId == printOptions.LanguageId).ToList();

            foreach (var ap in c.PrintablePayments(overrideAuthorizationStatusValidation))
            {
                // The DAL payment type is mapped to the print enum by name, so both enums must
                // share the member name; Enum.Parse throws ArgumentException on a name the print
                // enum lacks.
                var paymentType = (CyvoFen.Core.DTO.Data.PaymentType)Enum.Parse(typeof(CyvoFen.Core.DTO.Data.PaymentType), ap.PaymentType.ToString());

                string paymentTypeDisplayName;

                // For alternate payments the name order is the localized option name, then the
                // cached option name, then the localized "PaymentType.Alternate" text. The option
                // names are used only when PaymentOptions holds the payment's option id.
                if (paymentType.ToString() == "Alternate")
                {
                    paymentTypeDisplayName = ToLocalization("PaymentType.Alternate", paymentType.ToString(), printOptions.LanguageId);
                    if (CacheManager.Instance.PaymentOptions.ContainsKey(ap.PaymentOptionId))
                    {
                        paymentTypeDisplayName = CacheManager.Instance.PaymentOptions[ap.PaymentOptionId];
                        if (paymentOptionLocalizations != null)
                        {
                            var localization = paymentOptionLocalizations.Where(p => p.PaymentOptionId == ap.PaymentOptionId).FirstOrDefault();
                            paymentTypeDisplayName = localization != null ? localization.Name : paymentTypeDisplayName;
                        }
                    }
                }
                else
                {
                    paymentTypeDisplayName = ToLocalization("PaymentType." + paymentType.ToString(), paymentType.ToString(), printOptions.LanguageId);
                }
                // The server info variable is reused for the user who applied the payment; a null
                // UserId is looked up as Guid.Empty.
                info = GetServerInfo(ap.UserId ?? Guid.Empty, printOptions.LanguageId, false);

                var payment = new CyvoFen.Core.DTO.Data.Payment
                {
                    PaymentType = paymentType,
                    PaymentTypeDisplayName = paymentTypeDisplayName,
                    PaymentId = ap.PaymentId,
                    PaymentNumber = ap.PaymentNumber,
                    Amount = ap.Amount,
                    TipAmount = ap.TipAmount,
                    ApprovalCode = ap.ApprovalCode,
                    ReferenceCode = ap.ReferenceCode,
                    Notes = ap.Notes,
                    IsAuthorized = (ap.PaymentStatus == AuthorizationStatus.Authorized),
                    AuthorizationStatus = ap.PaymentStatus.ToString(),
                    AuthorizationMessage = ap.AuthorizationMessage,
                    BusinessDate = ap.BusinessDate,
                    ChangeDue = ap.ChangeDue,
                    Tender = ap.Tender,
                    IsVoid = ap.Voided,
                    IsRefund = (ap.TransactionType == TransactionType.Refund),
                    AppliedByServerName = printOptions.ServerNameDisplay == ServerNameDisplayOption.UserName ? 
                        info.ServerNumber: printOptions.ServerNameDisplay == ServerNameDisplayOption.UserNameAndId ? 
                        String.Format("{0} - {1}", info.ServerNumber, info.ServerName) : info.ServerName
                };

                // A signature image is decoded only for reference-only checks; a missing
                // ReceiptInfo passes null to DecompressSignatureImage.
                if (c.ForReferenceOnly)
                {
                    payment.Base64EncodedCustomerSignature = DecompressSignatureImage(ap.ReceiptInfo?.SignatureImage);
                }

                if (ap.CardDetails != null)
                {
                    // The alternate guest name is used when flagged and not the empty string;
                    // otherwise the card's first and last names are joined with a space.
                    payment.CardholderName = c.UseAltGuestName && c.GuestAltName != string.Empty ? c.GuestAltName : $"{ap.CardDetails.FirstName} {ap.CardDetails.LastName}";
                    payment.CardNumberDisplay = ap.CardNumberDisplay;
                    payment.Balance = ap.CardDetails.Balance;
                    payment.CardBrand = ToLocalization("CardType." + ap.CardDetails.CardBrand, ap.CardDetails.CardBrand, printOptions.LanguageId);

                    payment.MerchantId = ap.CardDetails.MerchantId;
                    payment.RequiredPrintData = ap.CardDetails.RequiredPrintData;
                    payment.PinVerified = ap.CardDetails.PinVerified;

                    payment.TransactionType = ToLocalization("TransactionType." + ap.TransactionType.ToString(), ap.TransactionType.ToString(), printOptions.LanguageId);
                    // No room number gives an empty string; otherwise the localized "Cabin" label,
                    // ": " and the number, for example "Cabin: 1204".
                    payment.RoomNumber = string.IsNullOrEmpty(ap.CardDetails.RoomNumber)
                        ? ""
                        : ToLocalization("Cabin", CyvoFen.Core.Localization.ReceiptTextResource.Cabin,
                                printOptions.LanguageId) + ": " +
                            ap.CardDetails.RoomNumber;

                    // Entry method text from the card details takes precedence; only when it is
                    // empty is a label derived from the EnteredHow enum.
                    var entryType = ap.CardDetails.EntryMethod;
                    if (String.IsNullOrEmpty(entryType))
                    {
                        // The first three cases use fixed keys and default texts; any other value
                        // uses the key "EntryType." plus the enum name, with the name as fallback.
                        switch (ap.CardDetails.EnteredHow)
                        {
                            case EntryType.ManualEntry:
                                entryType = ToLocalization("CardOnFile", "Card on File", printOptions.LanguageId);
                                break;
                            case EntryType.Unknown:
                            case EntryType.Swiped:
                                entryType = ToLocalization("ManualEntry", "Manual Entry", printOptions.LanguageId);
                                break;
                            default:
                                entryType = ToLocalization("EntryType." + ap.CardDetails.EnteredHow.ToString(),
                                    ap.CardDetails.EnteredHow.ToString(), printOptions.LanguageId);
                                break;
                        }
                    }
                    else
                    {
                        // Known entry mode strings are matched exactly and case-sensitively.
                        // SWIPED and CARDSWIPED share one key, and CHIP and EMV share another. Any
                        // other text is printed as received.
                        switch (entryType)
                        {
                            case "MANUAL":
                                entryType = ToLocalization("EMV.EntryMode.Manual",
                                    "MANUAL", printOptions.LanguageId);
                                break;
                            case "CHIP/MANUAL":
                                entryType = ToLocalization("EMV.EntryMode.ChipManual",
                                    "CHIP/MANUAL", printOptions.LanguageId);
                                break;
                            case "CHIP FALLBACK/SWIPED":
                                entryType = ToLocalization("EMV.EntryMode.ChipFallbackSwiped",
                                    "CHIP FALLBACK/SWIPED", printOptions.LanguageId);
                                break;
                            case "SWIPED":
                            case "CARDSWIPED":
                                entryType = ToLocalization("EMV.EntryMode.Swiped",
                                    "SWIPED", printOptions.LanguageId);
                                break;
                            case "CHIP":
                            case "EMV":
                                entryType = ToLocalization("EMV.EntryMode.Chip",
                                    "CHIP", printOptions.LanguageId);
                                break;
                            case "CARDSWIPE":
                                entryType = ToLocalization("EntryType.Swipe",
                                    "Swipe", printOptions.LanguageId);
                                break;
                        }
                    }

                    payment.EntryType = entryType;
                }

                // A payment already present, as judged by Payment's equality, is not added a
                // second time.
                if (!check.AppliedPayments.Contains(payment))
                {
                    check.AppliedPayments.Add(payment);
                }
            }

            // A session deposit is added as an authorized PreviousDeposit line with a new id.
            // Because its status is Authorized, its amount is subtracted when balance due is
            // computed.
            if (session != null && session.DepositPaymentTotal != 0)
            {
                var deposit = new CyvoFen.Core.DTO.Data.Payment
                {
                    PaymentType = CyvoFen.Core.DTO.Data.PaymentType.PreviousDeposit,
                    PaymentTypeDisplayName = ToLocalization("AvailableDeposit", "Available Deposit", printOptions.LanguageId),
                    PaymentId = Guid.NewGuid(),
                    Amount = session.DepositPaymentTotal,
                    AuthorizationStatus = AuthorizationStatus.Authorized.ToString(),
                    BusinessDate = (DateTime)session.MasterCheck.BusinessDate
                };

                check.AppliedPayments.Add(deposit);
            }

            // Gratuity names for the print language are fetched once, before the loop over the
            // check's gratuities.
            if (!c.CheckGratuities.IsNullOrEmpty())
            {
                var localizations = CacheManager.Instance.GratuityLocalizations.Where(r => r.AccountLanguageId == printOptions.LanguageId).ToList();
                foreach (var cg in c.CheckGratuities)
                {
                {
                    var gratuityName = "";

                    var selectedGratuity = CacheManagement.CacheManager.Instance.GratuityDefinitions.FirstOrDefault(g => g.GratuityId == cg.GratuityId);

                    // Name order is the localized gratuity name, then the cached definition's
                    // name. The localized "Auto Gratuity" text is used only when no definition is
                    // cached for the id.
                    var displayName = ToLocalization("AutoGratuities", "Auto Gratuity", printOptions.LanguageId);
                    if (selectedGratuity != null)
                    {
                        if (localizations != null)
                        {
                            var local = localizations.Where(r => r.GratuityId == selectedGratuity.GratuityId).FirstOrDefault();
                            gratuityName = local != null ? local.Name : "";
                        }

                        displayName = !string.IsNullOrEmpty(gratuityName) ? gratuityName : selectedGratuity.Name;
                    }

                    // Each gratuity amount later goes into Total and, when grouping is on, into a
                    // combined Gratuities line.
                    check.Gratuities.Add(new NamedAmount
                    {
                        Amount = cg.GratuityAmount,
                        DisplayName = displayName
                    });
                }
            }
            }

            if (adjustments.Count > 0)
            {
                check.Adjustments = new List<GenericOrderedItem>();
                var localizations = CacheManager.Instance.AdjustmentReasonLocalizations.Where(r => r.AccountLanguageId == printOptions.LanguageId).ToList();
                foreach (var adj in c.CheckAdjustments)
                {
                    // A fixed adjustment uses its stored amount, with null taken as 0. A
                    // percentage adjustment is recomputed as the sum of item-level
                    // ExtendedAppliedAdjustmentAmount values whose ParentAdjustmentId is this
                    // adjustment. For example, item shares of 1.50 and 0.50 give 2.00.
                    var adjustmentTotal = adj.AdjustmentAmount ?? 0;
                    if (adj.IsPercentage)
                    {
                        adjustmentTotal = c.OrderItems.Sum(oi => oi.OrderItemAdjustments.Where(oia => oia.ParentAdjustmentId.HasValue && oia.ParentAdjustmentId.Value == adj.AdjustmentId).Sum(oia => oia.ExtendedAppliedAdjustmentAmount));
                    }

                    string localAdjustmentName = "";
                    if (localizations != null)
                    {
                        // Name order is the localized reason name, then the adjustment's own
                        // reason description.
                        var r = localizations.Where(a => a.AdjustmentReasonId == adj.AdjustmentReasonId).FirstOrDefault();
                        localAdjustmentName = r != null ? r.Name : "";
                    }
                    // UnitPrice is negated so the line prints as a deduction, so a 2.00 adjustment
                    // prints as -2.00. The Id is the reason id, which grouping below matches
                    // against.
                    check.Adjustments.Add(new GenericOrderedItem
                    {
                        Id = adj.AdjustmentReasonId, Name = !string.IsNullOrEmpty(localAdjustmentName) ? localAdjustmentName : adj.AdjustmentReasonDescription,
                        UnitPrice = -adjustmentTotal, Quantity = 1, IsTaxExempt = adj.TaxExempt
                    });
                }
            }

            // With grouping on, discount and comp lines are removed from every item and from the
            // check-level list, and replaced by single Comps and Discounts totals.
            if (ServerSystemSetting.GroupAdjustmentsByType)
            {
                // These are deferred queries, so they are evaluated again on each Contains call
                // inside the loops.
                var discountIds = CacheManagement.CacheManager.Instance.AdjustmentReasons.Where(a => a.AdjustmentType == AdjustmentType.Discount).Select(x => x.AdjustmentReasonId);
                var compIds = CacheManagement.CacheManager.Instance.AdjustmentReasons.Where(a => a.AdjustmentType == AdjustmentType.Comp).Select(x => x.AdjustmentReasonId);

                var discounts = new List<GenericOrderedItem>();
                var comps = new List<GenericOrderedItem>();

                foreach (var oi in check.OrderedItems)
                {
                    discounts.AddRange(oi.Adjustments.Where(a => discountIds.Contains(a.Id)));
                    comps.AddRange(oi.Adjustments.Where(a => compIds.Contains(a.Id)));

                     // Removal goes by reason id over everything collected so far, so each
                     // adjustment whose reason id was collected as a discount leaves this item's
                     // list.
                     oi.Adjustments.RemoveAll(a => discounts.Select(x => x.Id).Contains(a.Id));

                    oi.Adjustments.RemoveAll(a => comps.Select(x => x.Id).Contains(a.Id));
                }

                if (!check.Adjustments.IsNullOrEmpty())
                {
                    discounts.AddRange(check.Adjustments.Where(a => discountIds.Contains(a.Id)));
                    comps.AddRange(check.Adjustments.Where(a => compIds.Contains(a.Id)));
                    check.Adjustments.RemoveAll(a => discounts.Select(x => x.Id).Contains(a.Id));
                    check.Adjustments.RemoveAll(a => comps.Select(x => x.Id).Contains(a.Id));
                }

                // Tax-exempt lines are removed above but left out of these sums, so they do not
                // appear in the grouped lines. For example, non-exempt -2.00 and -1.00 plus an
                // exempt -0.50 give Discounts -3.00.
                var totalDiscounts = discounts.Where(x => !x.IsTaxExempt).Sum(x => x.UnitPrice);
                var totalComps = comps.Where(x => !x.IsTaxExempt).Sum(x => x.UnitPrice);

                if (totalComps != 0)
                {
                    // The Comps line is added before the Discounts line, and each is added only
                    // when its total is non-zero.
                    check.Adjustments.Add(new GenericOrderedItem
                    {
                        Id = Guid.Empty, Name = ToLocalization("Comps", "Comps", printOptions.LanguageId),
                        UnitPrice = totalComps, Quantity = 1, IsTaxExempt = false
                    });
                }
                if (totalDiscounts != 0)
                {
                    check.Adjustments.Add(new GenericOrderedItem
                    {
                        Id = Guid.Empty, Name = ToLocalization("Discounts", "Discounts", printOptions.LanguageId),
                        UnitPrice = totalDiscounts, Quantity = 1, IsTaxExempt = false
                    });
                }

                // Gratuities stay in check.Gratuities and are also shown as one combined
                // adjustment line when their sum is non-zero.
                if (check.Gratuities.Count > 0)
                {
                    var grats = check.Gratuities.Sum(x => x.Amount);
                    if (grats != 0)
                    {
                        check.Adjustments.Add(new GenericOrderedItem
                        {
                            Id = Guid.Empty, Name = ToLocalization("Gratuities", "Gratuities", printOptions.LanguageId),
                            UnitPrice = grats, Quantity = 1, IsTaxExempt = false
                        });
                    }
                }
            }

            // Suspense lines count toward Subtotal only when IncludeSuspenseItems is set.
            IEnumerable<OrderedMenuItem> m = printOptions.IncludeSuspenseItems ? check.OrderedItems.Concat(check.SuspenseListItems) : check.OrderedItems;
            check.Subtotal = m.Sum(oi => oi.ExtendedPrice);

            // Base tax is the check's own tax. With IncludeBalanceDue, the suspense tax owed is
            // added when positive; otherwise, when a session exists, the tax of the session's
            // order items is added.
            check.TotalTaxes = c.Tax;
            if (printOptions.IncludeBalanceDue)
            {
                if (check.SuspenseListTaxOwed > 0)
                {
                    check.TotalTaxes += check.SuspenseListTaxOwed;
                }
                else if (session != null)
                {
                    check.TotalTaxes += session.Order.OrderItems.Sum(to => to.Tax);
                }
            }

            // This runs after TotalTaxes is set and before Total is computed, so any change it
            // makes to the check is reflected in Total.
            ProcessGratuityTaxes(c, check);

            check.TotalForgivenTax = c.TaxForgiven;
            if (printOptions.IncludeBalanceDue && session != null)
            {
                check.TotalForgivenTax += session.Order.OrderItems.Sum(tf => tf.TaxForgiven);
            }
            // Forgiven tax is negated so that adding it to Total reduces the total: 1.20 forgiven
            // becomes -1.20.
            check.TotalForgivenTax = check.TotalForgivenTax * -1;

            // Adjustment prices on item components are summed here and added to Total on top of
            // Subtotal.
            decimal total = 0m;
            foreach (var oi in check.OrderedItems)
            {
                foreach (var comp in oi.Components)
                {
                    total += comp.Adjustments.Sum(a => a.UnitPrice);
                }
            }

            // For example, subtotal 20.00, gratuities 3.00, taxes 1.60, forgiven tax 0.00 and
            // component adjustments -1.00 give a total of 23.60.
            check.Total = check.Subtotal + check.Gratuities.Sum(g => g.Amount) + check.TotalTaxes + check.TotalForgivenTax + total;

            // A mismatch with the check's expected total is only logged; the recomputed total is
            // the one that prints.
            var expectedTotal = c.GetExpectedCheckTotal();
            if (check.Total != expectedTotal)
            {
                Log.ErrorFormat("Print subsytem calculation error: GetExpectedCheckTotal={0} != Check.Total {1}", expectedTotal, check.Total);
            }

            check.GrossSaleAmount = GetGrossSaleAmount(c, session != null ? session.SessionId : Guid.Empty);

            // Payments whose status text equals the Canceled name are left out. The comparison
            // needs the raw status names, which is why localization of those names waits until the
            // end. For example, a total of 23.60 with 10.00 authorized and 5.00 canceled leaves
            // 13.60.
            check.BalanceDue = check.Total - check.AppliedPayments.Where(ap => ap.AuthorizationStatus != AuthorizationStatus.Canceled.ToString()).Sum(p => p.Amount);

            // Matches guest names that are only "Check #" followed by digits, such as "Check #12";
            // these are treated as placeholders and replaced with the session customer's full
            // name.
            Regex regex = new Regex(@"^(Check #\d{1,})$", RegexOptions.Compiled | RegexOptions.CultureInvariant);
            if (session != null)
            {
                if (String.IsNullOrEmpty(check.GuestName) || regex.Match(check.GuestName).Success)
                {
                    check.GuestName = session.Customers.GetSelectedOrFirstOrDefaultFullName(c.CustomerId != Guid.Empty ? c.CustomerId : session.CustomerId);
                }
            }

            // The default no-guest text is swapped for its localized form, including when it came
            // from the session lookup above.
            if (check.GuestName == GeneralResource.NO_GUEST_NAME) 
            {
                check.GuestName = ToLocalization("NO_GUEST_NAME", GeneralResource.NO_GUEST_NAME, printOptions.LanguageId); 
            }

            if (includeGuestInfo && session != null && session.Customers.Count > 0)
            {
                // Member details are masked when no location was found or when the location's
                // setting asks for masking.
                check.DeliveryInformation = GetDeliveryInformation(session.Customers, c.CustomerId != Guid.Empty ? c.CustomerId : session.CustomerId, location == null || MaskMemberInfoOnReceipt(location.LocationId));
            }

            if(!printOptions.IncludeOrderItemPrice){
                check.PrintOptions.IncludeOrderItemPrice = false;
            }

            // Only taxes flagged DisplaySeparately are listed, in DisplayOrder, and only when
            // their summed amount on the check is positive.
            var aggregateTaxes = CacheManager.Instance.Taxes.Where(t => t.DisplaySeparately).OrderBy(t => t.DisplayOrder);
            var taxLocalizations = CacheManager.Instance.TaxLocalizations.Where(r => r.AccountLanguageId == check.PrintOptions.LanguageId).ToList();

            foreach (var taxItem in aggregateTaxes)
            {
                var taxSum = c.Taxes.Where(t => t.TaxId == taxItem.TaxId).Sum(t => t.Tax);
                if (taxSum > 0)
                {
                    var ns = new NamedAmount(taxItem.DisplayName, taxSum);
                    // A tax named "SALES TAX", in any letter case, uses the shared SalesTax key.
                    // Other taxes use their per-tax localization when one exists, and otherwise
                    // keep DisplayName.
                    if (taxItem.DisplayName.ToUpper() == "SALES TAX")
                    {
                        ns.DisplayName = ToLocalization("SalesTax", taxItem.DisplayName, printOptions.LanguageId);
                    }
                    else if (taxLocalizations != null)
                    {
                        var localization = taxLocalizations.Where(t => t.TaxId == taxItem.TaxId).FirstOrDefault();
                        if (localization != null)
                        {
                            ns.DisplayName = localization.Name;
                        }
                    }
                    check.SeparatedTaxes.Add(ns);
                }
            }
            // Status names are localized last, after balance due has been computed from the raw
            // names.
            check.AppliedPayments.ForEach(a => a.AuthorizationStatus = ToLocalization("AuthorizationStatus." + a.AuthorizationStatus.ToString(), a.AuthorizationStatus.ToString(), printOptions.LanguageId));
            return check;
        }
    }
}
