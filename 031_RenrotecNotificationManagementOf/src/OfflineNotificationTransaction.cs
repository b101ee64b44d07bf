/*
 * Keeps the queue of pending notification requests and writes it to disk after each change. The
 * list is the same object the repository loads and serializes. Each add or remove here therefore
 * ends with OfflineQueueRepository.Save to persist it. Every change holds this class's own lock.
 * The background thread reads batches through the repository and removes delivered items through
 * DequeueRequest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;

namespace Renrotec.NotificationManagement.OfflineQueue
{
	public class OfflineNotificationTransaction
	{
		/// <summary>
		/// Same list instance as OfflineQueueRepository.QueuedRequests, not a copy, so Save
		/// serializes whatever is changed through it.
		/// </summary>
		private readonly List<QueuedNotificationRequest> _requestQueue;
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// The Lazy builds the single instance on the first Instance access, and that forces the
		/// repository to load its saved queue.
		/// </summary>
		private static readonly Lazy<OfflineNotificationTransaction> SingletonLazy = new Lazy<OfflineNotificationTransaction>(() => new OfflineNotificationTransaction());

		public static OfflineNotificationTransaction Instance => SingletonLazy.Value;

		private readonly object _threadLock = new object();

		////this is a singleton
		private OfflineNotificationTransaction()
		{
			Log.Debug("Class initialized");
			_requestQueue = OfflineQueueRepository.Instance.QueuedRequests;
		}

		public List<QueuedNotificationRequest> RequestQueue => _requestQueue;

		public int TransactionCount
		{
			get
			{
				int result;

				lock (_threadLock)
				{
					result = RequestQueue.Count;
				}
				return result;
			}
		}

		public void QueueRequest(Guid sessionId, Guid checkId, List<Guid> adjustmentsId, Models.Notification notification)
		{
			Log.DebugFormat("Attempting to queue request for notificationId:{0}", notification.NotificationId);

			lock (_threadLock)
			{
				Log.DebugFormat("Adding to request queue for for notificationId:{0}", notification.NotificationId);
				// PositionInQueue is computed before Add runs, so with three items queued the new
				// one gets 4; the repository orders batches by this value.
				_requestQueue.Add(new QueuedNotificationRequest
				{
					SessionId = sessionId,
					CheckId = checkId,
					AdjustmentsId = adjustmentsId,
					Notification = notification,
					AddedToQueueTimestamp = DateTime.Now,
					TryCount = 0,
					PositionInQueue = _requestQueue.Count + 1
				});
				OfflineQueueRepository.Instance.Save();
			}
		}

		public void DequeueRequest(Guid notificationId)
		{
			Log.DebugFormat("Attempting to Dequeue request for notificationId:{0}", notificationId);

			lock (_threadLock)
			{
				var itemToRemove = _requestQueue?.FirstOrDefault(o =>
					o.Notification.NotificationId == notificationId);
				// Nothing matched, so nothing is saved; only the first match is removed even if
				// several requests share the id.
				if (itemToRemove == null) return;

				Log.DebugFormat("Removing request for notificationId:{0}", notificationId);
				_requestQueue.Remove(itemToRemove);
				OfflineQueueRepository.Instance.Save();
			}
		}

		public void DequeueRequestBySessionAndCheckID(Guid sessionId, Guid checkId)
		{
			Log.DebugFormat("Attempting to Dequeue request for session id:{0} and check id:{1}",
				sessionId, checkId);

			lock (_threadLock)
			{
				var itemToRemove = _requestQueue?.FirstOrDefault(o =>
					o.SessionId == sessionId && o.CheckId == checkId);
				// As above, only the first request with this session and check pair is removed,
				// and a miss skips the save.
				if (itemToRemove == null) return;

				Log.DebugFormat("Removing request for session id:{0} and check id:{1}",
					sessionId, checkId);
				_requestQueue.Remove(itemToRemove);
				OfflineQueueRepository.Instance.Save();
			}
		}
	}
}
