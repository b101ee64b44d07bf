using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.Interfaces;
using CyvoFen.Reporting.BI.Mappings;

namespace CyvoFen.Reporting.BI.Classes
{
    /// <summary>
    /// Process adjustment data that can be used to determine certain values on sales data.
    /// </summary>
    public partial class AdjustmentProcessor : VoidFilter, IAdjustmentProcessor
    {
        //Declarations
        private AdjustmentTypeMapping _adjustmentTypeMapping;
        /// <summary>
        /// Adjustments backing all properties.
        /// </summary>
        private List<OrderAdjustment> _adjustments;

        /// <summary>
        /// Stores adjustments by their AdjustmentReasonId
        /// </summary>
        private Dictionary<Guid, List<OrderAdjustment>> _adjustmentsByReasonId;

        /// <summary>
        /// Adjustments have a type. This collection stores adjustments by type.
        /// </summary>
        private Dictionary<AdjustmentType, List<OrderAdjustment>> _adjustmentsByAdjustmentType;

        /// <summary>
        /// Non-revenue adjustments are stored in this dictionary.
        /// </summary>
        private Dictionary<AdjustmentType, List<OrderAdjustment>> _adjustmentsNonRevenueByAdjustmentType;

        /// <summary>
        /// Adjustment reasons grouped by their adjustment type.
        /// </summary>
        private IReadOnlyDictionary<AdjustmentType, List<Guid>> _adjustmentReasonIdsByAdjustmentType;
        private List<OrderAdjustment> _adjustmentsTaxExempt;
        
        /// <summary>
        /// Non-revenue adjustments, filed when they are added with the non-revenue flag set.
        /// </summary>
        private List<OrderAdjustment> _adjustmentsNonRevenue;

        // Constructors
        public AdjustmentProcessor()
        {
            Initialize();
        }

        public AdjustmentProcessor(IReadOnlyCollection<Guid> adjustmentReasonsIdsNotInGrossSales, IReadOnlyDictionary<AdjustmentType, List<Guid>> adjustmentReasonIdsByAdjustmentType, IReadOnlyCollection<Guid> adjustmentReasonIdsTaxExempt)
            : base(adjustmentReasonsIdsNotInGrossSales, adjustmentReasonIdsTaxExempt)
        {
            Initialize();
            AdjustmentReasonIdsByAdjustmentType = adjustmentReasonIdsByAdjustmentType;
        }

        /// <summary>
        /// Initialize local properties.
        /// </summary>
        private void Initialize()
        {
            //Initialize Mapping Classes...
            _adjustmentTypeMapping = new AdjustmentTypeMapping();

            _adjustmentsByAdjustmentType = new Dictionary<AdjustmentType, List<OrderAdjustment>>();
            _adjustmentsNonRevenueByAdjustmentType = new Dictionary<AdjustmentType, List<OrderAdjustment>>();
            _adjustmentsByReasonId = new Dictionary<Guid, List<OrderAdjustment>>();
            _adjustments = new List<OrderAdjustment>();
            _adjustmentsTaxExempt = new List<OrderAdjustment>();
            _adjustmentsNonRevenue = new List<OrderAdjustment>();
        }

