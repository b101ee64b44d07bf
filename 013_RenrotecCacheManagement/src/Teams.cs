using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Teams;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// Cache object for teams
    /// </summary>
    internal class Teams : FileCacheData<DAL.DTO.Teams.Teams>, IUpdatableCacheEntry<DAL.DTO.Teams.Teams>
    {
        protected override FileCache.CacheType CacheType
        {
            get { return FileCache.CacheType.JsonTeamData; }
        }

        /// <summary>
        /// A new instance is made on every call, so it is never shared between resets.
        /// </summary>
        protected override DAL.DTO.Teams.Teams DefaultValue
        {
            get { return new DAL.DTO.Teams.Teams(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Teams"/> class.
        /// </summary>
        public Teams()
            : base()
        {
            ErrorsInitializingCache = false;
        }
    }
}
