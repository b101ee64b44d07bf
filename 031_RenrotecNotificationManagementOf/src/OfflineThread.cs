/*
 * Runs a background thread that retries delivery of queued offline notifications. Every two
 * seconds, or at once on cancellation, it takes up to ten requests with the lowest queue position
 * and pushes each one. A response containing NoContent counts as delivered. The alert id is then
 * copied onto matching order item adjustments in the live session check, and the request is
 * dequeued. Any other response only raises the try count. Dispose cancels and waits for the
 * thread.
 */
using System;
using System.Linq;
using System.Threading;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.SessionManagement;
using log4net;

namespace Renrotec.NotificationManagement.OfflineQueue
{
	public class OfflineThread : IDisposable
	{
		private static readonly ILog Log = LogManager.GetLogger("Renrotec.PaymentManagement.OfflineQueue");
		private readonly Guid _systemDeviceId;
		private const string ApiResponseNocontent = "NoContent";
		private readonly object _threadLock = new object();
		private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
		private readonly CancellationToken _cancellationToken;
		private readonly Thread _workerThread;
		private readonly ISessionManager _sessionManager;
		private readonly ICacheManager _cacheManager;

		public OfflineThread(ISessionManager sessionManager, ICacheManager cacheManager, Guid systemDeviceId)
		{
			_cancellationToken = _cancellationTokenSource.Token;
			_systemDeviceId = systemDeviceId;
			_cacheManager = cacheManager;
			_sessionManager = sessionManager;
			_workerThread = new Thread(WorkerLoop);
		}

		public void Start()
		{
			Log.Debug("Offline notification manager initialized");
			_workerThread.Start();
		}

		public void Dispose()
		{
			_cancellationTokenSource.Cancel();
			_cancellationTokenSource.Dispose();
			// Blocks until the loop exits; a push already in progress finishes first.
			_workerThread.Join();
		}

		private void WorkerLoop()
		{
			try
			{
				lock (_threadLock)
				{
					while (!_cancellationToken.IsCancellationRequested)
					{
						// ProcessRequestQueue runs to completion on this thread before the wait,
						// so passes never overlap.
						ProcessRequestQueue(_cancellationToken);
						// Returns early once the token is cancelled, so shutdown does not wait the
						// full two seconds.
						_cancellationToken.WaitHandle.WaitOne(2000);
					}
				}
			}
			catch (Exception exception)
			{
				// An exception escaping a pass ends the thread; errors for single requests are
				// caught inside ProcessRequestQueue.
				Log.Error("Offline notification thread terminating due to unhandled exception.", exception);
			}
		}

		private void ProcessRequestQueue(CancellationToken cancellationToken)
		{
			var requests = OfflineQueueRepository.Instance.GetTopNQueuedRequestsOrderByAscending(10);
			foreach (var queuedRequest in requests)
			{
				if (cancellationToken.IsCancellationRequested)
				{
					Log.Debug("Stopping ProcessRequestQueue");
					return;
				}
				try
				{
					Log.DebugFormat("Attempting to process notification for notificationId:{0}", queuedRequest.Notification.NotificationId);
					NotificationManager notificationManager = new NotificationManager(_cacheManager);
					// Blocks this thread on the asynchronous push, so a batch is sent one request
					// at a time.
					var response = notificationManager.PushNotificationsWithCheck(queuedRequest.Notification).GetAwaiter().GetResult();
					Log.DebugFormat("Notification processed. Response={0} for notificationId: {1}",
						response, queuedRequest.Notification.NotificationId);
					if (response.Contains(ApiResponseNocontent))
					{
						var alertId = queuedRequest.Notification.AlertId;
						var session = _sessionManager.GetAllSessions()?.Where(s => s.SessionId == queuedRequest.SessionId);
						var sessionCheck = session?.FirstOrDefault()?.GetCheckById(queuedRequest.CheckId);
						// No live session or check is left to update, so the delivered request is
						// removed anyway.
						if (sessionCheck == null)
						{
							OfflineNotificationTransaction.Instance.DequeueRequest(queuedRequest.Notification.NotificationId);
							continue;
						}

						queuedRequest.AdjustmentsId.ForEach(ai =>
						{
							sessionCheck.OrderItems.ForEach(oi =>
							{
								// ToList forces the lazy Select to run; without it the AlertId
								// assignments would never execute.
								oi.OrderItemAdjustments.Where(a => a.AdjustmentId == ai)
								.Select(o =>
								{
									o.AlertId = alertId;
									return o;
								}).ToList();
							});
						});

						OfflineNotificationTransaction.Instance.DequeueRequest(queuedRequest.Notification.NotificationId);
						continue;
					}
					// The request stays queued at its position for the next pass; the count
					// changes the stored object and is written by the next Save.
					queuedRequest.TryCount++;
				}
				catch (Exception exception)
				{
					Log.Error(exception);
				}
			}
		}
	}
}