        /// <summary>
        /// Call only after the constructor that sets the reason-by-type lookup; the default
        /// constructor leaves that lookup null, and the loop over its keys would throw.
        /// AdjustmentReasonIdsTaxExempt is likewise expected to come from the base class.
        /// </summary>
        public void AddOrderAdjustments(List<OrderAdjustment> orderAdjustments, bool isNonRevenue = false)
        {
            foreach (var oa in orderAdjustments)
            {
                // The tax-exempt list is deduplicated, so an adjustment passed in twice is
                // counted once in TaxExempt.
                if (AdjustmentReasonIdsTaxExempt.Contains(oa.AdjustmentReasonId) &&
                    !_adjustmentsTaxExempt.Any(a => a.AdjustmentId == oa.AdjustmentId))
                {
                    _adjustmentsTaxExempt.Add(oa);
                }

                // Add to adjustments by reason id.
                if (!_adjustmentsByReasonId.ContainsKey(oa.AdjustmentReasonId))
                {
                    _adjustmentsByReasonId.Add(oa.AdjustmentReasonId, new List<OrderAdjustment>());
                }
                // Reason buckets are deduplicated, like the main and non-revenue lists.
                if (!_adjustmentsByReasonId[oa.AdjustmentReasonId].Any(a => a.AdjustmentId == oa.AdjustmentId))
                {
                    _adjustmentsByReasonId[oa.AdjustmentReasonId].Add(oa);
                }

                // File to non-revenue if the isNonRevenue flag was set to true.
                if (isNonRevenue && !_adjustmentsNonRevenue.Any(a => a.AdjustmentId == oa.AdjustmentId))
                {
                    _adjustmentsNonRevenue.Add(oa);
                }
                
                // If the order adjustment is not already on the list, add it.
                if (!_adjustments.Any(a => a.AdjustmentId == oa.AdjustmentId))
                {
                    _adjustments.Add(oa);
                }

                // Step through adjustments, adding those applicable to the
                // adjustment type lookup.
                foreach (var adjustmentType in _adjustmentReasonIdsByAdjustmentType.Keys)
                {
                    // If we don't have a spot for this reason in the adjustments by
                    // adjustment type lookup, add it.
                    if (!_adjustmentsByAdjustmentType.ContainsKey(adjustmentType))
                    {
                        _adjustmentsByAdjustmentType.Add(adjustmentType, new List<OrderAdjustment>());
                    }

                    // If we don't have a spot for this reason in the non-revenue
                    // adjustments by adjustment type lookup, add it.
                    if (!_adjustmentsNonRevenueByAdjustmentType.ContainsKey(adjustmentType))
                    {
                        _adjustmentsNonRevenueByAdjustmentType.Add(adjustmentType, new List<OrderAdjustment>());
                    }
                    
                    // If this reason is in one of our adjustment reasons by adjustment type lists, add it to that adjustment type lookup.
                    if (_adjustmentReasonIdsByAdjustmentType[adjustmentType].Contains(oa.AdjustmentReasonId) &&
                        !_adjustmentsByAdjustmentType[adjustmentType].Any(a => a.AdjustmentId == oa.AdjustmentId))
                    {
                        // Non-revenue adjustments also go into the main bucket, so revenue views
                        // must subtract them; see GetAdjustmentsRevenueByAdjustmentType.
                        if(isNonRevenue)
                        {
                            _adjustmentsNonRevenueByAdjustmentType[adjustmentType].Add(oa);
                        }
                        _adjustmentsByAdjustmentType[adjustmentType].Add(oa);
                    }
                }

            }
        }

        /// <summary>
        /// Unadjusted, unrefunded adjustment amount.
        /// </summary>
        public decimal AdjustmentAmountInSales { get { return AppliedAdjustmentAmount(FilteredAdjustments(_adjustments)); } }

        /// <summary>
        /// Adjustment amount less non revenue adjustments.
        /// </summary>
        public decimal AdjustmentAmountInSalesRevenue { get { return AdjustmentAmountInSales - AppliedAdjustmentAmount(FilteredAdjustments(_adjustmentsNonRevenue)); } }

        /// <summary>
        /// Sum of adjustments based on filter
        /// </summary>
        public decimal AdjustmentAmountInSalesTaxable { get { return AppliedAdjustmentAmount(FilteredAdjustments(_adjustments, TaxFilter.Taxability.Taxable)); } }

        /// <summary>
        /// Sum of adjustments based on filter.
        /// </summary>
        public decimal AdjustmentAmountInSalesNonTaxable { get { return AppliedAdjustmentAmount(FilteredAdjustments(_adjustments, TaxFilter.Taxability.NotTaxable)); } }

        /// <summary>
        /// Sum of adjustments based on filter.
        /// </summary>
        public decimal AdjustmentAmountInSalesTaxExempt { get { return AppliedAdjustmentAmount(FilteredAdjustments(_adjustments, TaxFilter.Taxability.TaxExempt)); } }

