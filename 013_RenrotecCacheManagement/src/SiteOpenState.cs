using Renrotec.DAL.Configuration;
using Renrotec.CacheManagement.DTO;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Cache object for open state.
    /// </summary>
    internal class SiteOpenState : FileCacheData<OverrideState>, IUpdatableCacheEntry<OverrideState>
    {
        protected override FileCache.CacheType CacheType
        {
            get { return FileCache.CacheType.JsonSiteOpenState; }
        }

        protected override OverrideState DefaultValue
        {
            // A missing or unreadable file leaves the site open with no end time, and that value
            // is saved back.
            get { return OverrideState.OpenIndefinite; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteOpenState"/> class.
        /// </summary>
        public SiteOpenState()
            : base()
        {
            ErrorsInitializingCache = false;
        }

    }
}
