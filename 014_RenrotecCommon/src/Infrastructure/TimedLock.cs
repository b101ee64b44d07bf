using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using log4net;
using System.Reflection;

namespace Renrotec.Common.Infrastructure
{
    /// <summary>
    /// Process-wide in-memory exclusive locks keyed by Guid. Each acquisition gets its own
    /// identity, so disposing a stale handle never removes a newer holder's entry. Waiters block in
    /// Monitor.Wait, and ReleaseLock wakes them with PulseAll.
    /// </summary>
    public static class TimedLock
    {
        #region Local Variables

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly Dictionary<Guid, LockBundle> _lockBundles =
            new Dictionary<Guid, LockBundle>();

        private static readonly object _dictLock = new object();

        private const string FAIL_MESSAGE = "Unable to acquire the lock.";

        #endregion

        #region Public Function

        /// <summary>
        /// Waits up to 5 seconds and holds the lock for 120 seconds, as the explicit callers do.
        /// </summary>
        public static IDisposable Lock(Guid id)
        {
            return Lock(id, TimeSpan.FromSeconds(5));
        }

        public static IDisposable Lock(Guid id, TimeSpan acquisitionTimeout)
        {
            // After 120 seconds another caller may take the lock even if this holder has not
            // disposed it.
            return Lock(id, acquisitionTimeout, TimeSpan.FromSeconds(120));
        }

        /// <summary>
        /// A zero acquisition timeout is allowed and means a single check; the expiration must be
        /// positive.
        /// </summary>
        public static IDisposable Lock(Guid id, TimeSpan acquisitionTimeout, TimeSpan expirationTimeout,
            LockOriginator lockOriginator = LockOriginator.System, Guid? deviceId = null)
        {
            if (acquisitionTimeout < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException("acquisitionTimeout");
            }
            if (expirationTimeout <= TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException("expirationTimeout");
            }

            // The deadline is fixed before entering _dictLock, so time spent waiting for the
            // monitor counts against it.
            DateTimeOffset giveUpTime = DateTimeOffset.Now.Add(acquisitionTimeout);
            Guid lockIdentity = Guid.NewGuid();

            lock (_dictLock)
            {
                bool initialPass = true;

                while (true)
                {
                    DateTimeOffset now = DateTimeOffset.Now;
                    // The deadline is skipped on the first pass, so a free lock is taken even with
                    // a zero timeout.
                    if (!initialPass && now >= giveUpTime)
                    {
                        Log.WarnFormat("Unable to acquire lock within acquisition time. Id = {0}",
                                       id);
                        throw new TimeoutException(FAIL_MESSAGE);
                    }
                    initialPass = false;

                    LockBundle bundle;
                    // An entry past its expiry counts as free and is overwritten below; such
                    // entries stay in the dictionary until overwritten or purged.
                    if (!_lockBundles.TryGetValue(id, out bundle) ||
                        bundle.ExpirationTime - now <= TimeSpan.Zero)
                        // The check for 0 time is to prevent anomolous behavior caused by a weird race condition.
                    {
                        // Not locked.
                        break;
                    }
                    // Only a System request preempts, and only an NSPay holder; every other
                    // combination waits.
                    if (bundle.LockOriginator == LockOriginator.NSPay &&
                        lockOriginator == LockOriginator.System)
                    {
                        // Current bundle is locked by NSPay and a system lock request has been made
                        // Expire the current bundle and continue

                        bundle.ExpirationTime = now.Add(TimeSpan.FromMinutes(-5));
                        // ReleaseLock re-enters _dictLock on the same thread, which Monitor
                        // allows. It removes the NSPay entry and pulses waiters. The NSPay
                        // holder's later dispose finds a missing or different identity and only
                        // logs.
                        ReleaseLock(id, bundle.LockIdentity);

                        break;
                    }

                    // Wait for the lock to be released.
                    var wakeUpTime = (giveUpTime < bundle.ExpirationTime)
                                      ? giveUpTime
                                      : bundle.ExpirationTime;
                    // Sleep until the earlier of the deadline and the holder's expiry: with 5 s
                    // left and expiry in 2 s, wait 2 s and then recheck. Monitor.Wait releases
                    // _dictLock while sleeping. A timed-out wait fails only when the deadline was
                    // the target; a pulse or reaching the holder's expiry loops back.
                    var timeSpan = wakeUpTime - now;

                    if (timeSpan <= TimeSpan.Zero)
                    {
                        // Not locked, but prevent an anomolous race condition.
                        Log.WarnFormat(
                            "Unable to acquire lock within acquisition time. Id = {0}, WhenToWakeUp = {1}, now = {2}",
                            id, wakeUpTime, now);
                        throw new TimeoutException(FAIL_MESSAGE);
                    }

                    // Wait for a signal indicating that the a lock was released.
                    if (!System.Threading.Monitor.Wait(_dictLock, timeSpan) && wakeUpTime == giveUpTime)
                    {
                        // Timed out waiting for the release of the lock.
                        Log.WarnFormat(
                            "Lock was not released within acquisition time. Id = {0}",
                            id, wakeUpTime, now);
                        throw new TimeoutException(FAIL_MESSAGE);
                    }
                }

                // Acquire the lock.
                _lockBundles[id] = new LockBundle(
                    lockIdentity, DateTimeOffset.Now.Add(expirationTimeout), lockOriginator, deviceId);

            } // lock (_dictLock)

            // Use RX disposables to easily implement IDisposable
            return Disposable.Create(() => ReleaseLock(id, lockIdentity));
        }

