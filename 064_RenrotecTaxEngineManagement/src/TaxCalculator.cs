/*
 * Acts as the front for tax work on one check. It holds the context that Initialize sets, namely
 * the site, a snapshot of the check's order items and the calculation mode, and it hands each
 * request to a strategy object created for that call. Initialize must run before
 * ApplyEligibleTaxes for an item and before RecalculateTax for a check, because those calls read
 * the snapshot, the site id and the mode. The context lives in fields, so calls for different
 * checks on one instance overwrite each other's context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Renrotec.CacheManagement;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.TaxEngine.Management.Strategies;
using log4net;
using StackExchange.Redis;

namespace Renrotec.TaxEngine.Management
{
    public class TaxCalculator
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ITaxEngineLookup _lookup;
        private readonly IDatabase _database;
        private Guid _siteId;
        private List<OrderItem> _allOrderItemsOnCheck;
        private int _taxCalculationType;

        public TaxCalculator(ICacheManager cacheManager, IDatabase database)
        {
            // The lookup is built from the cache manager and is passed only to the gratuity
            // strategy.
            _lookup = new TaxEngineLookup(cacheManager);
            _database = database;
        }

        public void Initialize(Check check, Guid siteId, int taxCalculationType)
        {
            _siteId = siteId;
            // ToList copies the list, so items added to check.OrderItems later are not seen by
            // item tax application until Initialize runs again.
            _allOrderItemsOnCheck = check.OrderItems.ToList();
            _taxCalculationType = taxCalculationType;
        }

        public void ApplyEligibleTaxes(OrderEntryConfiguration configuration, OrderItem orderItem)
        {
            // A fresh applier is built on each call from the configuration and from the item
            // snapshot taken in Initialize.
            var taxApplier = new OrderItemTaxApplier(configuration, _allOrderItemsOnCheck, _database);
            taxApplier.ApplyEligibleTaxes(orderItem, _siteId);
        }

        public void ApplyEligibleTaxes(CheckGratuity checkGratuity)
        {
            var taxApplier = new GratuityTaxStrategy(_lookup, _database);
            taxApplier.ApplyEliglbleTaxes(checkGratuity);
        }

        public void RecalculateTax(Check check)
        {
            var recalculator = new CheckTaxRecalculator();

            // Mode 1 computes tax from the grouped check totals; 0 and any other value use the
            // item-level amounts.
            switch (_taxCalculationType)
            {
                case 0:
                    recalculator.RecalculateTaxAtTheItemLevel(check);
                    break;
                case 1:
                    // All taxes depend on the check total.
                    recalculator.RecalculateTaxAtTheCheckLevel(check);
                    break;
                default:
                    recalculator.RecalculateTaxAtTheItemLevel(check);
                    break;
            }
        }

        public void RecalculateTax(OrderItem orderItem)
        {
            var recalculator = new OrderItemTaxRecalculator();
            recalculator.RecalculateTax(orderItem);
        }

        public void RecalculateTax(CheckGratuity checkGratuity)
        {
            var recalculator = new GratuityTaxStrategy(_lookup, _database);
            recalculator.RecalculateTax(checkGratuity);
        }
    }
}
