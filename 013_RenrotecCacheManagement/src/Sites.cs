using System;
using Renrotec.CacheManagement.DTO;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Site = Renrotec.DAL.DTO.Sites.Site;

namespace Renrotec.CacheManagement
{
    /// <summary>
    ///     This class makes the current site data available to the configuration
    /// </summary>
    class Sites : BaseCacheData, ICacheData

    {
        // Member Variables
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        private Site _currentSite = new Site();

        /// <summary>
        ///     Initializes the instance of the Sites Cache Object
        /// </summary>
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);

            try
            {
                // The site is matched on the application's site server id; when none matches, the
                // config keeps the empty Site created at construction.
                var siteData = _cacheManager.CALSAVOJson.CacheData.Sites.GetItemBySiteId(Renrotec.Common.Utils.ApplicationSettings.SiteServerId);
                if (siteData != null)
                {
                    CurrentSite = _cacheManager.CALSAVOJson.CacheData.Sites.GetItemBySiteId2(siteData.SiteId);
                    // Status becomes Ready only when a site was found.
                    status = CacheStatus.Ready;
                }

                // Assigned even when no site matched, so the config never holds a null site from
                // this path.
                config.Site = _currentSite;

                Timestamp = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                ErrorsInitializingCache = true;
            }
        }

        /// <summary>
        ///     Returns a hashcode representing the Sites information state of this instance
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Relies on the Site's string form, so two sites with equal text hash the same.
            return CurrentSite.ToString().GetHashCode();
        }


        #region IsValidCache override

        /// <summary>
        /// Returns whether or not this cache is valid (CACHEIT) by itself
        /// </summary>
        public override bool IsValidCache
        {
            get
            {
                // Valid only when a site with a non-empty id was loaded and the base checks pass.
                return
                    CurrentSite != null
                    && !ObjUtils.IsEmpty(CurrentSite.SiteId)
                    && base.IsValidCache;
            }
        }

        #endregion

        #region Private Setters and Getters
        internal Site CurrentSite
        {
            get { return _currentSite; }
            set { _currentSite = value; }
        }
        #endregion
    }
}
