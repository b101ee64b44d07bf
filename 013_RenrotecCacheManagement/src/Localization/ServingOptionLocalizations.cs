/*
 * Holds serving option localizations in Description order and hands them to the configuration.
 * InitializeCache reads them through the shared CacheManager's CALSAVOJson data, builds the list,
 * then sets config.Definitions.ServingOptionLocalizations to a dictionary keyed by
 * ServingOptionLocalizationId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.Localization;
using Renrotec.CacheManagement.CALSAVOJsonDAL;

namespace Renrotec.CacheManagement.Localization
{
    internal class ServingOptionLocalizations : BaseCacheData, ICacheData
    {
        private List<ServingOptionLocalization> _servingOptionLocalizationList = new List<ServingOptionLocalization>();
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        /// <summary>
        /// Default "parameterless" constructor
        /// </summary>
        public ServingOptionLocalizations()
        {
        }

        /// <summary>
        /// Underlying ServingOptionLocalization list
        /// </summary>
        internal List<ServingOptionLocalization> ServingOptionLocalizationList
        {
            get { return _servingOptionLocalizationList; }
            set { _servingOptionLocalizationList = value; }
        }

        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);
            try
            {
                // If reading or sorting throws, the field keeps its previous list, so a failed
                // reload leaves the earlier data in place with ErrorsInitializingCache set to
                // true.
                this._servingOptionLocalizationList = _cacheManager.CALSAVOJson.CacheData.ServingOptionLocalizations.GetAllItems().OrderBy(i => i.Description).ToList();

                // Two items sharing an id, say 12, make ToDictionary throw. By then the list has
                // already been replaced, but config keeps its old dictionary.
                config.Definitions.ServingOptionLocalizations =
                    this._servingOptionLocalizationList.ToDictionary(a => a.ServingOptionLocalizationId);

                // Set from local time, and only after both assignments succeed.
                Timestamp = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                this.ErrorsInitializingCache = true;
            }
        }

        #region Overrides

        public override int GetHashCode()
        {
            return ServingOptionLocalizationList.GetHashCode();
        }

        #endregion

        #region Object Properties

        /// <summary>
        /// Returns true if this cache collection contains valid entries
        /// </summary>
        public override bool IsValidCache
        {
            get { return ServingOptionLocalizationList != null; }
        }

        #endregion
    }
}
