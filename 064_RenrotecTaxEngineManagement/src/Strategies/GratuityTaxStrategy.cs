using System;
using System.Linq;
using System.Reflection;
using Renrotec.Common;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.Payments;
using log4net;
using StackExchange.Redis;

namespace Renrotec.TaxEngine.Management.Strategies
{
    /// <summary>
    /// Rebuilds the taxes on a check gratuity from the gratuity's configured taxes, keeping only
    /// those enabled in Redis, then recomputes the amounts.
    /// </summary>
    internal class GratuityTaxStrategy
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ITaxEngineLookup _lookup;
        private readonly IDatabase _db;

        public GratuityTaxStrategy(ITaxEngineLookup lookup, IDatabase database)
        {
            if(lookup == null)
                throw new ArgumentNullException("lookup");

            if (database == null)
                throw new ArgumentNullException("database");

            _lookup = lookup;
            _db = database;
        }

        public void ApplyEliglbleTaxes(CheckGratuity checkGratuity)
        {
            // Cleared first so re-applying never duplicates taxes and a non-taxable gratuity ends
            // with none.
            checkGratuity.CheckGratuityTaxes.Clear();
            Gratuity gratuity = _lookup.GetGratuityById(checkGratuity.GratuityId);
            if (checkGratuity.IsTaxable)
            {
                var taxes = (from t in gratuity.Taxes where TaxIsRuntimeEnabled(t) select new CheckGratuityTax
                                                                                            {
                                                                                                // Each applied tax gets a new id and a copy of the
                                                                                                // configured rate at this moment.
                                                                                                CheckGratuityTaxId = Guid.NewGuid(),
                                                                                                TaxId = t.TaxId,
                                                                                                TaxRate = t.TaxRate
                                                                                            }).ToList();
                Log.DebugFormat("Calculating gratuity tax. GratuityId: {0} | Number of taxes: {1}", checkGratuity.GratuityId, taxes.Count);
                checkGratuity.CheckGratuityTaxes.AddRange(taxes);
                    
            }
            else {
                Log.DebugFormat("CheckGratuity is not taxable. GratuityId = {0}", checkGratuity.GratuityId);
            }
            // Runs even when not taxable, so the tax amount resets to 0 and the total equals the
            // gratuity amount.
            RecalculateTax(checkGratuity);
        }

        public void RecalculateTax(CheckGratuity checkGratuity)
        {
            foreach (var checkGratuityTax in checkGratuity.CheckGratuityTaxes)
            {
                RecalculateTax(checkGratuity, checkGratuityTax);
            }
            checkGratuity.GratuityTaxAmount = checkGratuity.CheckGratuityTaxes.Sum(t => t.Owed);
            // Gratuity plus its tax, e.g. 10.00 + 0.80 = 10.80.
            checkGratuity.TotalGratuityAmount = checkGratuity.GratuityAmount + checkGratuity.GratuityTaxAmount;
        }

        private void RecalculateTax(CheckGratuity checkGratuity, CheckGratuityTax checkGratuityTax)
        {
            // A gratuity is taxed as one unit, so dividing by this quantity leaves the taxable
            // price unchanged.
            decimal quantity = 1.0M;
            decimal taxRate = checkGratuityTax.TaxRate;

            var extendedTaxAmount = TaxMath.GetExtendedTaxAmount(checkGratuity.TaxablePrice/quantity, quantity, taxRate);
            checkGratuityTax.UpdateTaxAmount(extendedTaxAmount, checkGratuity.TaxExempt);
                    
        }

        private bool TaxIsRuntimeEnabled(Tax tax)
        {
            var hashResult = _db.HashGet(RedisKeys.TaxSettingsHash(tax.TaxId), "Enabled");
            // A missing setting counts as enabled. Only a stored value that converts to false
            // disables the tax. This is one Redis read per tax.
            return !hashResult.HasValue || (hashResult.HasValue && (bool)hashResult);
        }
    }
}
