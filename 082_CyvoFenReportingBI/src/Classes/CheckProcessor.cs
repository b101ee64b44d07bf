/*
 * Collects checks that pass an open/closed filter and keeps a running per-tax-id total of tax,
 * forgiven tax and owed tax as they are added or removed. AddCheck applies the filter and hands
 * accepted checks to ProcessCheck, which stores each check and updates the tax dictionary.
 * RemoveCheck reverses that bookkeeping for checks it finds by id. The list-based getters and the
 * SalesTax sums read the stored checks. SalesTaxByType returns the dictionary itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Checks;
using CyvoFen.Reporting.BI.DTO.Sales.Taxes;
using CyvoFen.Reporting.BI.Interfaces;

namespace CyvoFen.Reporting.BI.Classes
{
    public class CheckProcessor : ICheckProcessor
    {
        /// <summary>
        /// Holds every accepted check, of every transaction type, in the order it was added.
        /// </summary>
        private List<Check> _checks;
        /// <summary>
        /// Fixed at construction; AddCheck decides from it which checks are kept.
        /// </summary>
        private readonly CheckFilter.CheckOpenOrClosedFilter _checkOpenOrClosedFilter;
        /// <summary>
        /// Keyed by tax id; entries are created on first use and are never deleted, so a total can
        /// fall back to zero and stay listed.
        /// </summary>
        private Dictionary<Guid, TaxTypeTaxes> _taxTypeTaxes = new Dictionary<Guid, TaxTypeTaxes>();

        /// <summary>
        /// A plain new CheckProcessor() binds here rather than to the optional-parameter overload,
        /// with the same all-checks result.
        /// </summary>
        public CheckProcessor()
        {
            Initialize();
            _checkOpenOrClosedFilter = CheckFilter.CheckOpenOrClosedFilter.OpenOrClosed;
        }

        public CheckProcessor(CheckFilter.CheckOpenOrClosedFilter checkFilter = CheckFilter.CheckOpenOrClosedFilter.OpenOrClosed)
        {
            Initialize();
            _checkOpenOrClosedFilter = checkFilter;
        }



        /// <summary>
        /// Replaces both collections with empty ones, including the dictionary created by the field
        /// initializer.
        /// </summary>
        private void Initialize()
        {
            _checks = new List<Check>();
            _taxTypeTaxes = new Dictionary<Guid, TaxTypeTaxes>();
        }

        /// <summary>
        /// Each tax line adds its own Tax, but Forgiven and Owed add the whole check's values once
        /// per tax line: a check with two tax lines and TaxOwed 3 adds 3 to Owed under both tax
        /// ids.
        /// </summary>
        private void ProcessCheck(Check check)
        {
            _checks.Add(check);

            foreach (var checkTaxType in check.Taxes)
            {
                if (!_taxTypeTaxes.ContainsKey(checkTaxType.TaxId))
                {
                    _taxTypeTaxes.Add(checkTaxType.TaxId, new TaxTypeTaxes
                    {
                        TaxId = checkTaxType.TaxId
                    });
                }
                _taxTypeTaxes[checkTaxType.TaxId].Tax += checkTaxType.Tax;
                _taxTypeTaxes[checkTaxType.TaxId].Forgiven += check.TaxForgiven;
                _taxTypeTaxes[checkTaxType.TaxId].Owed += check.TaxOwed;
            }
        }

        /// <summary>
        /// A filter value other than the three tested here drops every check without error.
        /// </summary>
        public void AddCheck(Check check)
        {
            if (_checkOpenOrClosedFilter == CheckFilter.CheckOpenOrClosedFilter.Open)
            {
                if (CheckFilter.IsOpen(check))
                {
                    ProcessCheck(check);
                }
            }
            else if (_checkOpenOrClosedFilter == CheckFilter.CheckOpenOrClosedFilter.Closed)
            {
                if (CheckFilter.IsClosed(check))
                {
                    ProcessCheck(check);
                }
            }
            else if (_checkOpenOrClosedFilter == CheckFilter.CheckOpenOrClosedFilter.OpenOrClosed)
            {
                ProcessCheck(check);
            }
        }

        /// <summary>
        /// Takes the checks back out, with their share of the per-tax-type totals.
        /// </summary>
        public void RemoveCheck(List<Check> checks)
        {
            foreach (var check in checks)
            {
                var removed = _checks.RemoveAll(o => o.CheckId == check.CheckId);
                if (removed == 0)
                {
                    continue;
                }

                foreach (var checkTaxType in check.Taxes)
                {
                    if (_taxTypeTaxes.ContainsKey(checkTaxType.TaxId))
                    {
                        _taxTypeTaxes[checkTaxType.TaxId].Tax -= checkTaxType.Tax;
                        _taxTypeTaxes[checkTaxType.TaxId].Forgiven -= check.TaxForgiven;
                        _taxTypeTaxes[checkTaxType.TaxId].Owed -= check.TaxOwed;
                    }
                }
            }
        }

        /// <summary>
        /// ToList copies the matches, so later AddCheck or RemoveCheck calls leave the returned
        /// sequence unchanged.
        /// </summary>
        public IEnumerable<Check> GetSalesRefundAndPaidoutChecks()
        {
            return _checks
                .Where(o =>
                    o.TransactionType == CheckTransactionType.Sales ||
                    o.TransactionType == CheckTransactionType.PaidTransaction ||
                    o.TransactionType == CheckTransactionType.Refund).ToList();
        }

        public IEnumerable<Check> GetSalesAndRefundChecks()
        {
            return _checks
                .Where(o =>
                    o.TransactionType == CheckTransactionType.Sales ||
                    o.TransactionType == CheckTransactionType.Refund).ToList();
        }

        /// <summary>
        /// Sums only Sales and Refund checks, so paid-transaction checks are left out here but
        /// still count in SalesTaxByType.
        /// </summary>
        public decimal SalesTax
        {
            get { return GetSalesAndRefundChecks().Sum(o => o.Tax); }
        }

        public decimal SalesTaxOwed
        {
            get { return GetSalesAndRefundChecks().Sum(o => o.TaxOwed); }
        }

        public decimal SalesTaxForgiven
        {
            get { return GetSalesAndRefundChecks().Sum(o => o.TaxForgiven); }
        }

        /// <summary>
        /// Returns the live dictionary, so changes made through it alter this processor's totals.
        /// </summary>
        public Dictionary<Guid, TaxTypeTaxes> SalesTaxByType
        {
            get
            {
                return _taxTypeTaxes;
            }
        }
    }
}
