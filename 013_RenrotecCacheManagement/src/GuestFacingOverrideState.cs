using log4net;

using Renrotec.CacheManagement.DTO;
using Renrotec.Common.Utils;

namespace Renrotec.CacheManagement
{
/// <summary>
/// This class stores the Guest Facing Screens Override State Cache
/// It reads and writes to a file to persist the data between login sessions. 
/// </summary>
    class GuestFacingOverrideState : FileCacheData<OverrideState>, ICacheData, IUpdatableCacheEntry<OverrideState>
    {
        /// <summary>
        /// Read and write come from FileCacheData; this type supplies only the file kind and the
        /// default.
        /// </summary>
        public GuestFacingOverrideState()
        {
            this.ErrorsInitializingCache = false;
        }

        protected override FileCache.CacheType CacheType
        {
            get { return FileCache.CacheType.JsonGuestFacingState; }
        }

        protected override OverrideState DefaultValue
        {
            // Used when no saved state is available.
            get { return OverrideState.None; }
        }
    }
}
