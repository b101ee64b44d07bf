/*
 * Runs one background thread that, while the cached data trigger reports changed checks, sends
 * each queued user session to the cloud. The first access to Instance builds the singleton and an
 * unstarted thread, Start runs that thread, and Dispose cancels the shared token and joins the
 * thread. Session ids queued in the shared session dictionary are removed from it as each pass
 * handles them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.DTO;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Session;
using Renrotec.SessionManagement;
using log4net;
using Renrotec.MessageManagement;
using Renrotec.DailyManagement;

namespace Renrotec.WebServices
{
    public class DataTransferScheduler : IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger("Renrotec.PaymentManagement.OfflineQueue");
        /// <summary>
        /// One token source is shared by all the statics. Cancelling it ends the loop condition and
        /// also wakes the wait between passes.
        /// </summary>
        private static readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Must be assigned before the first pass that finds queued ids, because
        /// OnIntervalSendCheckData reads it through the singleton.
        /// </summary>
        public ISessionManager SessionManager;
        private static SessionDictionary _sessionDictionary;
        private static DataTransferScheduler instance;

        private static CancellationToken _cancellationToken;
        private static Thread _workerThread;

        private DataTransferScheduler() { }

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static DataTransferScheduler Instance
        {
            get
            {
                // The first access also captures the session dictionary and the token, and creates
                // the worker thread without starting it.
                if (instance == null)
                {
                    instance = new DataTransferScheduler();
                    _sessionDictionary = SessionDictionary.Instance;
                    _cancellationToken = _cancellationTokenSource.Token;
                    _workerThread = new Thread(Instance.WorkerLoop);
                }

                return instance;
            }
        }

        /// <summary>
        /// This is called when we want to start the scheduler.
        /// </summary>
        public void Start()
        {
            Log.Debug("DataTransferScheduler initialized");
            // Thread.Start throws ThreadStateException on a second call, so Start can succeed only
            // once.
            _workerThread.Start();
        }



        public void Dispose()
        {
            // Cancel signals the token's wait handle, so the worker returns from WaitOne at once
            // instead of sleeping out the interval. Join then blocks until WorkerLoop exits.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _workerThread.Join();
        }

        private void WorkerLoop()
        {
            try
            {
                while (!_cancellationToken.IsCancellationRequested)
                {
                    // Sends only when the trigger exists and flags changed checks. Otherwise the
                    // pass does nothing and the thread just waits.
                    if (CacheManager.Instance.DataTrigger != null &&
                        CacheManager.Instance.DataTrigger.OnCheckChanged)
                    {
                        OnIntervalSendCheckData(_cancellationToken);
                    }
                    // Waits DataTransferInterval milliseconds, or 60000 (one minute) when no
                    // trigger is cached. For example, an interval of 5000 gives about one pass
                    // every five seconds, plus the time spent sending.
                    _cancellationToken.WaitHandle.WaitOne(CacheManager.Instance.DataTrigger != null ? CacheManager.Instance.DataTrigger.DataTransferInterval : 60000);
                }
            }
            catch (Exception ex)
            {
                // Any exception that escapes a pass ends the thread for good, and nothing here
                // restarts it.
                Log.Error("DataTransferScheduler thread terminating due to unhandled exception.", ex);
            }
        }
        

        private void OnIntervalSendCheckData(CancellationToken cancellationToken)
        {
            try
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // Works on a copy, so ids queued while the pass runs stay in the dictionary for
                // the next pass.
                List<Guid> sessionKeys = _sessionDictionary.CloneSessionIdList();
                foreach (var sessionId in sessionKeys)
                {
                    // The id is removed before the lookup, so an id with no matching session is
                    // dropped rather than retried.
                    _sessionDictionary.RemoveSessionId(sessionId);
                    // Fetches the manager's whole session list for every id and keeps the first
                    // entry with the same SessionId. A null list or no match skips the id.
                    var userSession = instance.SessionManager.GetUserSessions(true, true, false, true)?.FirstOrDefault(us => us.SessionId == sessionId)  ;
                    if(null == userSession) continue;

                    MessageManager.SendDataToCloud(RenrotecEvent.RenrotecCheckUpdated, userSession);
                }
               
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }



    }
}
