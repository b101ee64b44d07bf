/*
 * Recomputes an order check's prices, adjustments, taxes and gratuities in place. Recalculate
 * first walks each order item. Each non-exempt adjustment is priced against the item's current
 * adjusted price, and the item's extended, adjusted and taxable prices and tax amounts are rebuilt
 * after every one, so percentage adjustments compound. Check subtotals are then summed from the
 * items. Gratuities come last: net-based ones read ExtendedSubTotal, and gross-based ones use a
 * sales figure from OrderItemProcessor. Adjustment-reason and gratuity definitions come through
 * two lookups, either injected or wrapped around an OrderEntryConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Taxes;
using CyvoFen.OrderEntry.CalculationEngine.Lookups;
using CyvoFen.OrderEntry.CalculationEngine.Mappings;
using CyvoFen.Reporting.BI.Classes;
using CyvoFen.Toolbox;


namespace CyvoFen.OrderEntry.CalculationEngine
{
    using AdjustmentReason = Renrotec.DAL.DTO.AdjustmentReason;
    using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
    using Gratuity = Renrotec.DAL.DTO.Configuration.Gratuity;

    public class CheckCalculationHandler
    {
        /// <summary>
        /// Supplies adjustment reason definitions: their type decides how each adjustment is
        /// priced, and the Discount-type ids feed the gross sales figure.
        /// </summary>
        private readonly ILookup<AdjustmentReason> _adjustmentReasonLookup;
        private readonly ILookup<Gratuity> _gratuityDefinitionLookup;

        /// <summary>
        /// The wrapper lambdas read configuration.Definitions on every call, so each lookup sees
        /// the dictionaries as they are at that moment; an id missing from a dictionary yields the
        /// default value.
        /// </summary>
        public CheckCalculationHandler(OrderEntryConfiguration configuration)
            : this(
                new LookupWrapper<AdjustmentReason>(() => configuration.Definitions.AdjustmentReasons.Values.ToList(),
                    id => configuration.Definitions.AdjustmentReasons.GetValueOrDefault(id)),
                new LookupWrapper<Gratuity>(() => configuration.Definitions.Gratuities.Values.ToList(),
                    id => configuration.Definitions.Gratuities.GetValueOrDefault(id)))
        {}

        public CheckCalculationHandler(ILookup<AdjustmentReason> adjustmentReasonLookup, ILookup<Gratuity> gratuityDefinitionLookup)
        {
            _adjustmentReasonLookup = adjustmentReasonLookup;
            _gratuityDefinitionLookup = gratuityDefinitionLookup;
        }

        /// <summary>
        /// Items go first because SubTotal and ExtendedSubTotal need every item's ExtendedPrice
        /// current, and gratuities need those subtotals.
        /// </summary>
        public void Recalculate(Check check)
        {
            foreach (var orderItem in check.GetOrderItemList())
            {
                CalculateOrderItems(orderItem);
            }

            // SubTotal rounds each line's unadjusted Price times Quantity to cents before summing,
            // while ExtendedSubTotal sums the already rounded post-adjustment ExtendedPrice
            // values.
            check.SubTotal = check.GetOrderItemList().Sum(oi => Math.Round(oi.Price*oi.Quantity, 2));
            check.ExtendedItemSubTotal = check.SubTotal;
            check.ExtendedSubTotal = check.GetOrderItemList().Sum(oi => oi.ExtendedPrice);
            // With no check gratuities the gross sales figure is never built.
            if (!check.CheckGratuities.IsNullOrEmpty())
            {
                CalculateCheckGratuities(check);
            }
        }
        
        private void CalculateOrderItems(OrderItem orderItem)
        {
            bool hasAdjustments = false;
            orderItem.AdjustedPrice = orderItem.Price;
            orderItem.TaxablePrice = orderItem.Price;
            
            if (orderItem.OrderItemAdjustments != null)
            {
                // Null entries are dropped so the TaxExempt filters below can read every element.
                orderItem.OrderItemAdjustments = orderItem.OrderItemAdjustments.Where(oia => oia != null).ToList();
            }
            else
            {
                orderItem.OrderItemAdjustments = new List<OrderAdjustment>();
            }

            // A null OrderItemAdjustments is replaced by an empty list above. Amounts are zeroed
            // first so the running sums in CalculateOrderItemValues
            // never see stale values from an earlier pass.
            orderItem.OrderItemAdjustments.Where(oia => !oia.TaxExempt).ToList().ForEach(oia =>
            {
                oia.AppliedAdjustmentAmount = decimal.Zero;
                oia.ExtendedAppliedAdjustmentAmount = decimal.Zero;
            });

            // Each pass recomputes AdjustedPrice, so the next percentage adjustment works on what
            // the earlier ones left: Price 10 and Quantity 2 with two 10% adjustments give 2.00,
            // then AdjustedPrice 9 and a second amount of 1.80.
            foreach (var orderItemAdjustment in orderItem.OrderItemAdjustments.Where(oia => !oia.TaxExempt))
            {
                CalculateOrderItemAdjustments(orderItemAdjustment, orderItem);
                CalculateOrderItemValues(orderItem);
                hasAdjustments = true;
            }

            // Items with no non-exempt adjustment still need their extended, taxable and tax
            // values set once.
            if (!hasAdjustments)
            {
                CalculateOrderItemValues(orderItem);
            }
        }

        private void CalculateOrderItemAdjustments(OrderAdjustment orderAdjustment, OrderItem parentOrderItem)
        {
            // An id unknown to the lookup comes back as Exclude, so such an adjustment contributes
            // nothing.
            var adjustmentReasonType = GetAdjustmentReasonType(orderAdjustment.AdjustmentReasonId);
            // A zero adjustment quantity is stored as 1; the amounts below do not use it.
            if (orderAdjustment.Quantity == 0)
            {
                orderAdjustment.Quantity = 1;
            }

            if (adjustmentReasonType == AdjustmentType.Exclude)
            {
                orderAdjustment.AppliedAdjustmentAmount = decimal.Zero;
                orderAdjustment.ExtendedAppliedAdjustmentAmount = decimal.Zero;
                return;
            }

            // Discount and Free reasons remove the whole adjusted line value, whatever amount was
            // entered, by forcing a 100 percent adjustment.
            if (adjustmentReasonType == AdjustmentType.Discount || adjustmentReasonType == AdjustmentType.Free)
            {
                orderAdjustment.IsPercentage = true;
                orderAdjustment.AdjustmentAmount = 100;
            }

            if (orderAdjustment.IsPercentage)
            {
                // Unrounded percentage of the current adjusted line value: AdjustedPrice 4.50,
                // Quantity 3 and 15 percent give 2.025, stored extended as 2.02 because Math.Round
                // sends a midpoint to the even digit.
                orderAdjustment.AppliedAdjustmentAmount = (parentOrderItem.AdjustedPrice*parentOrderItem.Quantity)*
                                                   (orderAdjustment.AdjustmentAmount.Value/100m);
                orderAdjustment.ExtendedAppliedAdjustmentAmount = Math.Round(orderAdjustment.AppliedAdjustmentAmount, 2);
                return;
            }

            // A fixed amount applies once to the line, not per unit; with no amount both values
            // stay at the zero set before the loop.
            if (orderAdjustment.AdjustmentAmount.HasValue)
            {
                orderAdjustment.AppliedAdjustmentAmount = orderAdjustment.AdjustmentAmount.Value;
                orderAdjustment.ExtendedAppliedAdjustmentAmount = orderAdjustment.AdjustmentAmount.Value;
            }
        }

        private void CalculateCheckGratuities(Check check)
        {
            // The gross sales base is built once and shared by every gratuity.
            decimal grossSubTotal = GetGrossSaleAmount(check);

            foreach (var checkGratuity in check.CheckGratuities)
            {
                var gratuityDefinition = _gratuityDefinitionLookup.SelectById(checkGratuity.GratuityId);
                // An unknown gratuity on a new check is zeroed; on any other transaction type its
                // stored amounts are left untouched.
                if (gratuityDefinition == null && check.TransactionType == Renrotec.DAL.DTO.CheckTransactionType.NewCheck)
                {
                    checkGratuity.GratuityAmount = decimal.Zero;
                    checkGratuity.TotalGratuityAmount = decimal.Zero;
                    checkGratuity.GratuityTaxAmount = decimal.Zero;
                    continue;
                }

                if (gratuityDefinition == null)
                {
                    continue;
                }

                var baseAmount = grossSubTotal;
                if (gratuityDefinition.IsBasedOnNetSales == true)
                {
                    baseAmount = check.ExtendedSubTotal;
                }

                // User-definable gratuities take the amount entered on the check, others the
                // configured one.
                var gratuityAmount = gratuityDefinition.AllowUserDefinableAmount ? checkGratuity.ApplyAmount : gratuityDefinition.Amount;
                if (gratuityDefinition.IsPercentage == true)
                {
                    // The base is multiplied by the amount as stored, without dividing by 100,
                    // then rounded to cents: base 50.00 with amount 0.18 gives 9.00.
                    checkGratuity.GratuityAmount = Math.Round(baseAmount*gratuityAmount, 2);
                    continue;
                }
                 
                // Fixed gratuities are stored unrounded; only GratuityAmount is set,
                // TotalGratuityAmount and GratuityTaxAmount keep their values.
                checkGratuity.GratuityAmount = gratuityAmount;
            }
        }
        
        private decimal GetGrossSaleAmount(Check check)
        {
            // Only reasons of type Discount are passed on; with no lookup or no reasons the
            // processor gets an empty list.
            var adjustmentReasons = new List<Guid>();
            if (_adjustmentReasonLookup != null && _adjustmentReasonLookup.SelectAll().Count > 0)
            {
                adjustmentReasons = _adjustmentReasonLookup.SelectAll()
                    .Where(o => o.AdjustmentType == AdjustmentType.Discount)
                    .ToList()
                    .Select(adjustmentReason => adjustmentReason.AdjustmentReasonId)
                    .ToList();
            }

            var orderProcessor = new OrderItemProcessor(adjustmentReasons);
            orderProcessor.AddOrderItems(check.MapCheck().OrderItems);

            // The result is the processor's Sales total over the order items produced by MapCheck.
            return orderProcessor.Sales;
        }

        private void CalculateOrderItemValues(OrderItem orderItem)
        {
            // The unrounded line value minus the non-exempt adjustments' rounded extended amounts
            // is kept unrounded in ExtendedAdjustedPrice and rounded only in ExtendedPrice.
            var price = orderItem.Price*orderItem.Quantity;
            var totalAdjustmentAmount = price - orderItem.OrderItemAdjustments.Where(oia => !oia.TaxExempt).
                                                    Sum(oia => oia.ExtendedAppliedAdjustmentAmount);

            orderItem.ExtendedAdjustedPrice = totalAdjustmentAmount;
            // Zero quantity gives AdjustedPrice zero instead of dividing by zero.
            orderItem.AdjustedPrice = orderItem.Quantity == 0 ? decimal.Zero : totalAdjustmentAmount/orderItem.Quantity;
            orderItem.ExtendedPrice = Math.Round(totalAdjustmentAmount, 2);
            decimal taxablePrice = decimal.Zero;
            // Non-taxable and zero-value items get a TaxablePrice of zero; only adjustments marked
            // IsTaxable reduce the taxable base.
            if (orderItem.IsTaxable && !orderItem.IsZeroValue)
            {
                decimal totalTaxableAdjustmentAmount = orderItem.OrderItemAdjustments.Where(oia => oia.IsTaxable && !oia.TaxExempt).
                        Sum(oia => oia.ExtendedAppliedAdjustmentAmount);

                taxablePrice = price - totalTaxableAdjustmentAmount;

                // A negative product means the taxable value crossed zero against the sign of
                // price, so it is clamped: price 10 with 12 of taxable adjustments gives -2,
                // stored as 0.
                if (taxablePrice*price < decimal.Zero)
                {
                    taxablePrice = decimal.Zero;
                }
            }

            orderItem.TaxablePrice = taxablePrice;

            RecalculateTax(orderItem);
        }

        private void RecalculateTax(OrderItem orderItem)
        {
            // Items without a tax list keep their current Tax total.
            if (orderItem?.Taxes == null) return;

            foreach (var orderItemTax in orderItem.Taxes)
            {
                RecalculateOrderItemTax(orderItem, orderItemTax);
            }

            orderItem.Tax = orderItem.Taxes.Sum(t => t.Tax);
        }
        
        private void RecalculateOrderItemTax(OrderItem orderItem, OrderItemTax orderItemTax)
        {
            decimal taxRate = orderItemTax.TaxRate;
            // Tax is computed per unit then scaled: TaxablePrice 20.00, Quantity 2 and rate 0.0825
            // give 0.825 per unit, rounded half-to-even to 0.82, and 1.64 for the line.
            decimal singleItemTaxablePrice = orderItem.Quantity == 0 ? decimal.Zero : orderItem.TaxablePrice / orderItem.Quantity;
            decimal extendedTaxAmount = GetExtendedTaxAmount(singleItemTaxablePrice, orderItem.Quantity, taxRate);
            // The item's TaxExempt flag travels with the amount; UpdateTaxAmount decides how it is
            // applied.
            orderItemTax.UpdateTaxAmount(extendedTaxAmount, orderItem.TaxExempt);            
        }
        
        private decimal GetExtendedTaxAmount(decimal singleItemTaxablePrice, decimal quantity, decimal taxRate)
        {
            return Math.Round(GetTaxAmount(singleItemTaxablePrice, taxRate) * quantity, 2);
        }

        private decimal GetTaxAmount(decimal taxablePrice, decimal taxRate)
        {
            return Math.Round(taxablePrice*taxRate, 2);
        }

        private AdjustmentType GetAdjustmentReasonType(Guid adjustmentReasonId)
        {
            // Exclude is the fallback when the reason is not found.
            var adjustmentType = AdjustmentType.Exclude;

            //pull from Configuration
            var adjustmentReason = _adjustmentReasonLookup.SelectById(adjustmentReasonId);
            if (adjustmentReason != null)
            {
                adjustmentType = adjustmentReason.AdjustmentType;
            }

            return adjustmentType;
        }

        /// <summary>
        /// Adapts two delegates to ILookup, invoking the delegate afresh on each call.
        /// </summary>
        private class LookupWrapper<T> : ILookup<T>
        {
            private readonly Func<List<T>> _selectAll;
            private readonly Func<Guid, T> _selectById;

            public LookupWrapper(Func<List<T>> selectAll, Func<Guid, T> selectById)
            {
                _selectAll = selectAll;
                _selectById = selectById;
            }

            public List<T> SelectAll()
            {
                return _selectAll();
            }

            public T SelectById(Guid id)
            {
                return _selectById(id);
            }
        }
    }
}
