/*
 * Reads tax rates from DataContext: TaxRate rows by id or in full, and rates projected into the
 * DTO TaxRate. The DTO lookups cover the first row overall, or the first pricing level junction
 * tied to a menu item, component item or serving option item. All three junction lookups share one
 * rule: they read the rate through the junction's TaxCategory and fall back to 0. Inserting is not
 * supported.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Renrotec.DAL.DTO.Taxes;

namespace Renrotec.DAL
{
    public class TaxRateDal : GenericDal<TaxRate>
    {
        /// <summary>
        /// Key selector for the generic base: a rate's key is its TaxRateId.
        /// </summary>
        protected override Func<TaxRate, Guid> PrimaryKeyField
        {
            get
            {
                return delegate(TaxRate tax)
                    {
                        return tax.TaxRateId;
                    };
            }
        }

        /// <summary>
        /// Only Rate is filled in the returned DTO. Returns null when the table has no rows, and
        /// with no ordering the row chosen is whichever one the database yields first.
        /// </summary>
        public Renrotec.DAL.DTO.Taxes.TaxRate SelectSingleRecord()
        {
            IQueryable<Renrotec.DAL.DTO.Taxes.TaxRate> qry = from taxRate in DataContext.TaxRates
                                                         select new Renrotec.DAL.DTO.Taxes.TaxRate
                                                             {
                                                                 Rate = taxRate.Rate
                                                             };
            return qry.FirstOrDefault();
        }

        public override List<TaxRate> SelectRecordAll()
        {
            IQueryable<TaxRate> qry = from taxRate in DataContext.TaxRates
                                      select taxRate;

            return qry.ToList();
        }

        public override TaxRate SelectRecordById(Guid id)
        {
            IQueryable<TaxRate> qry = from taxRate in DataContext.TaxRates
                                      where taxRate.TaxRateId.Equals(id)
                                      select taxRate;
            return qry.FirstOrDefault();
        }

        public override Guid InsertRecord(TaxRate entity, Guid currentUser)
        {
            throw new NotSupportedException();
        }

        public Renrotec.DAL.DTO.Taxes.TaxRate GetRateForMenuItem(Guid menuId, Guid menuItemId)
        {
           var query = from pricingLevelJunction in DataContext.PricingLevelJunctions
                            where pricingLevelJunction.MenuItemId == menuItemId 
                            select new Renrotec.DAL.DTO.Taxes.TaxRate
                            {
                                // No matching junction gives null. A junction with no TaxCategory,
                                // or whose category has no TaxRate, gives a DTO with Rate 0 rather
                                // than null. Otherwise the category's rate is copied, so 0.08
                                // stays 0.08.
                                Rate = pricingLevelJunction.TaxCategory == null || pricingLevelJunction.TaxCategory.TaxRate == null ? 0 : pricingLevelJunction.TaxCategory.TaxRate.Rate
                            };

            return query.FirstOrDefault();
        }

        public Renrotec.DAL.DTO.Taxes.TaxRate GetRateForComponentItem(Guid menuId, Guid componentItemId)
        {
            // Filters on MenuItemComponentId and takes the first such junction when several share
            // it.
            var query = from pricingLevelJunction in DataContext.PricingLevelJunctions
                        where pricingLevelJunction.MenuItemComponentId == componentItemId
                        select new Renrotec.DAL.DTO.Taxes.TaxRate
                        {
                            Rate = pricingLevelJunction.TaxCategory == null || pricingLevelJunction.TaxCategory.TaxRate == null ? 0 : pricingLevelJunction.TaxCategory.TaxRate.Rate
                        };

            return query.FirstOrDefault();
        }

        public Renrotec.DAL.DTO.Taxes.TaxRate GetRateForServingOptionItem(Guid menuId, Guid servingOptionItemId)
        {
            // Same rate rule as the menu item lookup, keyed on MenuItemComponentServingOptionId.
            var query = from pricingLevelJunction in DataContext.PricingLevelJunctions
                        where pricingLevelJunction.MenuItemComponentServingOptionId == servingOptionItemId
                        select new Renrotec.DAL.DTO.Taxes.TaxRate
                        {
                            Rate = pricingLevelJunction.TaxCategory == null || pricingLevelJunction.TaxCategory.TaxRate == null ? 0 : pricingLevelJunction.TaxCategory.TaxRate.Rate
                        };

            return query.FirstOrDefault();
        }

    }
}