        public decimal AppliedAdjustmentAmount(IEnumerable<OrderAdjustment> orderAdjustments)
        {
            // The input is materialized once because it is enumerated twice below; a lazy filter
            // would otherwise be evaluated twice.
            var olist = orderAdjustments as IList<OrderAdjustment> ?? orderAdjustments.ToList();

            var normal = olist.Where(o => o.ExtendedAppliedAdjustmentAmount == 0).Sum(o => o.AppliedAdjustmentAmount * o.Quantity);
            var extended = olist.Sum(o => o.ExtendedAppliedAdjustmentAmount);

            // ExtendedAppliedAdjustmentAmount is preferred whenever a row's is non-zero; the
            // per-unit amount times quantity is used only as that row's fallback. For example, an
            // extended amount of 0 with per-unit 2.50 and quantity 4 gives 10.00. The choice is
            // made row by row, so the batch total equals the sum of its rows' amounts.
            return extended + normal;
        }

        public decimal AppliedAdjustmentQuantity(IEnumerable<OrderAdjustment> orderAdjustments)
        {
            return (orderAdjustments as IList<OrderAdjustment> ?? orderAdjustments.ToList()).Sum(o => o.Quantity);
        }

        /// <summary>
        /// Refund adjustments are valued as any other adjustment, by the row rule of
        /// AppliedAdjustmentAmount.
        /// </summary>
        public decimal AppliedRefundAmount(IEnumerable<OrderAdjustment> orderAdjustments)
        {
            return AppliedAdjustmentAmount(orderAdjustments);
        }

        /// <summary>
        /// Takes the adjustments back out of every list and lookup AddOrderAdjustments filed them in.
        /// </summary>
        public void RemoveOrderAdjustments(List<OrderAdjustment> orderAdjustments)
        {
            foreach (var oa in orderAdjustments)
            {
                _adjustmentsTaxExempt.RemoveAll(a => a.AdjustmentId == oa.AdjustmentId);
                _adjustmentsNonRevenue.RemoveAll(a => a.AdjustmentId == oa.AdjustmentId);
                _adjustments.RemoveAll(a => a.AdjustmentId == oa.AdjustmentId);

                if (_adjustmentsByReasonId.ContainsKey(oa.AdjustmentReasonId))
                {
                    _adjustmentsByReasonId[oa.AdjustmentReasonId].RemoveAll(a => a.AdjustmentId == oa.AdjustmentId);
                }

                foreach (var adjustments in _adjustmentsByAdjustmentType.Values)
                {
                    adjustments.RemoveAll(a => a.AdjustmentId == oa.AdjustmentId);
                }

                foreach (var adjustments in _adjustmentsNonRevenueByAdjustmentType.Values)
                {
                    adjustments.RemoveAll(a => a.AdjustmentId == oa.AdjustmentId);
                }
            }
        }

        // Properties
        /// <summary>
        /// Lookup for adjustments associated with the specified adjustment reason type categories.
        /// </summary>
        public decimal Comps { get { return AppliedAdjustmentAmount(AdjustmentsByAdjustmentTypes(AdjustmentsByAdjustmentType, _adjustmentTypeMapping.CompAdjustmentTypes)); } }

        /// <summary>
        /// Lookup for adjustments associated with the specified adjustment reason type categories.
        /// </summary>
        public decimal Voids { get { return AppliedAdjustmentAmount(AdjustmentsByAdjustmentTypes(AdjustmentsByAdjustmentType, _adjustmentTypeMapping.VoidAdjustmentTypes)); } }

        /// <summary>
        /// Lookup for adjustments associated with the specified adjustment reason type categories.
        /// </summary>
        public decimal Discounts { get { return AppliedAdjustmentAmount(AdjustmentsByAdjustmentTypes(AdjustmentsByAdjustmentType, _adjustmentTypeMapping.DiscountAdjustmentTypes)); } }

        /// <summary>
        /// Lookup for adjustments associated with the specified adjustment reason type categories.
        /// </summary>
        public decimal Refunds { get { return AppliedRefundAmount(AdjustmentsByAdjustmentTypes(AdjustmentsByAdjustmentType, _adjustmentTypeMapping.RefundAdjustmentTypes)); } }

        /// <summary>
        /// Tax exempt/receipient adjustments.
        /// </summary>
        public decimal TaxExempt { get { return AppliedAdjustmentAmount(_adjustmentsTaxExempt); } }

        /// <summary>
        /// All adjustments (value), by adjustment reason (key).
        /// </summary>
        public Dictionary<Guid, List<OrderAdjustment>> AdjustmentsByReasonId { get { return _adjustmentsByReasonId; } }

