/*
 * Loads all users from the JSON cache data, gives them to the configuration as a dictionary keyed
 * by UserId, and refreshes UsersList in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Roles;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// This class stores the Users Cache
    /// </summary>
    class Users : BaseCacheData, ICacheData
    {
        // Member Variables
        private static readonly CacheManager _cacheManager = CacheManager.Instance;

        internal List<User> UsersList { get; } = new List<User>();


        /// <summary>
        /// Initializes Users Cache
        /// </summary>
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            base.InitializeCache(config);

            try
            {
                Log.Debug("InitializeCache for Users: STARTS");

                var Users = new List<User>();

                Users = _cacheManager.CALSAVOJson.CacheData.Users.GetAllItems2();


                // A duplicate UserId throws here, before UsersList is touched, so a failed load
                // keeps the previous users.
                config.Labor.Users = Users.ToDictionary(u => u.UserId);

                // The list is cleared and refilled under a lock on itself, so code that also locks
                // UsersList sees either the old set or the new full set, never a half-filled list.
                lock (UsersList)
                {
                    UsersList.Clear();
                    UsersList.AddRange(Users);
                }

                status = CacheStatus.Ready;
                Timestamp = DateTime.Now;
                Log.Debug("InitializeCache for Users: ENDS");
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                ErrorsInitializingCache = true;
            }
        }
    }
}
