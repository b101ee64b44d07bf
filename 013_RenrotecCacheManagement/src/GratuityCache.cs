/*
 * Builds configuration gratuity DTOs from the CALSAVO JSON cache, copying each gratuity and its
 * taxes and attaching the areas where an automatic gratuity may apply. The result fills
 * GratuityList and config.Definitions.Gratuities, keyed by GratuityId. The full area list is
 * fetched once up front and serves as the fallback when the per-gratuity area lookup fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Cache object for gratuities
    /// </summary>
    internal class GratuityCache : BaseCacheData, ICacheData
    {
        #region Member Variables
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        private List<DAL.DTO.Configuration.Gratuity> _gratuityList = new List<DAL.DTO.Configuration.Gratuity>();
        #endregion

        #region Constructors

        public GratuityCache()
        {
        }
        #endregion

        #region Properties

        internal IList<DAL.DTO.Configuration.Gratuity> GratuityList
        {
            get { return _gratuityList; }
        }
        #endregion

        #region Public methods

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);

            // This is read outside the try, so a failure here leaves InitializeCache by exception
            // instead of setting ErrorsInitializingCache.
            List<Guid> areas = _cacheManager.CALSAVOJson.CacheData.Areas.GetAllItems().Select(a => a.AreaId).ToList();
            // Starts true and flips to false on the first failed area lookup, so every later
            // automatic gratuity skips the lookup and gets all areas.
            bool NewWorkflow = true;

               

            try
            {
                // The list is cleared, not replaced, so a reload refills the same instance. After
                // a failure it keeps whatever items were added before the exception.
                _gratuityList.Clear();

                List<DAL.Gratuity> result = _cacheManager.CALSAVOJson.CacheData.Gratuities.GetAllItems();
                foreach (var gratuity in result)
                {
                    // NumberInPartyThreshold is kept only for automatic gratuities: automatic with
                    // 8 gives 8, automatic with null gives 0, and manual with 8 gives 0.
                    var cachedGratuity = new DAL.DTO.Configuration.Gratuity
                    {
                        GratuityId = gratuity.GratuityId,
                        AllowUserDefinableAmount = gratuity.AllowUserDefinableAmount,
                        Amount = gratuity.Amount,
                        ApplyAutomatically = gratuity.ApplyAutomatically,
                        IsPercentage = gratuity.IsPercentage,
                        IsActive = gratuity.IsActive,
                        Name = gratuity.Name,
                        NumberInPartyThreshold = gratuity.ApplyAutomatically ? gratuity.NumberInPartyThreshold ?? 0 : 0,
                        IsBasedOnNetSales = gratuity.IsBasedOnNetSales
                    };

                    cachedGratuity.Taxes = new List<DAL.DTO.MenuItems.Tax>();

                    // Tax copies use DisplayOrder 0 when it is null. A null Taxes collection
                    // throws and is caught below.
                    gratuity.Taxes.ToList().ForEach(t => cachedGratuity.Taxes.Add(new DAL.DTO.MenuItems.Tax
                    {
                        TaxId = t.TaxId,
                        TaxRate = t.TaxRate,
                        DisplayName = t.DisplayName,
                        DisplayOrder = t.DisplayOrder??0,
                        DisplaySeparately = t.DisplaySeparately
                    }));

                    if (_gratuityList == null)
                        _gratuityList = new List<DAL.DTO.Configuration.Gratuity>();

                    // Gratuities that are not applied automatically get no valid areas.
                    if (gratuity.ApplyAutomatically)
                    {
                        if (NewWorkflow)
                        {
                            try
                            {
                                cachedGratuity.ValidAutoApplyAreas.AddRange(_cacheManager.CALSAVOJson.CacheData.Gratuities.SelectAreasForAutoGratuity(cachedGratuity.GratuityId));
                            }
                            catch (Exception)
                            {
                                Log.Debug("AreaGratuities table does not exist. All areas get all auto gratuities");
                                NewWorkflow = false;
                                cachedGratuity.ValidAutoApplyAreas.AddRange(areas);
                            }
                        }
                        else
                        {
                            cachedGratuity.ValidAutoApplyAreas.AddRange(areas);
                        }
                    }

                    _gratuityList.Add(cachedGratuity);
                }

                // A duplicate GratuityId makes ToDictionary throw, which leaves the old config
                // dictionary and status unchanged.
                config.Definitions.Gratuities = _gratuityList.ToDictionary(g => g.GratuityId);

                Timestamp = DateTime.Now;
                status = CacheStatus.Ready;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                ErrorsInitializingCache = true;
            }
        }

        public override int GetHashCode()
        {
            // The hash follows the list instance, which reloads reuse, so it stays the same across
            // reloads.
            return GratuityList.GetHashCode();
        }

        public override bool IsValidCache
        {
            // The field starts as a list and is only ever replaced by a new one, so this reports
            // true.
            get { return GratuityList != null; }
        }
        #endregion
    }
}