        /// <summary>
        /// Types with no bucket are skipped rather than causing an error. An adjustment filed under
        /// two listed types appears twice in the result and is summed twice.
        /// </summary>
        public List<OrderAdjustment> AdjustmentsByAdjustmentTypes(Dictionary<AdjustmentType, List<OrderAdjustment>> adjustmentsByAdjustmentType, List<AdjustmentType> adjustmentTypes)
        {
            var adjustments = new List<OrderAdjustment>();
            foreach (var at in adjustmentTypes)
                if (adjustmentsByAdjustmentType.ContainsKey(at))
                    adjustments.AddRange(adjustmentsByAdjustmentType[at]);
            return adjustments;
        }

        /// <summary>
        /// Dictionary of dictionaries containing the applied adjustment amounts
        /// by adjustment reason by adjustment type.
        /// </summary>
        public Dictionary<AdjustmentType, Dictionary<Guid, decimal>> AppliedAdjustmentAmountByReasonIdByAdjustmentType
        {
            // This is rebuilt on every read; cache the result if you read it repeatedly.
            get
            {
                var appliedAdjustmentsAmountByReasonByType = new Dictionary<AdjustmentType, Dictionary<Guid, decimal>>();
                foreach (var adjustmentsByTypeEntry in AdjustmentsByAdjustmentType)
                {
                    var adjustmentType = adjustmentsByTypeEntry.Key;
                    appliedAdjustmentsAmountByReasonByType.Add(adjustmentType, new Dictionary<Guid, decimal>());
                    foreach (var orderAdjustment in adjustmentsByTypeEntry.Value)
                    {
                        if (!appliedAdjustmentsAmountByReasonByType[adjustmentType].ContainsKey(
                            orderAdjustment.AdjustmentReasonId))
                        {
                            appliedAdjustmentsAmountByReasonByType[adjustmentType].Add(
                                orderAdjustment.AdjustmentReasonId, 0m);
                        }

                        // Amounts are worked out per adjustment and then summed, each row
                        // choosing extended or per-unit as AppliedAdjustmentAmount does.
                        appliedAdjustmentsAmountByReasonByType[adjustmentType][orderAdjustment.AdjustmentReasonId] +=
                            AppliedAdjustmentAmount(new List<OrderAdjustment> { orderAdjustment });
                    }
                }
                return appliedAdjustmentsAmountByReasonByType;
            }
        }

        /// <summary>
        /// Dictionary of dictionaries containing the applied adjustment quantity
        /// by adjustment reason by adjustment type.
        /// </summary>
        public Dictionary<AdjustmentType, Dictionary<Guid, decimal>> AppliedAdjustmentQuantityByReasonIdByAdjustmentType
        {
            // The local name says amount, but this accumulates quantities.
            get
            {
                var appliedAdjustmentsAmountByReasonByType = new Dictionary<AdjustmentType, Dictionary<Guid, decimal>>();
                foreach (var adjustmentsByTypeEntry in AdjustmentsByAdjustmentType)
                {
                    var adjustmentType = adjustmentsByTypeEntry.Key;
                    appliedAdjustmentsAmountByReasonByType.Add(adjustmentType, new Dictionary<Guid, decimal>());
                    foreach (var orderAdjustment in adjustmentsByTypeEntry.Value)
                    {
                        if (!appliedAdjustmentsAmountByReasonByType[adjustmentType].ContainsKey(
                            orderAdjustment.AdjustmentReasonId))
                        {
                            appliedAdjustmentsAmountByReasonByType[adjustmentType].Add(
                                orderAdjustment.AdjustmentReasonId, 0m);
                        }

                        appliedAdjustmentsAmountByReasonByType[adjustmentType][orderAdjustment.AdjustmentReasonId] +=
                            AppliedAdjustmentQuantity(new List<OrderAdjustment> { orderAdjustment });
                    }
                }
                return appliedAdjustmentsAmountByReasonByType;
            }
        }

        /// <summary>
        /// Adjustments by adjustment type. Adjustment types are assigned to our adjustment reasons at an administrative level.
        /// </summary>
        public Dictionary<AdjustmentType, List<OrderAdjustment>> AdjustmentsByAdjustmentType
        {
            get { return _adjustmentsByAdjustmentType; }
        }

