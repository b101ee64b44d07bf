/*
 * Queries pricing level junction rows from the shared DataContext, looking them up by their own id
 * or by the menu item, component or serving option row they point to. Single lookups return the
 * first match or null, and list lookups return an empty list when nothing matches. Two of the
 * lookups reach junctions through MenuItemComponentServingOptions. Inserting through this class is
 * not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Taxes;

namespace Renrotec.DAL
{
    public class PricingLevelJunctionDal : GenericDal<PricingLevelJunction>
    {
        /// <summary>
        /// Key selector for the generic base: a junction's key is its PricingLevelJunctionId.
        /// </summary>
        protected override Func<PricingLevelJunction, Guid> PrimaryKeyField
        {
            get
            {
                return delegate(PricingLevelJunction pricingLevelJunction)
                    {
                        return pricingLevelJunction.PricingLevelJunctionId;
                    };
            }
        }

        public override List<PricingLevelJunction> SelectRecordAll()
        {
            IQueryable<PricingLevelJunction> qry = from pricingLevelJunctions in DataContext.PricingLevelJunctions
                                                   select pricingLevelJunctions;
            return qry.ToList();
        }

        public override PricingLevelJunction SelectRecordById(System.Guid id)
        {
            IQueryable<PricingLevelJunction> qry = from pricingLevelJunctions in DataContext.PricingLevelJunctions
                                                   where pricingLevelJunctions.PricingLevelJunctionId == id
                                                   select pricingLevelJunctions;
            return qry.FirstOrDefault();
        }

        public override Guid InsertRecord(PricingLevelJunction entity, Guid currentUser)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// No ordering is applied, so when several junctions share the menu item, the row returned
        /// is whichever one the database yields first.
        /// </summary>
        public PricingLevelJunction GetPricingLevelJunctionForMenuItem(Guid menuItemId)
        {
            var qry = from pricingLevelJunction in DataContext.PricingLevelJunctions
                      where pricingLevelJunction.MenuItemId == menuItemId
                      select pricingLevelJunction;

            return qry.FirstOrDefault();
        }

        /// <summary>
        /// Matches on ComponentId, unlike the component rate lookup in TaxRateDal, which filters on
        /// MenuItemComponentId.
        /// </summary>
        public List<PricingLevelJunction> GetPricingLevelJunctionsForComponentItem(Guid componentItemId)
        {
            var qry = from pricingLevelJunction in DataContext.PricingLevelJunctions
                      where pricingLevelJunction.ComponentId == componentItemId
                      select pricingLevelJunction;

            return qry.ToList();
        }

        public PricingLevelJunction GetPricingLevelJunctionForServingOptionItem(Guid servingOptionItemId)
        {
            var qry = from pricingLevelJunction in DataContext.PricingLevelJunctions
                      where pricingLevelJunction.MenuItemComponentServingOptionId == servingOptionItemId
                      select pricingLevelJunction;

            return qry.FirstOrDefault();
        }

        /// <summary>
        /// Joins each junction to its serving option link by MenuItemComponentServingOptionId and
        /// keeps those whose link has both the given menu item and the given serving option.
        /// Junctions without a link drop out of the join.
        /// </summary>
        public List<PricingLevelJunction> GetPricingLevelJunctionsForMenuItemServingOption(Guid menuItemId, Guid servingOptionId)
        {           
            var retVal = (from plj in DataContext.PricingLevelJunctions
                          join micso in DataContext.MenuItemComponentServingOptions on
                              plj.MenuItemComponentServingOptionId equals micso.MenuItemComponentServingOptionId
                          where micso.MenuItemId == menuItemId && micso.ServingOptionId == servingOptionId
                          select plj).ToList();

            return retVal;
        }

        /// <summary>
        /// Takes only the first link row matching both componentId and servingOptionId and returns
        /// that row's junctions. If no link matches, the empty list created first is returned
        /// rather than null.
        /// </summary>
        public List<PricingLevelJunction> GetPricingLevelJunctionsForComponentServingOptions(Guid componentId, Guid servingOptionId)
        {
            var pricingJunctions = new List<PricingLevelJunction>();

            MenuItemComponentServingOption option = DataContext.MenuItemComponentServingOptions.Where(micso => micso.ComponentId == componentId && micso.ServingOptionId == servingOptionId).FirstOrDefault();
            if (option != null)
            {
                pricingJunctions = option.PricingLevelJunctions.ToList();
            }

            return pricingJunctions;
        }
    }
}