        #endregion

        #region Private Function

        /// <summary>
        /// Removes the entry only when its identity matches. It always pulses, so waiters recheck
        /// even when nothing was removed.
        /// </summary>
        private static void ReleaseLock(Guid id, Guid lockIdentity)
        {
            lock (_dictLock)
            {
                DateTimeOffset now = DateTimeOffset.Now;
                // Release the lock?
                LockBundle bundle;
                if (_lockBundles.TryGetValue(id, out bundle))
                {
                    // Is this entry for "us".
                    if (bundle.LockIdentity == lockIdentity)
                    {
                        // Yep, all ours here...
                        _lockBundles.Remove(id);

                        if (bundle.ExpirationTime < now)
                        {
                            // We released a lock after it had expired.
                            Log.WarnFormat(
                                "Released a lock after it had expired. Id = {0}, Expiration = {1}, Now = {2}"
                                , id, bundle.ExpirationTime, now);
                        }
                    }
                    else
                    {
                        // The lock was recreated somehow. Should not happen, but cover it anyway.
                        Log.WarnFormat(
                            "Tried to release a lock owned by someone else. Id = {0}, ExpectedIdentity = {1}, ActualIdentity = {2}",
                            id, lockIdentity, bundle.LockIdentity);
                    }
                }
                else
                {
                    // Here, our bundle has "expired" and has been removed by a call to PurgeExpiredLocks()
                    Log.WarnFormat(
                        "Tried to release a lock that has already been expired and purged. Id = {0}",
                        id);
                }

                // Signal any subscribers mainly Monitor.Wait() in the TimedLock.Lock() method that
                // there has been a change to our dictionary of held locks.
                System.Threading.Monitor.PulseAll(_dictLock);

            }   // lock (_dictLock)
        }

        #endregion

        #region Public Function

        /// <summary>
        /// Nothing in this class calls this. Only entries whose expiry is strictly in the past are
        /// removed.
        /// </summary>
        public static void PurgeExpiredLocks()
        {
            lock (_dictLock)           
            {
                var now = DateTimeOffset.Now;

                // Collect expired lock entries.
                var keysToRemove =
                    (from k in _lockBundles
                     where (k.Value.ExpirationTime < now)
                     select k.Key).ToList();

                // Remove them.
                foreach (Guid key in keysToRemove)
                {
                    _lockBundles.Remove(key);
                }

                var remaining = _lockBundles.Count;
                Log.DebugFormat("Purged expired TimedLock instances. Count = {0}, Remaining = {1}",
                                keysToRemove.Count, remaining);
            }
        }

        /// <summary>
        /// True also for an expired entry not yet purged or overwritten, since only key presence is
        /// checked.
        /// </summary>
        public static bool IsLocked(Guid checkId)
        {
            lock (_dictLock)
            {
                return _lockBundles.ContainsKey(checkId);
            }
        }

        /// <summary>
        /// Null both when no entry exists and when the holder passed no device id.
        /// </summary>
        public static Guid? GetLockDeviceId(Guid id)
        {
            lock (_dictLock)
            {
                LockBundle bundle;
                _lockBundles.TryGetValue(id, out bundle);
                return bundle?.DeviceId;
            }
        }

        /// <summary>
        /// Null means no entry; an expired but unpurged entry still reports its originator.
        /// </summary>
        public static LockOriginator? GetLockOriginator(Guid id)
        {
            lock (_dictLock)
            {
                LockBundle bundle;
                _lockBundles.TryGetValue(id, out bundle);
                return bundle?.LockOriginator;
            }
        }

        /// <summary>
        /// (true, null) means the NSPay lock was removed; (true, "Check is not locked.") means
        /// there was no entry; false means a non-NSPay holder.
        /// </summary>
        public static Tuple<bool, string> ReleaseNSPayLock(Guid checkId)
        {
            LockBundle bundle;
            string message = null;
            bool success = true;

            lock (_dictLock)
            {
                if (_lockBundles.TryGetValue(checkId, out bundle))
                {
                    if (bundle.LockOriginator == LockOriginator.NSPay)
                    {
                        // Can return user to ordering screen
                        bundle.ExpirationTime = DateTime.Now.Add(TimeSpan.FromMinutes(-5));
                        ReleaseLock(checkId, bundle.LockIdentity);
                    }
                    else
                    {
                        // Locked by the system, user cannot return to ordering screen
                        success = false;
                        message = "Check is locked by the system.";
                    }
                }
                else
                {
                    // User is not locked into ordering screen
                    message = "Check is not locked.";
                }
            }

            return Tuple.Create(success, message);
        }
        #endregion

        #region Nested Class

        private class LockBundle
        {
            /// <summary>
            /// Settable so a preempted NSPay entry can be backdated before removal; the other
            /// fields are fixed at acquisition.
            /// </summary>
            public DateTimeOffset ExpirationTime { get; set; }

            public Guid LockIdentity { get; private set; }

            public Guid? DeviceId { get; private set; }

            public LockOriginator LockOriginator { get; private set; }

            public LockBundle(Guid lockIdentity, DateTimeOffset expirationTime, LockOriginator lockOriginator, Guid? deviceId)
            {
                LockIdentity = lockIdentity;
                ExpirationTime = expirationTime;
                LockOriginator = lockOriginator;
                DeviceId = deviceId;
            }
        }

        #endregion
    }
}