        /// <summary>
        /// Non-revenue adjustments by adjustment type. Non-revenue adjustments in some cases need to be removed from the 
        /// total in order to get accurate revenue.
        /// </summary>
        public Dictionary<AdjustmentType, List<OrderAdjustment>> AdjustmentsNonRevenueByAdjustmentType
        {
            get { return _adjustmentsNonRevenueByAdjustmentType; }
        }

        /// <summary>
        /// Revenue adjustments by adjustment type. Removes non-revenue adjustments from the total.
        /// </summary>
        public Dictionary<AdjustmentType, List<OrderAdjustment>> AdjustmentsRevenueByAdjustmentType
        {
            get { return GetAdjustmentsRevenueByAdjustmentType(); }
        }

        private Dictionary<AdjustmentType, List<OrderAdjustment>> GetAdjustmentsRevenueByAdjustmentType()
        {
            var adjustmentsRevenueByAdjustmentType = new Dictionary<AdjustmentType, List<OrderAdjustment>>();
            foreach (var adjustmentType in AdjustmentsByAdjustmentType.Keys)
            {
                if(!adjustmentsRevenueByAdjustmentType.ContainsKey(adjustmentType))
                    adjustmentsRevenueByAdjustmentType.Add(adjustmentType, new List<OrderAdjustment>());
                // The non-revenue lookup gets the same keys as the main lookup in
                // AddOrderAdjustments, so the else branch is reached only if the two dictionaries
                // diverge.
                if (AdjustmentsNonRevenueByAdjustmentType.ContainsKey(adjustmentType))
                {
                    // Except compares by reference unless OrderAdjustment overrides equality. It
                    // also removes duplicates, so the revenue list holds distinct items only.
                    var revenueAdjustments = AdjustmentsByAdjustmentType[adjustmentType].Except(
                        AdjustmentsNonRevenueByAdjustmentType[adjustmentType]).ToList();
                    if(revenueAdjustments.Any())
                        adjustmentsRevenueByAdjustmentType[adjustmentType].AddRange(revenueAdjustments);
                }
                else
                    adjustmentsRevenueByAdjustmentType[adjustmentType].AddRange(AdjustmentsByAdjustmentType[adjustmentType]);

            }
            return adjustmentsRevenueByAdjustmentType;
        }

        /// <summary>
        /// This is left null by the parameterless constructor, and AddOrderAdjustments depends on
        /// it.
        /// </summary>
        protected IReadOnlyDictionary<AdjustmentType, List<Guid>> AdjustmentReasonIdsByAdjustmentType
        {
            get { return _adjustmentReasonIdsByAdjustmentType; }
            set { _adjustmentReasonIdsByAdjustmentType = value; }
        }

        // Methods
        private IEnumerable<OrderAdjustment> FilteredAdjustments(List<OrderAdjustment> adjustments)
        {
            return AdjustmentsInSales(adjustments);
        }

        private IEnumerable<OrderAdjustment> FilteredAdjustments(List<OrderAdjustment> adjustments,
                                                                 TaxFilter.Taxability taxability)
        {
            // Every branch first drops adjustments whose reasons are excluded from sales, then
            // applies the tax filter. An unknown taxability value falls through to the sales
            // filter alone.
            switch (taxability)
            {
                case TaxFilter.Taxability.Taxable:
                    return TaxableAdjustments(AdjustmentsInSales(adjustments));
                case TaxFilter.Taxability.NotTaxable:
                    return NotTaxableAdjustments(AdjustmentsInSales(adjustments));
                case TaxFilter.Taxability.TaxExempt:
                    return TaxExemptAdjustments(AdjustmentsInSales(adjustments));
                default:
                    return AdjustmentsInSales(adjustments);
            }
        }

        public List<OrderAdjustment> TaxableAdjustments(List<OrderAdjustment> adjustments)
        {
            return adjustments.Where(Taxable).ToList();
        }

        public List<OrderAdjustment> NotTaxableAdjustments(List<OrderAdjustment> adjustments)
        {
            return adjustments.Where(NotTaxable).ToList();
        }

        public List<OrderAdjustment> TaxExemptAdjustments(List<OrderAdjustment> adjustments)
        {
            return adjustments.Where(IsTaxExempt).ToList();
        }

    }
}
