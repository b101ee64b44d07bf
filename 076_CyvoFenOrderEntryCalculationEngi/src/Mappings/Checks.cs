/*
 * Converts a check and everything beneath it from Renrotec data-layer DTOs into new CyvoFen
 * reporting DTOs. MapCheck copies the check's own fields, then hands each non-null child
 * collection to a private mapper, and those mappers descend into order items, components, serving
 * options, adjustments, gift card transactions, payments, cards, receipts and gratuities. Enum
 * values go through MapEnum and dates through ToDateTimeOffsetSafely. No state is kept between
 * calls, so the mappers need no call order. Null handling varies by level: some lists drop null
 * entries, others assume there are none, and a missing child object leaves its target property
 * unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.DataCards;
using CyvoFen.Reporting.BI.DTO.Sales.DataCards.CreditCards;
using CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.Receipts;

using CheckGratuityDto = Renrotec.DAL.DTO.Payments.CheckGratuity;
using CheckGratuityTaxDto = Renrotec.DAL.DTO.Payments.CheckGratuityTax;
using CreditCardFileInfo = Renrotec.DAL.DTO.DataCards.CreditCards.CreditCardFile;
using ExpediteDetailsDto = Renrotec.DAL.DTO.OrderItems.ExpediteDetails;
using ExpediteReasonDto = Renrotec.DAL.DTO.OrderItems.ExpediteReason;
using GiftCardInfo = Renrotec.DAL.DTO.DataCards.GiftCards.GiftCard;
using GiftCardTransactionDto = Renrotec.DAL.DTO.DataCards.GiftCards.GiftCardTransaction;
using OrderAdjustmentDto = Renrotec.DAL.DTO.OrderAdjustment;
using OrderItemComponentDto = Renrotec.DAL.DTO.OrderItems.OrderItemComponent;
using OrderItemDto = Renrotec.DAL.DTO.OrderItems.OrderItem;
using OrderItemServingOptionDto = Renrotec.DAL.DTO.OrderItems.OrderItemServingOption;
using OrderItemTaxDto = Renrotec.DAL.DTO.OrderItems.OrderItemTax;
using PaymentCardDto = Renrotec.DAL.DTO.Payments.PaymentCard;
using PaymentCardSwipeInfo = Renrotec.DAL.DTO.Payments.PaymentCardSwipe;
using PaymentDto = Renrotec.DAL.DTO.Payments.Payment;
using PaymentReasonDto = Renrotec.DAL.DTO.Payments.PaymentReason;
using ReceiptInfo = Renrotec.DAL.DTO.Payments.Receipt;

namespace CyvoFen.OrderEntry.CalculationEngine.Mappings
{
    /// <summary>
    /// Static and stateless. MapCheck is an extension method, so a data-layer check can be mapped
    /// as check.MapCheck() as well as through MapChecks.
    /// </summary>
    public static class Checks
    {
        /// <summary>
        /// The data-layer enums and the reporting enums number their members differently, so a
        /// value is mapped by member name, and by number only where the reporting enum lacks the name.
        /// </summary>
        private static TEnum MapEnum<TEnum>(Enum value) where TEnum : struct
        {
            // Worked example: a source member named Delivery gives ToString "Delivery". If the
            // reporting enum also has Delivery, TryParse returns that member whatever its number.
            // If the name is absent, TryParse fails and the fallback casts the source's underlying
            // number, which can yield a value the reporting enum does not define. Name matching is
            // case-sensitive, since no ignoreCase flag is passed.
            TEnum mapped;
            // IsDefined guards two results that TryParse accepts. One is an unnamed source value,
            // whose ToString is a digit string such as "7" that parses as a number. The other is a
            // combined flags value such as "A, B", which parses but is not a single defined
            // member. When the result is not defined, the numeric cast is used instead, and for a
            // digit string that gives the same number. A null value throws NullReferenceException
            // from ToString.
            return Enum.TryParse(value.ToString(), out mapped) && Enum.IsDefined(typeof(TEnum), mapped)
                ? mapped
                : (TEnum)Enum.ToObject(typeof(TEnum), Convert.ToInt64(value));
        }

        /// <summary>
        /// Maps a Collection of Renrotec Checks to a Collection of CyvoFen Checks.
        /// </summary>
        /// <param name="checks">The Renrotec Checks to map.</param>
        /// <returns>The new CyvoFen Checks.</returns>
        public static List<Check> MapChecks(IEnumerable<Renrotec.DAL.DTO.Payments.Check> checks)
        {
            // Null checks are skipped rather than mapped, input order is kept, and the result is a
            // new list. An empty input gives an empty list, while a null sequence makes Where
            // throw ArgumentNullException.
            return checks.Where(check => check != null).Select(check => MapCheck(check)).ToList();
        }

        /// <summary>
        /// Maps a Renrotec Check to a CyvoFen Check.
        /// </summary>
        /// <param name="check">The Renrotec Check to map.</param>
        /// <returns>The new CyvoFen Check.</returns>
        public static Check MapCheck(this Renrotec.DAL.DTO.Payments.Check check)
        {
            // Scalar fields are copied first. A null check throws NullReferenceException here,
            // since it is dereferenced without a test. Child collections are attached afterwards,
            // and only when present.
            Check checkMapping = new Check
                {
                    BusinessDate = check.BusinessDate.ToDateTimeOffsetSafely(),
                    CheckId = check.CheckId,
                    CheckNumber = check.CheckNumber,
                    CloseDateTime = check.CloseDateTime.ToDateTimeOffsetSafely(),
                    CreatedFromLocationId = check.CreatedFromLocationId,
                    DayPartId = check.DayPartId,
                    ExtendedItemSubTotal = check.ExtendedItemSubTotal,
                    ExtendedSubTotal = check.ExtendedSubTotal,
                    GuestName = check.GuestName,
                    IsMaster = check.IsMaster,
                    NumberInParty = check.NumberInParty,
                    OpenDateTime = check.OpenDateTime.ToDateTimeOffsetSafely(),
                    OrderPlacedDateTime = check.OrderPlacedDateTime.ToDateTimeOffsetSafely(),
                    OrderType = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.Orders.OrderType>(check.OrderType),
                    ParentCheckId = check.ParentCheckId,
                    ParentUserSessionId = check.ParentUserSessionId,
                    PickupTime = check.PickupTime.ToDateTimeOffsetSafely(),
                    PrintCount = check.PrintCount,
                    PrintDateTime = check.PrintDateTime.ToDateTimeOffsetSafely(),
                    RemoteCheckNumber = check.RemoteCheckNumber,
                    ServerId = check.ServerId,
                    SourceLocationId = check.SourceLocationId,
                    SubTotal = check.SubTotal,
                    SubmitToKitchenTime = check.SubmitToKitchenTime.ToDateTimeOffsetSafely(),
                    TaxTotal = check.TaxTotal,
                    TransactionType = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.Checks.CheckTransactionType>(check.TransactionType),
                    Total = check.Total
                };

            // Each child collection is mapped only when non-null. A null source collection leaves
            // the target property as the Check constructor left it, while an empty one becomes an
            // empty list.
            if (check.AppliedPayments != null)
            {
                // AppliedPayments goes through MapPayments rather than MapPayment, so each
                // payment's card details, reason and receipt are included. ToList enumerates the
                // source once into a new list before mapping.
                checkMapping.AppliedPayments = Checks.MapPayments(check.AppliedPayments.ToList());
            }

            if (check.CheckAdjustments != null)
            {
                // The same adjustment mapper serves check-level adjustments here and item-level
                // adjustments in MapOrderItems.
                checkMapping.CheckAdjustments = Checks.MapOrderAdjustments(check.CheckAdjustments);
            }
            
            if (check.OrderItems != null)
            {
                // Order items map on into components, serving options, adjustments, taxes,
                // expedite details and gift card transactions.
                checkMapping.OrderItems = Checks.MapOrderItems(check.OrderItems);
            }

            if (check.Receipts != null)
            {
                // These are the check's own receipts; a payment's single receipt is mapped
                // separately in MapPayments through the same MapReceipt.
                checkMapping.Receipts = Checks.MapReceipts(check.Receipts);
            }

            if (check.CheckGratuities != null)
            {
                checkMapping.CheckGratuities = Checks.MapCheckGratuities(check.CheckGratuities);
            }
            return checkMapping;
        }

        /// <summary>
        /// Drops null gratuities and maps the rest in order; an empty input yields an empty list.
        /// </summary>
        private static List<CheckGratuity> MapCheckGratuities(
                IEnumerable<Renrotec.DAL.DTO.Payments.CheckGratuity> checkGratuities)
        {
            var results = new List<CheckGratuity>();
            // The input is only read; results is a new list owned by the caller.
            foreach (var checkGratuity in checkGratuities)
            {
                if (checkGratuity != null)
                {
                    results.Add(MapCheckGratuity(checkGratuity));
                }
            }
            return results;
        }       

        private static CheckGratuity MapCheckGratuity(CheckGratuityDto checkGratuity)
        {
            // Unlike the check's child collections, a null tax list becomes an empty list rather
            // than staying unset, so this mapper never leaves CheckGratuityTaxes null.
            return new CheckGratuity
            {
                ApplyAmount = checkGratuity.ApplyAmount,
                CheckGratuityId = checkGratuity.CheckGratuityId,
                CheckGratuityTaxes = checkGratuity.CheckGratuityTaxes == null ? new List<CheckGratuityTax>() : MapCheckGratuityTaxes(checkGratuity.CheckGratuityTaxes),
                CheckId = checkGratuity.CheckId,
                GratuityAmount = checkGratuity.GratuityAmount,
                GratuityId = checkGratuity.GratuityId,
                GratuityTaxAmount = checkGratuity.GratuityTaxAmount,
                IsTaxable = checkGratuity.IsTaxable,
                TaxExempt = checkGratuity.TaxExempt,
                Name = checkGratuity.Name,
                TotalGratuityAmount = checkGratuity.TotalGratuityAmount
            };
        }

        /// <summary>
        /// Uses the same null-dropping loop as for gratuities, applied to each gratuity's taxes.
        /// </summary>
        private static List<CheckGratuityTax> MapCheckGratuityTaxes(
                IEnumerable<Renrotec.DAL.DTO.Payments.CheckGratuityTax> checkGratuityTaxes)
        {
            var results = new List<CheckGratuityTax>();
            foreach (var checkGratuityTax in checkGratuityTaxes)
            {
                if (checkGratuityTax != null)
                {
                    results.Add(MapCheckGratuityTax(checkGratuityTax));
                }
            }
            return results;
        }

        /// <summary>
        /// Forgiven and owed amounts are copied as they are; no tax arithmetic happens during
        /// mapping.
        /// </summary>
        private static CheckGratuityTax MapCheckGratuityTax(CheckGratuityTaxDto checkGratuityTax)
        {
            return new CheckGratuityTax
            { 
                CheckGratuityTaxId = checkGratuityTax.CheckGratuityTaxId,
                Forgiven = checkGratuityTax.Forgiven,
                Owed = checkGratuityTax.Owed,
                Tax = checkGratuityTax.Tax,
                TaxId = checkGratuityTax.TaxId
            };
        }

        /// <summary>
        /// Null receipts are dropped and each remaining one goes through MapReceipt, the mapper
        /// also used for a payment's receipt.
        /// </summary>
        private static List<Receipt> MapReceipts(IEnumerable<ReceiptInfo> receipts)
        {
            var results = new List<Receipt>();
            foreach (var receipt in receipts)
            {
                if (receipt != null)
                {
                    results.Add(MapReceipt(receipt));
                }
            }
            return results;
        }

        /// <summary>
        /// Walks the items in order with no null test, so a null entry throws
        /// NullReferenceException. Quantity, prices and tax are copied as they are, not recomputed.
        /// </summary>
        private static List<OrderItem> MapOrderItems(List<OrderItemDto> orderItems)
        {
            List<OrderItem> results = new List<OrderItem>();
            // The source list is only read; each item becomes a new OrderItem in results.
            foreach (var orderItem in orderItems)
            {
                // Four enum fields here go through MapEnum and SentForPrepOn through
                // ToDateTimeOffsetSafely. ParentOrderItemId is copied as an id, so links between
                // items stay as ids within this flat list and are not turned into nested objects.
                var orderItemMapping = new OrderItem
                    {
                        AdjustedPrice = orderItem.AdjustedPrice,
                        AreaId = orderItem.AreaId,
                        BasePrice = orderItem.BasePrice,
                        CoverCount = orderItem.CoverCount,
                        DayPartId = orderItem.DayPartId,
                        DisplayName = orderItem.DisplayName,
                        ExtendedPrice = orderItem.ExtendedPrice,
                        FavoriteMenuItemId = orderItem.FavoriteMenuItemId,
                        GuestName = orderItem.GuestName,
                        IsRefill = orderItem.IsRefill,
                        IsTaxable = orderItem.IsTaxable,
                        TaxExempt = orderItem.TaxExempt,
                        IsZeroValue = orderItem.IsZeroValue,
                        KitchenPriorityLevel = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.OrderItems.KitchenPriority>(orderItem.KitchenPriorityLevel),
                        MenuId = orderItem.MenuId,
                        MenuItemCategoryId = orderItem.MenuItemCategoryId,
                        MenuItemId = orderItem.MenuItemId,
                        MenuItemType = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.MenuItems.MenuItemType>(orderItem.MenuItemType),
                        MiscItemAmount = orderItem.MiscItemAmount,
                        NumberOfPlacements = orderItem.NumberOfPlacements,                        
                        OwnerId = orderItem.OwnerId,
                        OrderItemId = orderItem.OrderItemId,
                        OrderType = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.Orders.OrderType>(orderItem.OrderType),
                        OrderedBy = orderItem.OrderedBy,
                        OriginalMenuItemId = orderItem.OriginalMenuItemId,
                        ParentOrderItemId = orderItem.ParentOrderItemId,
                        Price = orderItem.Price,
                        PricingOverrideId = orderItem.PricingOverrideId,
                        PrintCount = orderItem.PrintCount,
                        Quantity = orderItem.Quantity,
                        SentForPrepOn = orderItem.SentForPrepOn.ToDateTimeOffsetSafely(),
                        SubmittedBy = orderItem.SubmittedBy,
                        Tax = orderItem.Tax,
                        TaxablePrice = orderItem.TaxablePrice,
                        TransactionType = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.Orders.OrderTransactionType>(orderItem.TransactionType)
                    };

                // Each optional child is attached only when present; an absent one leaves the
                // property as OrderItem initializes it.
                if (orderItem.Components != null)
                {
                    orderItemMapping.Components = MapComponents(orderItem.Components);
                }
                if (orderItem.ExpediteDetails != null)
                {
                    orderItemMapping.ExpediteDetails = MapExpediteDetails(orderItem.ExpediteDetails);
                }
                if (orderItem.GiftCardTransaction != null)
                {
                    orderItemMapping.GiftCardTransaction = MapGiftCardTransaction(orderItem.GiftCardTransaction);
                }
                if (orderItem.OrderItemAdjustments != null)
                {
                    orderItemMapping.OrderItemAdjustments = MapOrderAdjustments(orderItem.OrderItemAdjustments);
                }
                if (orderItem.ServingOptions != null)
                {
                    // Item serving options and component serving options share
                    // MapOrderItemServingOptions, so both produce the same shape.
                    orderItemMapping.ServingOptions = MapOrderItemServingOptions(orderItem.ServingOptions);
                }
                if (orderItem.Taxes != null)
                {
                    orderItemMapping.Taxes = MapTaxes(orderItem.Taxes);
                }

                // The item is added only after all its children are attached, and results keeps
                // the source order.
                results.Add(orderItemMapping);
            }
            return results;
        }  

        /// <summary>
        /// Maps the request time and user, then maps the reason only when one is present.
        /// </summary>
        private static ExpediteDetails MapExpediteDetails(ExpediteDetailsDto expediteDetails)
        {
            var expediteDetailsMapping = new ExpediteDetails
            {
                RequestedOn = expediteDetails.RequestedOn.ToDateTimeOffsetSafely(),
                UserId = expediteDetails.UserId
            };

            // A missing reason leaves ExpediteReason unset instead of creating an empty reason.
            if (expediteDetails.ExpediteReason != null)
            {
                expediteDetailsMapping.ExpediteReason = MapExpediteReason(expediteDetails.ExpediteReason);
            }

            return expediteDetailsMapping;
        }

        /// <summary>
        /// Copies the reason's id and description; called only from MapExpediteDetails, after a
        /// null test.
        /// </summary>
        private static ExpediteReason MapExpediteReason(ExpediteReasonDto expediteReason)
        {
            return new ExpediteReason
            {
                Description = expediteReason.Description,
                ExpediteReasonId = expediteReason.ExpediteReasonId
            };
        }

        /// <summary>
        /// Components are not null-filtered, so a null entry throws NullReferenceException.
        /// PlacementLocation goes through MapEnum.
        /// </summary>
        private static List<OrderItemComponent> MapComponents(IEnumerable<OrderItemComponentDto> components)
        {
            var results = new List<OrderItemComponent>();
            foreach (var component in components)
            {
                var componentMapping = new OrderItemComponent
                        {
                            ComponentId = component.ComponentId,
                            Name = component.Name,
                            OrderItemComponentId = component.OrderItemComponentId,
                            PlacementLocation = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.OrderItems.PlacementLocationTag>(component.PlacementLocation),
                            Price = component.Price,
                            PricingOverrideId = component.PricingOverrideId,
                            Tax = component.Tax,
                            CoverCount = component.CoverCount,
                            ExternalCode = component.ExternalCode
                        };
                // A component's serving options are optional and, when present, use the same
                // mapper as an order item's serving options.
                if (component.MenuItemComponentServingOptions != null)
                {
                    componentMapping.MenuItemComponentServingOptions =
                            MapOrderItemServingOptions(component.MenuItemComponentServingOptions);
                }

                results.Add(componentMapping);
            }
            return results;
        }

        /// <summary>
        /// Copies id, price, override and tax for each option. There is no null test on entries, so
        /// a null one throws; an empty input gives an empty list.
        /// </summary>
        private static List<OrderItemServingOption> MapOrderItemServingOptions(IEnumerable<OrderItemServingOptionDto> menuItemComponentServingOptions)
        {
            List<OrderItemServingOption> results = new List<OrderItemServingOption>();
            foreach (var servingOption in menuItemComponentServingOptions)
            {
                var servingOptionMapping = new OrderItemServingOption
                        {
                            OrderItemServingOptionId = servingOption.OrderItemServingOptionId,
                            Price = servingOption.Price,
                            PricingOverrideId = servingOption.PricingOverrideId,
                            ServingOptionId = servingOption.ServingOptionId,
                            Tax = servingOption.Tax
                        };
                results.Add(servingOptionMapping);
            }
            return results;
        }

        /// <summary>
        /// Serves both check adjustments and item adjustments. OrderItemId and CheckId are copied
        /// as found, so the source data decides which of them is set. Null entries are not skipped.
        /// </summary>
        private static List<OrderAdjustment> MapOrderAdjustments(IEnumerable<OrderAdjustmentDto> checkAdjustments)
        {
            var results = new List<OrderAdjustment>();
            foreach (var orderAdjustment in checkAdjustments)
            {
                var orderAdjustmentMapping = new OrderAdjustment
                    {
                        AdjustedOn = orderAdjustment.AdjustedOn.ToDateTimeOffsetSafely(),
                        AdjustmentAmount = orderAdjustment.AdjustmentAmount,
                        AdjustmentId = orderAdjustment.AdjustmentId,
                        AdjustmentReasonDescription = orderAdjustment.AdjustmentReasonDescription,
                        AdjustmentReasonId = orderAdjustment.AdjustmentReasonId,
                        AppliedAdjustmentAmount = orderAdjustment.AppliedAdjustmentAmount,
                        CheckId = orderAdjustment.CheckId,
                        ExtendedAppliedAdjustmentAmount = orderAdjustment.ExtendedAppliedAdjustmentAmount,
                        IsPercentage = orderAdjustment.IsPercentage,
                        IsTaxable = orderAdjustment.IsTaxable,
                        TaxExempt = orderAdjustment.TaxExempt,
                        OrderItemId = orderAdjustment.OrderItemId,
                        ProgramId = orderAdjustment.ProgramId,
                        Quantity = orderAdjustment.Quantity,
                        UserId = orderAdjustment.UserId
                    };
                // An adjustment may carry a gift card transaction, which is mapped by the routine
                // order items use.
                if (orderAdjustment.GiftCardTransaction != null)
                {
                    orderAdjustmentMapping.GiftCardTransaction = MapGiftCardTransaction(orderAdjustment.GiftCardTransaction);
                }
                results.Add(orderAdjustmentMapping);
            }

            return results;
        }

        /// <summary>
        /// Tax lines are copied one-for-one, with no filtering or totals; null entries throw.
        /// </summary>
        private static List<OrderItemTax> MapTaxes(IEnumerable<OrderItemTaxDto> taxes)
        {
            var results = new List<OrderItemTax>();
            foreach (var tax in taxes)
            {
                var taxMapping = new OrderItemTax
                    {
                        TaxId = tax.TaxId,
                        Forgiven = tax.Forgiven,
                        OrderItemTaxId = tax.OrderItemTaxId,
                        Owed = tax.Owed,
                        Tax = tax.Tax
                    };
                results.Add(taxMapping);
            }

            return results;
        }

        /// <summary>
        /// Shared by order items and adjustments. The two enum fields go through MapEnum, and the
        /// card itself is mapped only when present.
        /// </summary>
        private static GiftCardTransaction MapGiftCardTransaction(GiftCardTransactionDto giftCardTransaction)
        {
            var giftCardTransactionMapping = new GiftCardTransaction
                {
                    AdjustmentId = giftCardTransaction.AdjustmentId,
                    ApprovedAmount = giftCardTransaction.ApprovedAmount,
                    AuthorizationCode = giftCardTransaction.AuthorizationCode,
                    CheckId = giftCardTransaction.CheckId,
                    RequestedAmount = giftCardTransaction.RequestedAmount,
                    TransactionDateTime = giftCardTransaction.TransactionDateTime.ToDateTimeOffsetSafely(),
                    TransactionId = giftCardTransaction.TransactionId,
                    TransactionNumber = giftCardTransaction.TransactionNumber,
                    TransactionStatus = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards.GiftCardTransactionState>(giftCardTransaction.TransactionStatus),
                    TransactionType = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards.GiftCardTransactionType>(giftCardTransaction.TransactionType)
                };
            // Without card info the transaction is still returned, with GiftCardInfo left unset.
            if (giftCardTransaction.GiftCardInfo != null)
            {
                giftCardTransactionMapping.GiftCardInfo = MapGiftCard(giftCardTransaction.GiftCardInfo);
            }

            return giftCardTransactionMapping;
        }

        /// <summary>
        /// CardStatus, EnteredHow and Type go through MapEnum; the balance and card number are
        /// copied unchanged.
        /// </summary>
        private static GiftCard MapGiftCard(GiftCardInfo giftCard)
        {
            var giftCardInfoMapping = new GiftCard
                {
                    Balance = giftCard.Balance,
                    CardNumber = giftCard.CardNumber,
                    CardStatus = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.DataCards.CardState>(giftCard.CardStatus),
                    EnteredHow = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.DataCards.EntryType>(giftCard.EnteredHow),
                    ExpirationMonth = giftCard.ExpirationMonth,
                    ExpirationYear = giftCard.ExpirationYear,
                    GiftCardId = giftCard.GiftCardId,
                    PaymentOptionId = giftCard.PaymentOptionId,
                    PinCode = giftCard.PinCode,
                    ProgramExternalCode = giftCard.ProgramExternalCode,
                    Type = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards.GiftCardType>(giftCard.Type)
                };
            // Swipe data reuses the payment-card swipe mapper, so gift cards and payment cards
            // produce the same swipe shape.
            if (giftCard.CardSwipeInfo != null)
            {
                giftCardInfoMapping.CardSwipeInfo = MapPaymentCardSwipe(giftCard.CardSwipeInfo);
            }

            return giftCardInfoMapping;
        }

        /// <summary>
        /// Builds each payment in two passes. MapPayment first fills every field, partly from the
        /// Get* methods; then, when PaymentId is not Guid.Empty, nine of those fields are
        /// overwritten with the raw properties. Null entries are not skipped.
        /// </summary>
        private static List<Payment> MapPayments(IEnumerable<PaymentDto> payments)
        {
            var results = new List<Payment>();
            foreach (var py in payments)
            {
                // MapPayment also attaches at most one offline recovered payment, so that part is
                // handled before the overrides below.
                var pymentMapping = MapPayment(py);
                // Example: a payment with a real PaymentId ends with py.Amount as stored, while
                // one whose PaymentId is Guid.Empty keeps whatever GetAmount returned inside
                // MapPayment. TransactionTimestamp and BusinessDate are reassigned from the same
                // expressions MapPayment used.
                if (py.PaymentId != Guid.Empty)
                {
                    pymentMapping.Amount = py.Amount;
                    pymentMapping.Notes = py.Notes;
                    pymentMapping.PaymentId = py.PaymentId;
                    pymentMapping.PaymentType = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.Payments.PaymentType>(py.PaymentType);
                    pymentMapping.TransactionTimestamp = py.TransactionTimestamp.ToDateTimeOffsetSafely();
                    pymentMapping.UserId = py.UserId;
                    pymentMapping.BusinessDate = py.BusinessDate.ToDateTimeOffsetSafely();
                    pymentMapping.PaymentNumber = py.PaymentNumber;
                    pymentMapping.DeviceId = py.DeviceId;                    
                }
                // Card details, reason and receipt are attached only here, not in MapPayment.
                // Payments mapped through the public MapPayment, including offline recovered ones,
                // therefore lack them.
                if (py.CardDetails != null)
                {
                    pymentMapping.CardDetails = Checks.MapPaymentCard(py.CardDetails);                    
                }
                if (py.Reason != null)
                {
                    pymentMapping.Reason = Checks.MapPaymentReason(py.Reason);
                }
                if (py.ReceiptInfo != null)
                {
                    pymentMapping.ReceiptInfo = MapReceipt(py.ReceiptInfo);
                }

                // Results keep the input order of payments.
                results.Add(pymentMapping);
            }
            return results;
        }

        /// <summary>
        /// Maps a Renrotec Payment to a CyvoFen Payment.
        /// </summary>
        /// <param name="py">The Renrotec Payment to map.</param>
        /// <returns>The new CyvoFen Payment.</returns>
        public static Payment MapPayment(PaymentDto py)
        {
            // Public entry point for a single payment. It fills the scalar fields and at most one
            // offline recovered payment, and leaves CardDetails, Reason and ReceiptInfo to
            // MapPayments. Nine fields come from the Get* methods, and MapPayments may later
            // replace them with raw properties.
            Payment newPayment = new Payment 
                { 
                    PaymentId = py.GetPaymentId(),
                    Amount = py.GetAmount(),
                    Notes = py.GetNotes(),                    
                    PaymentType = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.Payments.PaymentType>(py.GetPaymentType()),
                    TransactionTimestamp = py.TransactionTimestamp.ToDateTimeOffsetSafely(),
                    UserId = py.GetUserId(),
                    BusinessDate = py.BusinessDate.ToDateTimeOffsetSafely(),
                    PaymentNumber = py.GetPaymentNumber(),
                    DeviceId = py.GetDeviceId(),
                    ApprovalCode = py.ApprovalCode,
                    AuthorizationMessage = py.AuthorizationMessage,
                    ChangeDue = py.ChangeDue,
                    CheckId = py.CheckId,
                    CheckNumber = py.CheckNumber,
                    InsertionOrder = py.InsertionOrder,
                    ParentPaymentId = py.ParentPaymentId,
                    PaymentOptionId = py.PaymentOptionId,
                    PaymentStatus = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.Payments.AuthorizationStatus>(py.PaymentStatus),
                    PreviousTransactionStatus = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.Payments.TransactionState>(py.PreviousTransactionStatus),
                    ProcessedBy = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.Payments.ProcessedByType>(py.ProcessedBy),
                    ReferenceCode = py.ReferenceCode,
                    SessionId = py.SessionId,
                    SequenceNumber = py.SequenceNumber,
                    Tender = py.Tender,
                    TipAmount = py.TipAmount,
                    TransactionStatus = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.Payments.TransactionState>(py.TransactionStatus),
                    TransactionType = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.Payments.TransactionType>(py.TransactionType),
                    VaultReferenceId = py.VaultReferenceId,
                    Voided = py.Voided,
                    Offline = py.Offline
                };

            // Add the Offline Recovered Payment
            if (py.OfflineRecoveredPayment != null && py.OfflineRecoveredPayment.OfflineRecoveredPayment == null)
            {
                // The recursive call is made only when the recovered payment has no recovered
                // payment of its own, so recursion stops after one level. Example: if A recovers B
                // and B recovers nothing, B is mapped into A; if B itself recovers C, A's
                // OfflineRecoveredPayment is left unset instead of holding a partial chain.
                newPayment.OfflineRecoveredPayment = Checks.MapPayment(py.OfflineRecoveredPayment);
            }

            return newPayment;
        }

        /// <summary>
        /// Shared by a check's receipt list and a payment's single receipt. DestinationType goes
        /// through MapEnum; the other fields are copied as they are.
        /// </summary>
        private static Receipt MapReceipt(ReceiptInfo receiptInfo)
        {
            return new Receipt
            {
                ApprovalCode = receiptInfo.ApprovalCode,
                CheckId = receiptInfo.CheckId,
                DestinationType = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.Receipts.ReceiptDestinationType>(receiptInfo.DestinationType),
                EmailAddress = receiptInfo.EmailAddress,
                Memo = receiptInfo.Memo,
                PaymentId = receiptInfo.PaymentId,
                ReferenceCode = receiptInfo.ReferenceCode,
                SignatureImage = receiptInfo.SignatureImage
            };
        }       

        /// <summary>
        /// Copies the reason's id and description; called only when a payment's Reason is non-null.
        /// </summary>
        private static PaymentReason MapPaymentReason(PaymentReasonDto reason)
        {
            return new PaymentReason
                {
                    Description = reason.Description,
                    PaymentReasonId = reason.PaymentReasonId
                };
        }

        /// <summary>
        /// Swipe and card-on-file data are mapped inline and set to null explicitly when absent,
        /// whereas the other mappers leave such properties untouched.
        /// </summary>
        private static PaymentCard MapPaymentCard(PaymentCardDto cardDetails)
        {
            return new PaymentCard
                {
                    Address = cardDetails.Address,
                    Balance = cardDetails.Balance,
                    CardBrand = cardDetails.CardBrand,
                    CardNumber = cardDetails.CardNumber,
                    CardVerification = cardDetails.CardVerification,
                    City = cardDetails.City,
                    EnteredHow = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.DataCards.EntryType>(cardDetails.EnteredHow),
                    Expiration = cardDetails.Expiration,
                    ExpirationMonth = cardDetails.ExpirationMonth,
                    ExpirationYear = cardDetails.ExpirationYear,
                    FirstName = cardDetails.FirstName,
                    LastName = cardDetails.LastName,
                    PayCardType = MapEnum<CyvoFen.Reporting.BI.DTO.Sales.DataCards.CardType>(cardDetails.PayCardType),
                    SignatureImage = cardDetails.SignatureImage,
                    State = cardDetails.State,
                    ZipCode = cardDetails.ZipCode,
                    CardSwipeInfo = cardDetails.CardSwipeInfo != null
                            ? MapPaymentCardSwipe(cardDetails.CardSwipeInfo)
                            : null,
                    CreditCardFileInfo = cardDetails.CreditCardFileInfo != null
                            ? MapCreditCardFile(cardDetails.CreditCardFileInfo)
                            : null
                }; 
        }

        /// <summary>
        /// The three file timestamps go through ToDateTimeOffsetSafely; every other field is copied
        /// as it is.
        /// </summary>
        private static CreditCardFile MapCreditCardFile(CreditCardFileInfo creditCardFileInfo)
        {
            return new CreditCardFile
                {
                    CardBrand = creditCardFileInfo.CardBrand,
                    CardNumber = creditCardFileInfo.CardNumber,
                    CreditCardFileId = creditCardFileInfo.CreditCardFileId,
                    ExpirationMonth = creditCardFileInfo.ExpirationMonth,
                    ExpirationYear = creditCardFileInfo.ExpirationYear,
                    FirstName = creditCardFileInfo.FirstName,
                    FileCreatedOn = creditCardFileInfo.FileCreatedOn.ToDateTimeOffsetSafely(),
                    FileDeletedOn = creditCardFileInfo.FileDeletedOn.ToDateTimeOffsetSafely(),
                    FileValidUntil = creditCardFileInfo.FileValidUntil.ToDateTimeOffsetSafely(),
                    LastName = creditCardFileInfo.LastName,
                    OwnerId = creditCardFileInfo.OwnerId,
                    PayerId = creditCardFileInfo.PayerId,
                    Span = creditCardFileInfo.Span
                };
        }

        /// <summary>
        /// The encrypted track fields and KSN are copied unchanged; nothing here decrypts or
        /// inspects them.
        /// </summary>
        private static PaymentCardSwipe MapPaymentCardSwipe(PaymentCardSwipeInfo cardSwipeInfo)
        {
            return new PaymentCardSwipe
                {
                    DeviceSerialNumber = cardSwipeInfo.DeviceSerialNumber,
                    EncryptedMP = cardSwipeInfo.EncryptedMP,
                    EncryptedTrack1 = cardSwipeInfo.EncryptedTrack1,
                    EncryptedTrack2 = cardSwipeInfo.EncryptedTrack2,
                    EncryptedTrack3 = cardSwipeInfo.EncryptedTrack3,
                    KSN = cardSwipeInfo.KSN,
                    MPStatus = cardSwipeInfo.MPStatus
                };
        }
    }
}
