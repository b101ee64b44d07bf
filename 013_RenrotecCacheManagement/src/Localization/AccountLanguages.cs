/*
 * Loads account languages from the CALSAVO cache as a cache section. It sorts them by Language,
 * stores the list, and publishes them in the configuration keyed by AccountLanguageId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.Localization;


namespace Renrotec.CacheManagement.Localization
{
    internal class AccountLanguages : BaseCacheData, ICacheData
    {
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        private List<AccountLanguage> _accountLanguageList = new List<AccountLanguage>();

        internal List<AccountLanguage> AccountLanguageList
        {
            get { return _accountLanguageList; }
            set { _accountLanguageList = value; }
        }
        public override void InitializeCache(OrderEntryConfiguration config)
        {
            // The base initialization runs first and outside the try, so anything it throws is not
            // caught here.
            base.InitializeCache(config);
            try
            {
                // The list is replaced before the dictionary is built. If building the dictionary
                // fails, the new list stays in place while the configuration is not updated.
                _accountLanguageList = _cacheManager.CALSAVOJson.CacheData.AccountLanguages.GetAllItems()
                    .OrderBy(i => i.Language).ToList();

                // A duplicate AccountLanguageId makes ToDictionary throw, and the catch below
                // handles it.
                config.Definitions.AccountLanguages = _accountLanguageList.ToDictionary(a => a.AccountLanguageId);

                // The timestamp is updated only when loading and publishing both succeed.
                Timestamp = DateTime.Now;
            }
            catch (Exception ex)
            {
                // Failures are logged and flagged instead of rethrown, so configuration building
                // goes on without the languages.
                Log.Error(ex);
                ErrorsInitializingCache = true;
            }
        }

        public override int GetHashCode()
        {
            // List<T> does not override GetHashCode, so this hash follows the list instance and
            // changes only when a new list is assigned.
            return AccountLanguageList.GetHashCode();
        }

        public override bool IsValidCache
        {
            get
            {
                // The field starts as an empty list, so only assigning null through the setter
                // makes this false. An empty list still counts as valid.
                return AccountLanguageList != null;
            }
        }
    }
}
