/*
 * Keeps a file-backed list of training user ids and lets callers add or remove one id at a time,
 * writing the list back through CommitChanges after each change. Both mutating methods hold this
 * instance's writer lock for the whole check, change and commit, and wait for it with no timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using log4net;

using Renrotec.Common.Utils;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// This class stores the training users.
    /// </summary>
    class TrainingUsers : FileCacheData<ListContainer<Guid>>, ICacheData, ICacheEntry<ListContainer<Guid>>, ICollectionCacheEntry<Guid>
    {
        private readonly ReaderWriterLock rwLock = new ReaderWriterLock();

        public TrainingUsers()
        {
            this.ErrorsInitializingCache = false;
        }

        protected override FileCache.CacheType CacheType
        {
            get { return FileCache.CacheType.JsonTrainingUserData; }
        }

        protected override ListContainer<Guid> DefaultValue
        {
            get { return new ListContainer<Guid>();}
        }

        #region ICollectionCacheEntry<Guid> Members
        /// <summary>
        /// The Contains check keeps ids unique. CommitChanges runs even when the id was already
        /// present, and the result is true whenever the commit did not throw, so true does not mean
        /// the id was new.
        /// </summary>
        public bool AddCacheItemValue(Guid addValue)
        {
            bool addResult = false;

            rwLock.AcquireWriterLock(-1);
            try
            {
                if (!this.CacheData.Data.Contains(addValue))
                    this.CacheData.Data.Add(addValue);

                this.CommitChanges();
                addResult = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                rwLock.ReleaseWriterLock();
            }

            return addResult;
        }


        /// <summary>
        /// As with adding, true means the commit succeeded, not that the id was in the list; any
        /// exception is logged and gives false.
        /// </summary>
        public bool RemoveCacheItemValue(Guid removeValue)
        {
            bool removeResult = false;

            rwLock.AcquireWriterLock(-1);
            try
            {
                if (this.CacheData.Data.Contains(removeValue))
                    this.CacheData.Data.Remove(removeValue);

                this.CommitChanges();
                removeResult = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                rwLock.ReleaseWriterLock();
            }

            return removeResult;
        }
        #endregion
    }
}
