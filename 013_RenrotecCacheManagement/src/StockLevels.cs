using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.UnavailableItems;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Cache object for stock levels
    /// </summary>
    internal class StockLevels : FileCacheData<DAL.DTO.UnavailableItems.StockLevels>, IUpdatableCacheEntry<DAL.DTO.UnavailableItems.StockLevels>
    {
        protected override FileCache.CacheType CacheType
        {
            get { return FileCache.CacheType.JsonStockLevelData; }
        }

        /// <summary>
        /// A new empty instance is returned on every call, so the default is never shared between
        /// loads.
        /// </summary>
        protected override DAL.DTO.UnavailableItems.StockLevels DefaultValue
        {
            get { return new DAL.DTO.UnavailableItems.StockLevels(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StockLevels"/> class.
        /// </summary>
        public StockLevels()
            : base()
        {
            ErrorsInitializingCache = false;
        }
    }
}
