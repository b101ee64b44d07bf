/*
 * Accumulates the totals for a sales report from user sessions, paid-outs and cash-outs, and
 * exposes them as read-only properties that are computed when read. Process takes one input object
 * and routes it. A session's checks pass the open/closed filter in ProcessCheck and reach
 * AddCheck, which sends each check's order items, adjustments, gratuities and payments to separate
 * per-concern processors. Paid-outs and cash-outs go straight to their own processors. Nothing is
 * reset or de-duplicated, so feeding the same session twice counts it twice. Derived figures such
 * as net sales, tax owed, cash owed and the variances are rebuilt from other properties on every
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.Classes;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using CyvoFen.Reporting.BI.DTO.TimeClock.Cashout;

namespace CyvoFen.Reporting.BI
{
    public class SalesProcessor : ISalesProcessor
    {
        /// <summary>
        /// Receives only the gross-sale adjustment bucket of each check. It drives
        /// SalesAdjustments, its taxable and non-taxable splits, comps, voids and discounts in
        /// sales, and part of TaxExempt.
        /// </summary>
        private readonly AdjustmentProcessor _salesAdjustments;
        /// <summary>
        /// Receives the general non-revenue adjustment bucket. It feeds the non-revenue adjustment
        /// totals, NetSalesNonRevenue, NonRevenueTaxExempt and part of TaxExempt.
        /// </summary>
        private readonly AdjustmentProcessor _salesAdjustmentsNonRevenue;
        /// <summary>
        /// These three receive the narrower non-revenue buckets for sales, gift cards issued and
        /// deposits. Each is read only for its comps, voids and discounts.
        /// </summary>
        private readonly AdjustmentProcessor _salesAdjustmentsNonRevenueSales;
        private readonly AdjustmentProcessor _salesAdjustmentsNonRevenueGiftCardsIssued;
        private readonly AdjustmentProcessor _salesAdjustmentsNonRevenueDeposits;
        private readonly MenuItemCategories _menuItemCategories;
        private readonly OrderItemProcessor _orderItems;
        private readonly CheckProcessor _checkProcessor;
        private readonly HourlySales _hourlySales;
        /// <summary>
        /// Master-check order items from every processed session. They are held apart from the
        /// check items so that CheckToMasterCheckVariance can compare the two totals.
        /// </summary>
        private readonly List<DTO.Sales.OrderItems.OrderItem> _orderItemsFromMasterCheck;
        private readonly PaymentProcessor _payments;
        private readonly PaidoutProcessor _paidouts;
        private readonly CashoutProcessor _cashouts;
        private readonly SalesItemCategories _salesCategories;
        private readonly GratuityProcessor _gratuities;
        /// <summary>
        /// Guest totals. _numberInPartyAdvanced is not assigned in the constructor, so it starts at
        /// the language default of zero.
        /// </summary>
        private decimal _numberInParty;
        private decimal _numberInPartyAdvanced;
        /// <summary>
        /// CheckCount covers only NewCheck and Refund checks; NoSale checks are counted separately
        /// in _noSaleCount.
        /// </summary>
        private int _checkCount;
        private int _noSaleCount;
        private readonly CheckFilter.CheckOpenOrClosedFilter _checkOpenOrClosedFilter;
        /// <summary>
        /// Running sum of each session's DepositPaymentTotal, negative values included. It is added
        /// into RevenueTotalNotIncludingTips.
        /// </summary>
        private decimal _unclaimedDepositPayments;
        /// <summary>
        /// Valid check payments grouped by PaymentType. A key exists only after a payment of that
        /// type has been seen, so readers must test ContainsKey before indexing.
        /// </summary>
        private Dictionary<PaymentType, List<DTO.Sales.CheckPayment>> _checkPaymentsByType;
        private readonly IReadOnlyCollection<Guid> _salesCategoryIdsExcludedForTipShare;
        /// <summary>
        /// When true, CashOwedToHouse subtracts TipsPaidout; when false, tips leave cash owed
        /// untouched.
        /// </summary>
        private readonly bool _includeChargedTipsInCashOwed;

        /// <summary>
        /// Each processor gets its own instance, so their totals stay independent, while the same
        /// id collections are shared by all of them. The five AdjustmentProcessor instances are
        /// built identically and differ only in which adjustment bucket AddCheck passes to each
        /// one.
        /// </summary>
        public SalesProcessor(IReadOnlyCollection<Guid> adjustmentReasonIdsNotInSales, IReadOnlyCollection<Guid> adjustmentReasonIdsTaxExempt, IReadOnlyDictionary<Guid, List<Guid>> menuItemIdsByMenuItemCategoryId, IReadOnlyDictionary<Guid, List<Guid>> menuItemIdsBySalesCategoryId, IReadOnlyDictionary<AdjustmentType, List<Guid>> adjustmentReasonIdsByAdjustmentType, CheckFilter.CheckOpenOrClosedFilter checkFilter, IReadOnlyCollection<Guid> salesCategoryIdsExcludedForTipShare, bool IncludeChargedTipsInCashOwed = false)
        {
            _payments = new PaymentProcessor();
            _paidouts = new PaidoutProcessor();
            _cashouts = new CashoutProcessor();
            _orderItems = new OrderItemProcessor(adjustmentReasonIdsNotInSales);
            _checkProcessor = new CheckProcessor();
            _hourlySales = new HourlySales(adjustmentReasonIdsNotInSales, adjustmentReasonIdsByAdjustmentType, adjustmentReasonIdsTaxExempt);
            _salesAdjustments = new AdjustmentProcessor(adjustmentReasonIdsNotInSales, adjustmentReasonIdsByAdjustmentType, adjustmentReasonIdsTaxExempt);
            _salesAdjustmentsNonRevenue = new AdjustmentProcessor(adjustmentReasonIdsNotInSales, adjustmentReasonIdsByAdjustmentType, adjustmentReasonIdsTaxExempt);
            _salesAdjustmentsNonRevenueSales = new AdjustmentProcessor(adjustmentReasonIdsNotInSales, adjustmentReasonIdsByAdjustmentType, adjustmentReasonIdsTaxExempt);
            _salesAdjustmentsNonRevenueGiftCardsIssued = new AdjustmentProcessor(adjustmentReasonIdsNotInSales, adjustmentReasonIdsByAdjustmentType, adjustmentReasonIdsTaxExempt);
            _salesAdjustmentsNonRevenueDeposits = new AdjustmentProcessor(adjustmentReasonIdsNotInSales, adjustmentReasonIdsByAdjustmentType, adjustmentReasonIdsTaxExempt);
            _menuItemCategories = new MenuItemCategories(menuItemIdsByMenuItemCategoryId, adjustmentReasonIdsNotInSales, adjustmentReasonIdsByAdjustmentType, adjustmentReasonIdsTaxExempt);
            _salesCategories = new SalesItemCategories(menuItemIdsBySalesCategoryId, adjustmentReasonIdsNotInSales, adjustmentReasonIdsByAdjustmentType, adjustmentReasonIdsTaxExempt);
            _gratuities = new GratuityProcessor();
            _orderItemsFromMasterCheck = new List<DTO.Sales.OrderItems.OrderItem>();
            _numberInParty = 0;
            _checkCount = 0;
            _noSaleCount = 0;
            _checkOpenOrClosedFilter = checkFilter;
            _checkPaymentsByType = new Dictionary<PaymentType, List<DTO.Sales.CheckPayment>>();
            _salesCategoryIdsExcludedForTipShare = salesCategoryIdsExcludedForTipShare;
            _includeChargedTipsInCashOwed = IncludeChargedTipsInCashOwed;
        }

        /// <summary>
        /// obj must be non-null because GetType is called on it. Types are compared exactly, so a
        /// subclass of UserSession, PaidOut or Cashout is rejected with NotSupportedException
        /// rather than dispatched.
        /// </summary>
        public void Process(object obj)
        {
            if (obj.GetType() != typeof (UserSession) &&
                obj.GetType() != typeof (DTO.Sales.Payments.PaidOut) &&
                obj.GetType() != typeof (Cashout))
            {
                throw new NotSupportedException("Object type is not supported by this SalesProcessor.");
            }

            // GetType returns a single type, so at most one of the three branches below runs.
            if (obj.GetType() == typeof(UserSession))
            {
                ProcessUserSession((UserSession)obj);
            }
            if (obj.GetType() == typeof(DTO.Sales.Payments.PaidOut))
            {
                ProcessPaidout((DTO.Sales.Payments.PaidOut)obj);
            }
            if (obj.GetType() == typeof(Cashout))
            {
                ProcessCashout((Cashout)obj);
            }
        }

        /// <summary>
        /// Checks are handled first, then the session-level totals. Guest counts and deposits come
        /// from the session itself, so a session adds its guests and unclaimed deposits even when
        /// the filter keeps none of its checks.
        /// </summary>
        public void ProcessUserSession(UserSession userSession)
        {
            // Each check goes through the open/closed filter; a rejected check adds nothing to
            // sales, adjustments or payments.
            foreach (Check c in userSession.Checks)
            {
                ProcessCheck(c);
            }

            AddUnclaimedDeposits(userSession);
            AddNumberInParty(userSession);
            AddNumberInPartyAdvanced(userSession);
            // MasterCheck must be non-null here, though a null OrderItems list on it is tolerated
            // by AddMasterCheckOrderItems.
            AddMasterCheckOrderItems(userSession.MasterCheck.OrderItems);
        }

        public void ProcessPaidout(DTO.Sales.Payments.PaidOut paidout)
        {
            _paidouts.AddPaidout(paidout);
        }

        public void ProcessCheck(Check check)
        {
            // The filter chosen at construction decides which checks reach AddCheck. A filter
            // value outside the three handled cases matches no case, so every check is skipped
            // without error.
            switch (_checkOpenOrClosedFilter)
            {
                case CheckFilter.CheckOpenOrClosedFilter.Open:
                    if (CheckFilter.IsOpen(check))
                    {
                        AddCheck(check);
                    }
                    break;
                case CheckFilter.CheckOpenOrClosedFilter.Closed:
                    if (CheckFilter.IsClosed(check))
                    {
                        AddCheck(check);
                    }
                    break;
                case CheckFilter.CheckOpenOrClosedFilter.OpenOrClosed:
                    AddCheck(check);
                    break;
            }
        }

        /// <summary>
        /// A null session adds nothing here.
        /// </summary>
        private void AddNumberInParty(UserSession userSession)
        {
            if (userSession != null)
            {
                _numberInParty += userSession.NumberInParty;
            }
        }

        /// <summary>
        /// A session counts as advanced when one of its checks has a SubmitToKitchenTime and still
        /// holds an order item with no SentForPrepOn. The search stops at the first hit, and the
        /// session's NumberInParty is added once however many checks qualify. Example: check A has
        /// no submit time and check B has a submit time and one unsent item; the result turns true
        /// at B. If all of B's items had SentForPrepOn, the session would add nothing. All of the
        /// session's checks are scanned, not only the ones the open/closed filter kept.
        /// </summary>
        private void AddNumberInPartyAdvanced(UserSession userSession)
        {
            var hasAdvancedItems = false;
            foreach (var check in userSession.Checks)
            {
                foreach (var oi in check.OrderItems)
                {
                    if (!oi.SentForPrepOn.HasValue )
                    {
                        if (check.SubmitToKitchenTime.HasValue)
                        {
                            hasAdvancedItems = true;
                            // This break leaves only the inner loop. The test after the inner loop
                            // then stops the outer one.
                            break;
                        }
                    }
                }
                if (hasAdvancedItems) break;
            }
            if (hasAdvancedItems)
            {
                _numberInPartyAdvanced += userSession.NumberInParty;
            }
        }

        /// <summary>
        /// Any nonzero total is added, positive or negative.
        /// </summary>
        private void AddUnclaimedDeposits(UserSession userSession)
        {
            if (userSession.DepositPaymentTotal != 0)
            {
                _unclaimedDepositPayments += userSession.DepositPaymentTotal;
            }
        }

        public void ProcessCashout(Cashout cashout)
        {
            _cashouts.AddCashout(cashout);
        }

        /// <summary>
        /// Each item goes through OrderItemProcessor first, because the adjustments it returns feed
        /// both the hourly figures for that item and the per-check buckets. The buckets are then
        /// passed to the five adjustment processors with one call each. The category processors
        /// receive the raw item list rather than the computed adjustments.
        /// </summary>
        public void AddCheck(Check check)
        {
            var calculatedOrderItemAdjustments = new OrderItemAdjustments();
            foreach (var item in check.OrderItems)
            {
                var orderItemAdjustments =_orderItems.AddOrderItemReturnOrderAdjustments(item);
                // The check's SubmitToKitchenTime is passed in for every item on the check.
                _hourlySales.AddOrderItem(item, orderItemAdjustments, check.SubmitToKitchenTime);
                calculatedOrderItemAdjustments.GrossSaleOrderItemAdjustments.AddRange(orderItemAdjustments.GrossSaleOrderItemAdjustments);
                calculatedOrderItemAdjustments.NonRevenueOrderItemAdjustments.AddRange(orderItemAdjustments.NonRevenueOrderItemAdjustments);
                calculatedOrderItemAdjustments.NonRevenueSalesOrderItemAdjustments.AddRange(orderItemAdjustments.NonRevenueSalesOrderItemAdjustments);
                calculatedOrderItemAdjustments.NonRevenueGiftCardsIssuedOrderItemAdjustments.AddRange(orderItemAdjustments.NonRevenueGiftCardsIssuedOrderItemAdjustments);
                calculatedOrderItemAdjustments.NonRevenueDepositsOrderItemOrderAdjustments.AddRange(orderItemAdjustments.NonRevenueDepositsOrderItemOrderAdjustments);
            }
            _checkProcessor.AddCheck(check);
            _menuItemCategories.AddOrderItems(check.OrderItems);
            _salesCategories.AddOrderItems(check.OrderItems);
            // Every bucket is passed with the same false flag, so all five adjustment processors
            // are fed the same way.
            _salesAdjustments.AddOrderAdjustments(calculatedOrderItemAdjustments.GrossSaleOrderItemAdjustments, false);
            _salesAdjustmentsNonRevenue.AddOrderAdjustments(calculatedOrderItemAdjustments.NonRevenueOrderItemAdjustments, false);
            _salesAdjustmentsNonRevenueSales.AddOrderAdjustments(calculatedOrderItemAdjustments.NonRevenueSalesOrderItemAdjustments, false);
            _salesAdjustmentsNonRevenueGiftCardsIssued.AddOrderAdjustments(calculatedOrderItemAdjustments.NonRevenueGiftCardsIssuedOrderItemAdjustments, false);
            _salesAdjustmentsNonRevenueDeposits.AddOrderAdjustments(calculatedOrderItemAdjustments.NonRevenueDepositsOrderItemOrderAdjustments, false);
            _gratuities.AddGratuities(check.CheckGratuities);
            // A check with a null AppliedPayments list adds no payments and no entries to the
            // by-type map.
            if (check.AppliedPayments != null)
            {
                foreach (var payment in check.AppliedPayments)
                {
                    //This is added for filtering check payments from the Payments Report
                    payment.CheckTransactionType = check.TransactionType;
                }
                // The stamping loop must run before these two calls, so that both see the check's
                // transaction type on every payment.
                _payments.AddPayments(check.AppliedPayments);
                AddCheckPayment(check, check.AppliedPayments);
            }
            // Only NewCheck and Refund checks raise CheckCount, and NoSale checks raise
            // NoSaleCount. Any other transaction type raises neither, yet it has still added its
            // sales, adjustments and payments above.
            if (check.TransactionType == CheckTransactionType.NewCheck || check.TransactionType == CheckTransactionType.Refund)
            {
                _checkCount++;
            }
            if (check.TransactionType == CheckTransactionType.NoSale)
            {
                _noSaleCount++;
            }
        }

        /// <summary>
        /// Only the payments that SharedFilters.ValidPayments returns are grouped here, while
        /// _payments.AddPayments received the full list. The by-type lists can therefore omit
        /// payments that PaymentProcessor still counted.
        /// </summary>
        private void AddCheckPayment(Check check, List<Payment> payments)
        {
            var validPayments = SharedFilters.ValidPayments(payments);
            foreach(var payment in validPayments)
            {
                // The list for a payment type is created the first time that type appears.
                if(!_checkPaymentsByType.ContainsKey(payment.PaymentType))
                {
                    _checkPaymentsByType.Add(payment.PaymentType, new List<DTO.Sales.CheckPayment>());
                }

                _checkPaymentsByType[payment.PaymentType].Add(CreateCheckPayment(check, payment));
            }
           
        }

        /// <summary>
        /// UserId and CheckNumber keep their default values when the source is null, and CardBrand
        /// stays unset when the payment has no card details. TotalChargeAmount adds the tip to the
        /// amount: a payment of 20.00 with a 3.00 tip gives 23.00.
        /// </summary>
        private DTO.Sales.CheckPayment CreateCheckPayment(Check check, Payment payment)
        {
            var cp = new DTO.Sales.CheckPayment();
            if(payment.UserId.HasValue) cp.UserId = payment.UserId.Value;
            if (check.CheckNumber.HasValue) cp.CheckNumber = check.CheckNumber.Value;
            cp.PaymentId = payment.PaymentId;
            cp.PaymentAmount = payment.Amount;
            cp.TipAmount = payment.TipAmount;
            cp.TotalChargeAmount = payment.Amount + payment.TipAmount;
            cp.PaymentOptionId = payment.PaymentOptionId;
            cp.TransactionType = payment.TransactionType;
            cp.ParentPaymentId = payment.ParentPaymentId;
            cp.CheckTransactionType = check.TransactionType;
            if (payment.CardDetails != null) cp.CardBrand = payment.CardDetails.CardBrand;

            return cp;
        }

        /// <summary>
        /// A null list is ignored. Items from successive sessions are appended, never replaced.
        /// </summary>
        public void AddMasterCheckOrderItems(List<DTO.Sales.OrderItems.OrderItem> orderItems)
        {
            if (orderItems != null)
            {
                _orderItemsFromMasterCheck.AddRange(orderItems);
            }
        }

        public IDictionary<Guid, List<DTO.Sales.OrderItems.OrderItem>> OrderItemsByMenuItemId
        {
            get { return _orderItems.OrderItemsInSalesByMenuItemId; }
        }

        public IDictionary<Guid, List<DTO.Sales.OrderItems.OrderItem>> OrderItemsByMenuItemCategoryId
        {
            get { return _menuItemCategories.OrderItems; }
        }

        public IDictionary<Guid, List<DTO.Sales.OrderItems.OrderItem>> OrderItemsInSalesByMenuItemCategoryId
        {
            get { return _menuItemCategories.OrderItemsInSales; }
        }

        public IDictionary<Guid, List<DTO.Sales.OrderItems.OrderItem>> OrderItemsBySalesCategoryId
        {
            get { return _salesCategories.OrderItems; }
        }

        public IDictionary<Guid, List<DTO.Sales.OrderItems.OrderItem>> OrderItemsInSalesBySalesCategoryId
        {
            get { return _salesCategories.OrderItemsInSales; }
        }

        /// <summary>
        /// Per-sales-category processors, so a caller can read order item or adjustment totals for
        /// a single category.
        /// </summary>
        public IDictionary<Guid, OrderItemProcessor> OrderItemProcessorBySalesCategoryId
        {
            get { return _salesCategories.OrderItemProcessorsByCategoryId; }
        }

        public IDictionary<Guid, AdjustmentProcessor> AdjustmentProcessorBySalesCategoryId
        {
            get { return _salesCategories.AdjustmentProcessorsByCategoryId; }
        }

        public decimal GrossSales
        {
            get { return _orderItems.Sales; }
        }

        /// <summary>
        /// Keeps the sales categories that are not in the excluded set, flattens their order items
        /// into one list and asks OrderItemProcessor for revenue sales over only those items.
        /// Example: with categories Food, Bar and Retail and Retail excluded, only Food and Bar
        /// items are summed. The list is rebuilt on every read.
        /// </summary>
        public decimal GrossSalesForTipShareCalc
        {
            get
            {
                var list = OrderItemsInSalesBySalesCategoryId.Where(oi => !_salesCategoryIdsExcludedForTipShare.Contains(oi.Key)).SelectMany(oi => oi.Value).ToList();
                return _orderItems.RevenueSales(list);
            }
        }

        public decimal GrossSalesTaxable
        {
            get
            {
                return _orderItems.SalesTaxable;
            }
        }

        public decimal GrossSalesNonTaxable
        {
            get
            {
                return _orderItems.SalesNonTaxable;
            }
        }

        public decimal SalesAdjustments
        {
            get { return _salesAdjustments.AdjustmentAmountInSales; }
        }

        public decimal SalesAdjustmentsNonRevenue
        {
            get { return _salesAdjustmentsNonRevenue.AdjustmentAmountInSales; }
        }

        public decimal SalesAdjustmentsTaxable
        {
            get { return _salesAdjustments.AdjustmentAmountInSalesTaxable; }
        }

        public decimal SalesAdjustmentsNonRevenueTaxable
        {
            get { return _salesAdjustmentsNonRevenue.AdjustmentAmountInSalesTaxable; }
        }

        public decimal SalesAdjustmentsNonTaxable
        {
            get { return _salesAdjustments.AdjustmentAmountInSalesNonTaxable; }
        }

        public decimal SalesAdjustmentsNonRevenueNonTaxable
        {
            get { return _salesAdjustmentsNonRevenue.AdjustmentAmountInSalesNonTaxable; }
        }

        public Dictionary<Guid, List<OrderAdjustment>> SalesAdjustmentsByReasonId
        {
            get { return _salesAdjustments.AdjustmentsByReasonId; }
        }

        public Dictionary<Guid, List<OrderAdjustment>> SalesAdjustmentsNonRevenueByReasonId
        {
            get { return _salesAdjustmentsNonRevenue.AdjustmentsByReasonId; }
        }

        public Dictionary<AdjustmentType, Dictionary<Guid, decimal>> SalesAdjustmentsByReasonIdByAdjustmentType
        {
            get { return _salesAdjustments.AppliedAdjustmentAmountByReasonIdByAdjustmentType; }
        }

        public Dictionary<AdjustmentType, Dictionary<Guid, decimal>> SalesAdjustmentsQuantityByReasonIdByAdjustmentType
        {
            get { return _salesAdjustments.AppliedAdjustmentQuantityByReasonIdByAdjustmentType; }
        }

        public Dictionary<AdjustmentType, Dictionary<Guid, decimal>> SalesAdjustmentsNonRevenueByReasonIdByAdjustmentType
        {
            get { return _salesAdjustmentsNonRevenue.AppliedAdjustmentAmountByReasonIdByAdjustmentType; }
        }

        public Dictionary<AdjustmentType, Dictionary<Guid, decimal>> SalesAdjustmentsQuantityNonRevenueByReasonIdByAdjustmentType
        {
            get { return _salesAdjustmentsNonRevenue.AppliedAdjustmentQuantityByReasonIdByAdjustmentType; }
        }

        public decimal CompsInSales
        {
            get { return _salesAdjustments.Comps; }
        }

        public decimal VoidsInSales
        {
            get { return _salesAdjustments.Voids; }
        }

        public decimal DiscountsInSales
        {
            get { return _salesAdjustments.Discounts; }
        }

        public decimal CompsInNonRevenueSales
        {
            get { return _salesAdjustmentsNonRevenue.Comps; }
        }

        public decimal VoidsInNonRevenueSales
        {
            get { return _salesAdjustmentsNonRevenue.Voids; }
        }

        public decimal DiscountsInNonRevenueSales
        {
            get { return _salesAdjustmentsNonRevenue.Discounts; }
        }

        public decimal CompsInNonRevenueSalesSpecific
        {
            get { return _salesAdjustmentsNonRevenueSales.Comps; }
        }

        public decimal VoidsInNonRevenueSalesSpecific
        {
            get { return _salesAdjustmentsNonRevenueSales.Voids; }
        }

        public decimal DiscountsInNonRevenueSalesSpecific
        {
            get { return _salesAdjustmentsNonRevenueSales.Discounts; }
        }

        public decimal CompsInNonRevenueGiftCardsIssued
        {
            get { return _salesAdjustmentsNonRevenueGiftCardsIssued.Comps; }
        }

        public decimal VoidsInNonRevenueGiftCardsIssued
        {
            get { return _salesAdjustmentsNonRevenueGiftCardsIssued.Voids; }
        }

        public decimal DiscountsInNonRevenueGiftCardsIssued
        {
            get { return _salesAdjustmentsNonRevenueGiftCardsIssued.Discounts; }
        }

        public decimal CompsInNonRevenueDeposits
        {
            get { return _salesAdjustmentsNonRevenueDeposits.Comps; }
        }

        public decimal VoidsInNonRevenueDeposits
        {
            get { return _salesAdjustmentsNonRevenueDeposits.Voids; }
        }

        public decimal DiscountsInNonRevenueDeposits
        {
            get { return _salesAdjustmentsNonRevenueDeposits.Discounts; }
        }

        /// <summary>
        /// Combines GrossSales with the gross-sale adjustments through BusinessRules.NetSales. The
        /// taxable and non-taxable splits below subtract directly instead.
        /// </summary>
        public decimal NetSales
        {
            get { return BusinessRules.NetSales(GrossSales, SalesAdjustments); }
        }

        /// <summary>
        /// Uses the same category filtering as GrossSalesForTipShareCalc, but asks for the sum
        /// after adjustments.
        /// </summary>
        public decimal NetSalesForTipShareCalc
        {
            get
            {
                var list = OrderItemsInSalesBySalesCategoryId.Where(oi => !_salesCategoryIdsExcludedForTipShare.Contains(oi.Key)).SelectMany(oi => oi.Value).ToList();
                return _orderItems.RevenueSalesLessAdjustments(list);
            }
        }

        /// <summary>
        /// Reads one hour's figure from HourlySales, which was fed each item with its check's
        /// SubmitToKitchenTime.
        /// </summary>
        public decimal NetSalesByHour(int hour)
        {
            return _hourlySales.NetSales(hour);
        }

        public decimal NetSalesTaxable
        {
            // Example: taxable gross of 800.00 less taxable adjustments of 50.00 gives 750.00.
            get { return GrossSalesTaxable - SalesAdjustmentsTaxable; }
        }

        public decimal NetSalesNonTaxable
        {
            get { return GrossSalesNonTaxable - SalesAdjustmentsNonTaxable; }
        }

        public decimal NetAdvancedSales
        {
            get { return _hourlySales.TotalNetAdvanced(); }
        }
        
        public decimal GrossNonRevenueSales
        {
            get { return _orderItems.SalesNonRevenue; }
        }

        public decimal GrossNonRevenueSalesTaxable
        {
            get
            {
                return _orderItems.SalesNonRevenueTaxable;
            }
        }

        public decimal GrossNonRevenueSalesNonTaxable
        {
            get {
                return _orderItems.SalesNonRevenueNonTaxable;
            }
        }

        public decimal NetSalesNonRevenue
        {
            // Non-revenue gross less the general non-revenue adjustments. The three narrower
            // non-revenue adjustment processors are not part of this value.
            get { return GrossNonRevenueSales - SalesAdjustmentsNonRevenue; }
        }

        public decimal NetSalesNonRevenueTaxable
        {
            get
            {
                return GrossNonRevenueSalesTaxable - SalesAdjustmentsNonRevenueTaxable;
            }
        }

        public decimal NetSalesNonRevenueNonTaxable
        {
            get
            {
                return GrossNonRevenueSalesNonTaxable - SalesAdjustmentsNonRevenueNonTaxable;
            }
        }

        public decimal Deposits
        {
            get { return _orderItems.Deposits; }
        }

        public decimal DepositsQuantity
        {
            get { return _orderItems.DepositsQuantity; }
        }

        /// <summary>
        /// Kept as an alias; it returns exactly the same value as NonRevenueSales.
        /// </summary>
        [Obsolete("Use NonRevenueSales instead")]
        public decimal Donations
        {
            get { return _orderItems.NonRevenueSales; }
        }

        public decimal NonRevenueSales
        {
            get { return _orderItems.NonRevenueSales; }
        }

        public decimal NonRevenueSalesQuantity
        {
            get { return _orderItems.NonRevenueQuantity; }
        }

        public decimal GiftCardsIssued
        {
            get { return _orderItems.GiftCardsIssued; }
        }

        public decimal GiftCardsIssuedQuantity
        {
            get { return _orderItems.GiftCardsIssuedQuantity ; }
        }

        public decimal Gratuities
        {
            get { return _gratuities.Gratuities; }
        }

        public decimal GiftCardsCashout
        {
            get { return _orderItems.GiftCardsCashout; }
        }

        public decimal SalesTax
        {
            // Check-level tax wins unless it is exactly zero, in which case the item-level tax is
            // used. With check tax 0 and item tax 4.50 the result is 4.50; with check tax 4.40 the
            // result is 4.40 whatever the items say. A check-level total that is truly zero also
            // falls back to the items.
            get { return _checkProcessor.SalesTax == 0 ? _orderItems.SalesTax : _checkProcessor.SalesTax; }
        }

        public Dictionary<Guid, DTO.Sales.Taxes.TaxTypeTaxes> SalesTaxByType
        {
            // Same fallback, chosen by whether the check-level dictionary is empty rather than by
            // an amount.
            get { return _checkProcessor.SalesTaxByType.Count == 0 ? _orderItems.SalesTaxByType : _checkProcessor.SalesTaxByType; }
        }

        public decimal TaxExempt
        {
            // Tax forgiven at check level wins unless it is zero. Otherwise the exemptions from
            // the gross-sale and general non-revenue adjustment processors are added, for example
            // 1.20 + 0.30 = 1.50.
            get { return _checkProcessor.SalesTaxForgiven == 0 ? _salesAdjustments.TaxExempt + _salesAdjustmentsNonRevenue.TaxExempt : _checkProcessor.SalesTaxForgiven; }
        }

        public decimal TaxOwed
        {
            // Both terms use the fallbacks above, so the check-level and item-level sources can be
            // mixed: check tax with item-level exemptions, or the reverse.
            get { return SalesTax - TaxExempt; }
        }

        public decimal NonRevenueSalesTax
        {
            get { return _orderItems.SalesNonRevenueTax; }
        }

        public decimal NonRevenueTaxExempt
        {
            get { return _salesAdjustmentsNonRevenue.TaxExempt; }
        }

        public decimal NonRevenueTaxOwed
        {
            get { return NonRevenueSalesTax - NonRevenueTaxExempt; }
        }

        public decimal GratuityTax
        {
            get { return _gratuities.SalesTax; }
        }

        public decimal GratuityTaxExempt
        {
            get { return _gratuities.TaxExempt; }
        }

        public decimal GratuityTaxOwed
        {
            // Gratuity tax is kept entirely separate from sales tax and enters RevenueExpected on
            // its own.
            get { return GratuityTax - GratuityTaxExempt; }
        }

        public decimal Payments
        {
            get { return _payments.TotalPayments; }
        }

        /// <summary>
        /// Concatenates the stored lists in the order of paymentTypes. Unknown types are skipped,
        /// and a type listed twice adds its payments twice. A new list is built on every call.
        /// </summary>
        public List<DTO.Sales.CheckPayment> CheckPaymentsByPaymentType(List<PaymentType> paymentTypes)
        {
            var cp = new List<DTO.Sales.CheckPayment>();
            foreach(var pt in paymentTypes)
            {
                if (_checkPaymentsByType.ContainsKey(pt) && _checkPaymentsByType[pt] != null)
                {
                    cp.AddRange(_checkPaymentsByType[pt]);
                }
            }
            return cp;
        }

        /// <summary>
        /// Except removes every payment that RefundsByPaymentType finds, comparing by
        /// CheckPayment's own equality. With reference equality the match still works, because both
        /// sides are drawn from the same stored instances. Except also returns each remaining
        /// element only once.
        /// </summary>
        public IEnumerable<DTO.Sales.CheckPayment> PaymentsByPaymentType(List<PaymentType> paymentTypes)
        {
            var payments = CheckPaymentsByPaymentType(paymentTypes);
            var refunds = RefundsByPaymentType(paymentTypes);
            return payments.Except(refunds);
        }

        /// <summary>
        /// A payment counts as a refund if it is a Refund transaction, a Void on a Refund check, or
        /// a Void whose ParentPaymentId points at a payment already found by the first two rules.
        /// Example: refund R with id A on any check, plus void V on a NewCheck whose
        /// ParentPaymentId is A, returns both R and V. The parent lookup goes one level deep only.
        /// </summary>
        public IEnumerable<DTO.Sales.CheckPayment> RefundsByPaymentType(List<PaymentType> paymentTypes)
        {
            var refunds =
                CheckPaymentsByPaymentType(paymentTypes).Where(p => p.TransactionType == TransactionType.Refund);
            refunds = refunds.Union(CheckPaymentsByPaymentType(paymentTypes).Where(cp => cp.TransactionType == TransactionType.Void && cp.CheckTransactionType == CheckTransactionType.Refund)).ToList();
            // The lambda reads refunds while ToList enumerates the Union, which is before the
            // assignment completes, so it sees the list built on the previous line.
            refunds = refunds.Union(CheckPaymentsByPaymentType(paymentTypes).Where(v => v.TransactionType == TransactionType.Void).Where(v => v.ParentPaymentId != null && refunds.Any(r => r.PaymentId == (Guid)v.ParentPaymentId))).ToList();
            return refunds;
        }

        public decimal Refunds
        {
            get { return _payments.TotalRefunds; }
        }

        public decimal CashSalesCollected
        {
            get { return _payments.CashSalesCollected; }
        }

        public double CashSalesCollectedCount
        {
            get { return _payments.CashSalesCollectedCount; }
        }
        
        public decimal CashSalesRefunded
        {
            get { return _payments.CashSalesRefunded; }
        }

        public double CashSalesRefundedCount
        {
            get { return _payments.CashSalesRefundedCount; }
        }

        public decimal CreditExpectedDeposit
        {
            // Refunded amounts are added, not subtracted, so their sign as supplied by
            // PaymentProcessor decides whether they lower the total. The gift card, deposit and
            // alternate expected deposits below are summed the same way.
            get { return CreditSalesCollected + CreditTipsCollected + CreditSalesRefunded + CreditTipsRefunded; }
        }

        public decimal CreditSalesCollected
        {
            get { return _payments.CreditSalesCollected; }
        }

        public decimal CreditSalesRefunded
        {
            get { return _payments.CreditSalesRefunded; }
        }

        public double CreditSalesCollectedCount
        {
            get { return _payments.CreditSalesCollectedCount; }
        }

        public double CreditSalesRefundedCount
        {
            get { return _payments.CreditSalesRefundedCount; }
        }

        public decimal CreditTipsCollected
        {
            get { return _payments.CreditTipsCollected; }
        }

        public decimal CreditTipsRefunded
        {
            get { return _payments.CreditTipsRefunded; }
        }

        public decimal GiftCardExpectedDeposit
        {
            get { return GiftCardSalesCollected + GiftCardSalesRefunded + GiftCardTipsCollected + GiftCardTipsRefunded; }
        }

        public decimal GiftCardSalesCollected
        {
            get { return _payments.GiftCardSalesCollected; }
        }

        public decimal GiftCardSalesRefunded
        {
            get { return _payments.GiftCardSalesRefunded; }
        }

        public double GiftCardSalesCollectedCount
        {
            get { return _payments.GiftCardSalesCollectedCount; }
        }

        public double GiftCardSalesRefundedCount
        {
            get { return _payments.GiftCardSalesRefundedCount; }
        }

        public decimal GiftCardTipsCollected
        {
            get { return _payments.GiftCardTipsCollected; }
        }

        public decimal GiftCardTipsRefunded
        {
            get { return _payments.GiftCardTipsRefunded; }
        }

        public decimal DepositExpectedDeposit
        {
            // Deposit media carry no tip terms, so only sales collected and refunded are summed.
            get { return DepositSalesCollected + DepositSalesRefunded; }
        }

        public decimal DepositSalesCollected
        {
            get { return _payments.DepositSalesCollected; }
        }

        public decimal DepositSalesRefunded
        {
            get { return _payments.DepositSalesRefunded; }
        }

        public double DepositSalesCollectedCount
        {
            get { return _payments.DepositSalesCollectedCount; }
        }

        public double DepositSalesRefundedCount
        {
            get { return _payments.DepositSalesRefundedCount; }
        }

        public decimal AlternateExpectedDeposit
        {
            get { return AlternateSalesCollected + AlternateTipsCollected + AlternateSalesRefunded + AlternateTipsRefunded; }
        }

        public decimal AlternateSalesCollected
        {
            get { return _payments.AlternateSalesCollected; }
        }

        public decimal AlternateSalesRefunded
        {
            get { return _payments.AlternateSalesRefunded; }
        }

        public double AlternateSalesCollectedCount
        {
            get { return _payments.AlternateSalesCollectedCount; }
        }

        public double AlternateSalesRefundedCount
        {
            get { return _payments.AlternateSalesRefundedCount; }
        }

        public decimal AlternateTipsCollected
        {
            get { return _payments.AlternateTipsCollected; }
        }

        public decimal AlternateTipsRefunded
        {
            get { return _payments.AlternateTipsRefunded; }
        }

        public decimal CashBeforePaidouts
        {
            // Cash collected plus cash refunded, combined by sign as PaymentProcessor reports
            // them.
            get { return CashSalesCollected + CashSalesRefunded ; }
        }

        public decimal Paidouts
        {
            // Paid-ins and paid-outs come back as one combined figure, which CashOwedToHouse and
            // CashOnHand add as it is.
            get { return _paidouts.PaidInsPaidOuts; }
        }

        public decimal StartingBanks
        {
            get { return _paidouts.StartingBanks; }
        }

        public decimal CashDrops
        {
            get { return _paidouts.CashDrops; }
        }

        public decimal CashDeposits
        {
            get { return _paidouts.CashDeposits; }
        }

        public decimal TotalDeposits
        {
            get { return _paidouts.TotalDeposits; }
        }

        public decimal TipsPaidout
        {
            // Charged and refunded tips plus gratuities. It is subtracted from cash owed only when
            // _includeChargedTipsInCashOwed is set.
            get { return TipsCharged + TipsRefunded + Gratuities; }
        }

        public decimal TipsCharged
        {
            // Tips from credit, alternate and gift card media only; cash payments add no tip term.
            get { return CreditTipsCollected + AlternateTipsCollected + GiftCardTipsCollected; }
        }

        public decimal TipsRefunded
        {
            get { return CreditTipsRefunded + AlternateTipsRefunded + GiftCardTipsRefunded; }
        }

        public decimal TipShareContribution
        {
            get { return _cashouts.TipShareAmount; }
        }

        public Dictionary<Guid, decimal> TipShareContributionByJobId
        {
            get { return _cashouts.TipShareAmountByJobId; }
        }

        public decimal CashOwedToHouse
        {
            // Example: cash 500.00, tip share 20.00, paid-outs -50.00 and TipsPaidout 80.00 give
            // 390.00 with the flag set, and 470.00 without it.
            get { return CashBeforePaidouts + TipShareContribution + Paidouts - (_includeChargedTipsInCashOwed ? TipsPaidout : 0); }
        }

        public decimal CashExpectedDeposit
        {
            // Removes the tip share that CashOwedToHouse added, for example 390.00 - 20.00 =
            // 370.00. CashOwedLessTipshare below uses the same formula.
            get { return CashOwedToHouse - TipShareContribution; }
        }

        public decimal CashOwedLessTipshare
        {
            get { return CashOwedToHouse - TipShareContribution; }
        }

        public decimal OverShort
        {
            // Example: deposits 300.00 + drops 250.00 - banks 200.00 - expected 370.00 gives
            // -20.00. A negative result means that deposits and drops, net of the starting banks,
            // came in below the expected deposit.
            get { return CashDeposits + CashDrops - StartingBanks - CashExpectedDeposit; }
        }

        public decimal CashOnHand
        {
            // Starts from the banks, removes everything already deposited, then adds net cash and
            // paid-ins/outs, for example 200.00 - 300.00 + 500.00 - 50.00 = 350.00.
            get { return StartingBanks - TotalDeposits + CashBeforePaidouts + Paidouts; }
        }

        public decimal MediaExpected
        {
            get { return RevenueExpected; }
        }

        public decimal RevenueExpected
        {
            // What the sales side says should have been taken in: net sales and tax, non-revenue
            // sales, gratuities and their tax, and charged and refunded tips. Cash tip share is
            // not part of it.
            get { return NetSales + TaxOwed + NetSalesNonRevenue + Gratuities + GratuityTaxOwed + TipsCharged + TipsRefunded; }
        }

        public decimal MediaCollected
        {
            get { return RevenueTotal; }
        }

        public decimal RevenueTotal
        {
            get { return RevenueTotalNotIncludingTips + TipsCharged + TipsRefunded; }
        }

        public decimal RevenueTotalNotIncludingTips
        {
            get
            {
                // All five media's collected and refunded amounts, plus the session-level
                // unclaimed deposit payments.
                return CreditSalesCollected + CashSalesCollected + GiftCardSalesCollected + DepositSalesCollected + AlternateSalesCollected +
                       (CreditSalesRefunded + CashSalesRefunded + GiftCardSalesRefunded + DepositSalesRefunded + AlternateSalesRefunded) +
                       UnclaimedDepositPayments;
            }
        }

        public decimal UnclaimedDepositPayments
        {
            get { return _unclaimedDepositPayments; }
        }

        public decimal CheckVariance
        {
            // A positive result means more was collected than the sales figures expect, and a
            // negative result means less.
            get { return RevenueTotal - RevenueExpected; }
        }

        public decimal CheckToMasterCheckVariance
        {
            // Each master-check line is rounded on its own to two places with Math.Round's default
            // banker's rounding before summing. For example, 1.115 × 3 = 3.345 rounds to 3.34, not
            // 3.35.
            get { return _orderItems.OrderItemsTotal - _orderItemsFromMasterCheck.Sum(o => Math.Round(o.Price * o.Quantity, 2)); }
        }

        public decimal GuestCount
        {
            get { return _numberInParty; }
        }

        public decimal GuestCountAdvanced
        {
            get { return _numberInPartyAdvanced; }
        }

        public decimal GuestAverageNetSale
        {
            // A guest count of zero returns 0 instead of dividing. Example: 250.00 over 12 guests
            // gives 20.8333, which rounds to 20.83.
            get { return GuestCount == 0 ? 0 : Math.Round(NetSales / GuestCount, 2, MidpointRounding.ToEven); }
        }
        
        public int CheckCount
        {
            get { return _checkCount; }
        }

        public int NoSaleCount
        {
            get { return _noSaleCount; }
        }

        public decimal CoverCount
        {
            // Both cover counts come straight from OrderItemProcessor and are not tied to
            // GuestCount.
            get { return _orderItems.CoverCount; }
        }

        public decimal ComponentCoverCount
        {
            get { return _orderItems.ComponentCoverCount; }
        }

    }
}
