/*
 * Rebuilds a check's per-tax summary rows (check.Taxes) and its check-level tax totals from the
 * taxes already attached to its order items. Both public methods first wipe the summary, then
 * group the taxes of every taxable item by TaxId into one CheckTax row each, adding the item's
 * TaxablePrice to that row's exempt or taxable sales. They differ in how owed and forgiven amounts
 * are produced. The item-level path sums the amounts already on each item tax and then rounds the
 * sums. The check-level path multiplies the row's rate by its grouped sales and rounds once. In
 * both, the check totals are sums of the rounded rows.
 */
using System;
using System.Linq;
using System.Reflection;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Taxes;
using log4net;

namespace Renrotec.TaxEngine.Management.Strategies
{
    internal class CheckTaxRecalculator
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void RecalculateTaxAtTheItemLevel(Check check)
        {
            try
            {
                // Clearing must come first; without it, rows and totals from an earlier run would
                // be added to again and double up.
                ClearTaxes(check);

                foreach (var orderItem in check.OrderItems)
                {
                    // Items that are not taxable, or whose Taxes list is null, add nothing to any
                    // row, not even to sales.
                    if (orderItem.IsTaxable && orderItem.Taxes != null)
                    {
                        foreach (var orderItemTax in orderItem.Taxes)
                        {
                            // Taxes from different items that share a TaxId accumulate into the
                            // same row; the first such tax creates the row and sets its rate.
                            var checkTax = TryGetCheckTax(check, orderItemTax);
                            // TaxablePrice is added once per tax on the item, so an item carrying
                            // two taxes counts its price in both rows.
                            if (orderItem.TaxExempt)
                            {
                                checkTax.ExemptSales += orderItem.TaxablePrice;
                            }
                            else
                            {
                                checkTax.TaxableSales += orderItem.TaxablePrice;
                            }
                            checkTax.Owed += orderItemTax.Owed;
                            checkTax.Forgiven += orderItemTax.Forgiven;
                            // This running Tax sum is overwritten below once Owed and Forgiven are
                            // rounded.
                            checkTax.Tax += orderItemTax.Tax;
                        }
                    }
                }

                //---------------------------------------------------------------------- 
                // Calculate total tax value
                //---------------------------------------------------------------------- 
                foreach (var checkTax in check.Taxes)
                {
                    // Rounding happens after summing, so fractions carry to the row total: three
                    // items owing 0.333 each sum to 0.999 and round to 1.00, not 0.99. Math.Round
                    // on a decimal rounds midpoints to even, so 0.125 becomes 0.12.
                    checkTax.Owed = Math.Round(checkTax.Owed, 2);
                    checkTax.Forgiven = Math.Round(checkTax.Forgiven, 2);
                    // Rebuilding Tax from the rounded parts keeps Tax equal to Owed + Forgiven
                    // exactly.
                    checkTax.Tax = checkTax.Owed + checkTax.Forgiven;

                }

                // The rows are already rounded to two places, so these sums need no further
                // rounding.
                check.TaxForgiven = check.Taxes.Sum(o => o.Forgiven);
                check.TaxOwed = check.Taxes.Sum(o => o.Owed);
                check.Tax = check.TaxOwed + check.TaxForgiven;

                Log.DebugFormat("check tax owed = {0}", check.TaxOwed);
                Log.DebugFormat("check tax forgiven = {0}", check.TaxForgiven);
                Log.DebugFormat("check tax total = {0}", check.Tax);
                Log.DebugFormat("check taxes count = {0}", check.Taxes.Count);
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown with its stack trace intact; the check keeps
                // whatever was rebuilt before the failure.
                Log.Error(ex);
                throw;
            }
        }

        public void RecalculateTaxAtTheCheckLevel(Check check)
        {
            try
            {
                ClearTaxes(check);

                foreach (var orderItem in check.OrderItems)
                {
                    if (orderItem.IsTaxable && orderItem.Taxes != null)
                    {
                        foreach (var orderItemTax in orderItem.Taxes)
                        {
                            var checkTax = TryGetCheckTax(check, orderItemTax);
                            if (orderItem.TaxExempt)
                            {
                                checkTax.ExemptSales += orderItem.TaxablePrice;
                            }
                            else
                            {
                                checkTax.TaxableSales += orderItem.TaxablePrice;
                            }
                        }
                    }
                }

                //---------------------------------------------------------------------- 
                // Calculate total tax value
                //---------------------------------------------------------------------- 
                foreach (var checkTax in check.Taxes)
                {
                    // The rate is applied once to the combined sales rather than to each item's
                    // tax amounts: at rate 0.08, two items of 10.05 give 20.10 × 0.08 = 1.608,
                    // which rounds to 1.61.
                    checkTax.Owed = Math.Round(checkTax.TaxRate * checkTax.TaxableSales, 2);
                    // Forgiven is what the exempt sales would have owed at the same rate.
                    checkTax.Forgiven = Math.Round(checkTax.TaxRate * checkTax.ExemptSales, 2);
                    checkTax.Tax = checkTax.Owed + checkTax.Forgiven;
                }


                check.TaxForgiven = check.Taxes.Sum(o => o.Forgiven);
                check.TaxOwed = check.Taxes.Sum(o => o.Owed);
                check.Tax = check.TaxOwed + check.TaxForgiven;

                Log.DebugFormat("check tax owed = {0}", check.TaxOwed);
                Log.DebugFormat("check tax forgiven = {0}", check.TaxForgiven);
                Log.DebugFormat("check tax total = {0}", check.Tax);
                Log.DebugFormat("check taxes count = {0}", check.Taxes.Count);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        private static void ClearTaxes(Check check)
        {
            check.Taxes.Clear();

            check.Tax = 0m;
            check.TaxForgiven = 0m;
            check.TaxOwed = 0m;
        }

        /// <summary>
        /// Find-or-create keyed on TaxId: if no row exists, one is added with a new Guid and the
        /// rate and id of this item tax. Later item taxes with the same TaxId reuse that row and
        /// its first rate, even if their own rate differs.
        /// </summary>
        private static CheckTax TryGetCheckTax(Check check, OrderItemTax taxableObject)
        {
            if (!check.Taxes.Any(o => o.TaxId == taxableObject.TaxId))
            {
                var checkTax = new CheckTax
                {
                    CheckTaxId = Guid.NewGuid(),
                    TaxRate = taxableObject.TaxRate,
                    TaxId = taxableObject.TaxId
                };

                check.Taxes.Add(checkTax);

                return checkTax;
            }

            return check.Taxes.First(o => o.TaxId == taxableObject.TaxId);
        }

        /// <summary>
        /// Same find-or-create by TaxId, seeded from a gratuity tax instead of an item tax.
        /// </summary>
        private static CheckTax TryGetCheckTax(Check check, CheckGratuityTax taxableObject)
        {
            if (!check.Taxes.Any(o => o.TaxId == taxableObject.TaxId))
            {
                var checkTax = new CheckTax
                {
                    CheckTaxId = Guid.NewGuid(),
                    TaxRate = taxableObject.TaxRate,
                    TaxId = taxableObject.TaxId
                };

                check.Taxes.Add(checkTax);

                return checkTax;
            }
            return check.Taxes.First(o => o.TaxId == taxableObject.TaxId);
        }
    }
}
