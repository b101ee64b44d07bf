using log4net;
using Renrotec.CacheManagement.DTO;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.UnavailableItems;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// This class stores Unavailable Items Cache
    /// It reads and writes to a file to persist the data between login sessions. 
    /// </summary>
    class UnavailableItems : FileCacheData<DAL.DTO.UnavailableItems.UnavailableItems>, ICacheData, IUpdatableCacheEntry<DAL.DTO.UnavailableItems.UnavailableItems>
    {
        #region Constructor
        public UnavailableItems()
        {
            this.ErrorsInitializingCache = false;
        }

        #endregion

        #region Base Class Overrides
        protected override FileCache.CacheType CacheType
        {
            get { return FileCache.CacheType.JsonUnavailableItemData; }
        }

        protected override DAL.DTO.UnavailableItems.UnavailableItems DefaultValue
        {
            // An empty collection is used when no saved data is available.
            get { return new DAL.DTO.UnavailableItems.UnavailableItems(); }
        }
        #endregion
    }
}
