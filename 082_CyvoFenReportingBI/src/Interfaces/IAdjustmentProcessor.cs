using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Interface;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;

namespace CyvoFen.Reporting.BI.Interfaces
{
    /// <summary>
    /// Totals order adjustments into comps, voids, discounts and refunds, split by taxability and
    /// by revenue or non-revenue.
    /// </summary>
    public interface IAdjustmentProcessor
    {
        /// <summary>
        /// isNonRevenue defaults to false, so an adjustment counts as revenue unless the caller
        /// sets the flag.
        /// </summary>
        void AddOrderAdjustments(List<OrderAdjustment> orderAdjustments, bool isNonRevenue = false);

        /// <summary>
        /// Removes order adjustments, will reverse out the calcs that were made with the original order adjustment
        /// </summary>
        /// <param name="orderAdjustments"></param>
        void RemoveOrderAdjustments(List<OrderAdjustment> orderAdjustments);

        decimal AdjustmentAmountInSales { get; }
        decimal AdjustmentAmountInSalesTaxable { get; }
        decimal AdjustmentAmountInSalesNonTaxable { get; }
        decimal AdjustmentAmountInSalesTaxExempt { get; }
        decimal Comps { get; }
        decimal Voids { get; }
        decimal Discounts { get; }
        decimal Refunds { get; }
        decimal TaxExempt { get; }

        Dictionary<Guid, List<OrderAdjustment>> AdjustmentsByReasonId { get; }

        /// <summary>
        /// Nested map from adjustment type to reason Guid to the applied amount.
        /// </summary>
        Dictionary<AdjustmentType, Dictionary<Guid, decimal>> AppliedAdjustmentAmountByReasonIdByAdjustmentType { get; }


        /// <summary>
        /// Totals Adjustments based on <see cref="AdjustmentType"/>
        /// </summary>
        Dictionary<AdjustmentType, List<OrderAdjustment>> AdjustmentsByAdjustmentType { get; }

        /// <summary>
        /// Totals non-revenue Adjustments based on <see cref="AdjustmentType"/>
        /// </summary>
        Dictionary<AdjustmentType, List<OrderAdjustment>> AdjustmentsNonRevenueByAdjustmentType { get; }

        /// <summary>
        /// Totals revenue Adjustments based on <see cref="AdjustmentType"/>
        /// </summary>
        Dictionary<AdjustmentType, List<OrderAdjustment>> AdjustmentsRevenueByAdjustmentType { get; }


        /// <summary>
        /// Returns the applied amount of the given order adjustments
        /// </summary>
        /// <param name="orderAdjustments"></param>
        /// <returns></returns>
        decimal AppliedAdjustmentAmount(IEnumerable<OrderAdjustment> orderAdjustments);



        /// <summary>
        /// Returns the applied amount of the given order adjustment refunds
        /// </summary>
        /// <param name="orderAdjustments"></param>
        /// <returns></returns>
        decimal AppliedRefundAmount(IEnumerable<OrderAdjustment> orderAdjustments);


        /// <summary>
        /// Returns the adjustments found in the given map under any of the listed adjustment types.
        /// </summary>
        List<OrderAdjustment> AdjustmentsByAdjustmentTypes(Dictionary<AdjustmentType, List<OrderAdjustment>> adjustmentsByAdjustmentType, List<AdjustmentType> adjustmentTypes);

        List<OrderAdjustment> TaxableAdjustments(List<OrderAdjustment> adjustments);

        List<OrderAdjustment> NotTaxableAdjustments(List<OrderAdjustment> adjustments);

        /// <summary>
        /// Taxable and NotTaxable both take ITaxable, so the same test serves adjustments and any
        /// other taxable item.
        /// </summary>
        bool Taxable(ITaxable taxableItem);

        bool NotTaxable(ITaxable taxableItem);
    }
}
