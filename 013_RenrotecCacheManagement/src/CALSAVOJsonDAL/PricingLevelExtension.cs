/*
 * Converts cached PricingLevels records into pricing level DTOs: all of them, one by id, or those
 * linked to a component or a menu item. The linked lookups first ask PricingLevelJunctions in the
 * shared cache for the matching junctions, take their PricingLevelId values, and then keep the
 * pricing levels whose id is among them. The alias makes PricingLevel the MenuItems DTO, and
 * GetAllItems alone returns Renrotec.DAL.PricingLevel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using PricingLevel = Renrotec.DAL.DTO.MenuItems.PricingLevel;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    /// <summary>
    /// Pricing Level Results Data
    /// </summary>
    public static class PricingLevelExtension
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        #region Convert all items into PricingLevel

        /// <summary>
        /// Copies five fields per record in source order, including Layer and Price unchanged.
        /// </summary>
        public static List<Renrotec.DAL.PricingLevel> GetAllItems(this List<PricingLevels> pricingLevels)
        {
            return pricingLevels.Select(pl => new Renrotec.DAL.PricingLevel()
            {
                Description = pl.Description,
                Layer = pl.Layer,
                Name = pl.Name,
                Price = pl.Price,
                PricingLevelId = pl.PricingLevelId
            }).ToList();
        }

        public static PricingLevel GetItemByPricingLvelId(this List<PricingLevels> pricingLevels, Guid pricingLvelId)
        {
            // Matches on the id argument; the first match wins, and when nothing matches the
            // result is null.
            return pricingLevels.Where(pl => pl.PricingLevelId == pricingLvelId)
                          .Select(pl => new PricingLevel()
                          {
                              Description = pl.Description,
                              Layer = pl.Layer,
                              Name = pl.Name,
                              Price = pl.Price,
                              PricingLevelId = pl.PricingLevelId
                          })
                          .FirstOrDefault();
        }

        public static List<PricingLevel> GetItemsByComponentId(this List<PricingLevels> pricingLevels, Guid componentId)
        {
            // This is a lazy sequence: the Select is not materialised, so it is walked again for
            // each pricing level that Contains tests below.
            var pricingLevelJunctions = _cacheManager.CALSAVOJson.CacheData.PricingLevelJunctions
                          .GetItemsByComponentId(componentId)
                          .Select(plj => plj.PricingLevelId);

            // Result order follows pricingLevels rather than the junctions, and repeated junctions
            // add nothing: levels [A, B, C] with junction ids [C, A, A] give [A, C]. A component
            // with no junctions gives an empty list.
            return pricingLevels.Where(pl => pricingLevelJunctions.Contains(pl.PricingLevelId))
                          .Select(pl => new PricingLevel()
                          {
                              Description = pl.Description,
                              Layer = pl.Layer,
                              Name = pl.Name,
                              Price = pl.Price,
                              PricingLevelId = pl.PricingLevelId
                          }).ToList();
        }

        /// <summary>
        /// Menu items are looked up through the junctions that name the menu item.
        /// </summary>
        public static List<PricingLevel> GetItemsByMenuItemId(this List<PricingLevels> pricingLevels, Guid menuItemId)
        {
            var pricingLevelJunctions = _cacheManager.CALSAVOJson.CacheData.PricingLevelJunctions
                          .GetItemsByMenuItemId(menuItemId)
                          .Select(plj => plj.PricingLevelId);

            // Filters the same way as GetItemsByComponentId, so the order comes from pricingLevels
            // and duplicate junction ids yield only one entry.
            return pricingLevels.Where(pl => pricingLevelJunctions.Contains(pl.PricingLevelId))
                          .Select(pl => new PricingLevel()
                          {
                              Description = pl.Description,
                              Layer = pl.Layer,
                              Name = pl.Name,
                              Price = pl.Price,
                              PricingLevelId = pl.PricingLevelId
                          }).ToList();
        }
        #endregion
    }
}
