using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using log4net;

namespace Renrotec.Common.Infrastructure
{
    /// <summary>
    /// Process-wide registry of expiring locks keyed by object id. A one-second timer purges
    /// expired entries, and it runs only while the registry holds entries.
    /// </summary>
    public class ObjectLockManager
    {
        #region Local Variables

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static ObjectLockManager instance;

        private readonly Timer timer;
        private readonly ConcurrentDictionary<Guid, ObjectLock> repository = new ConcurrentDictionary<Guid, ObjectLock>();

        #endregion

        #region Constructure

        private ObjectLockManager()
        {
            timer = new Timer(OnTimerEvent);
            // The timer starts stopped; the first successful TryCreateObjectLock starts it.
            timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        #endregion

        #region Public Properties

        public static ObjectLockManager Instance
        {
            get
            {
                // Locking on the type object serialises first access, so only one instance is ever
                // built.
                lock (typeof(ObjectLockManager))
                {
                    if (instance == null)
                    {
                        instance = new ObjectLockManager();
                    }

                    return instance;
                }
            }
        }
        #endregion

        #region Public Function

        public bool TryCreateObjectLock(Guid objectId, int timeout)
        {
            if (objectId == Guid.Empty)
            {
                throw new ArgumentException("objectId");
            }

            // An entry still present for the id, even an expired one the timer has not purged yet,
            // makes this return false.
            if (!repository.ContainsKey(objectId))
            {
                Log.DebugFormat("Create Lock: {0}", objectId);

                ObjectLock objectLock = new ObjectLock(objectId, timeout);
                // TryAdd also returns false when a concurrent caller added the same id after the
                // ContainsKey check.
                if (repository.TryAdd(objectId, objectLock))
                {
                    // Fires the purge immediately, then every 1000 ms.
                    timer.Change(0, 1000);
                    return true;
                }
            }
            return false;
        }

        public void ReleaseObjectLock(Guid objectId)
        {
            ObjectLock outValue;
            if (repository.TryRemove(objectId, out outValue))
            {
                Log.DebugFormat("Release Lock: {0}", objectId);
            } 

            // Stops the timer once no locks remain; releasing an unknown id changes nothing else.
            if (repository.Count == 0)
            {
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                Log.Debug("Stop Lock Manager Timer");
            }
        }
        #endregion

        #region Private Function

        private void OnTimerEvent(object param)
        {
            Log.Debug("Lock Manager Timer: Handler Runs");
            if (repository.Count <= 0)
            {
                return;
            }

            List<ObjectLock> toBeExpired = new List<ObjectLock>();
            foreach (ObjectLock objectLock in repository.Values)
            {
                if (objectLock.IsExpired())
                {
                    toBeExpired.Add(objectLock);
                }
            }

            foreach (ObjectLock objectLock in toBeExpired)
            {
                ObjectLock outValue;
                // TryRemove skips an entry that ReleaseObjectLock already removed since it was
                // collected.
                if (repository.TryRemove(objectLock.ObjectId, out outValue))
                {
                    Log.DebugFormat("Expired Lock: {0}", objectLock.ObjectId);
                }
            }

            if (repository.Count == 0)
            {
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                Log.Debug("Stop Lock Manager Timer");
            }
        }

        #endregion
    }

    public class ObjectLock
    {
        #region Constructor

        public ObjectLock(Guid objectId, int timeout)
        {
            ObjectLockId = Guid.NewGuid();
            ObjectId = objectId;
            CreatedOn = DateTime.Now;
            // timeout is in seconds: 30 gives an ExpiredOn 30 s after CreatedOn.
            ExpiredOn = CreatedOn + TimeSpan.FromSeconds(timeout);
        }

        #endregion

        #region Public Function

        public bool IsExpired()
        {
            // Local wall-clock time; an expiry exactly equal to now already counts as expired.
            return (DateTime.Now >= ExpiredOn);
        }
        #endregion

        #region Public Properties

        public Guid ObjectLockId { get; private set; }

        public Guid ObjectId { get; private set; }

        public DateTime CreatedOn { get; private set; }

        public DateTime ExpiredOn { get; private set; }
        #endregion
    }
}
