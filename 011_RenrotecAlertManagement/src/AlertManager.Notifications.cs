/*
 * Builds and pushes a notification for each check in the grouped adjustments. Site, account id and
 * session are looked up once before the loop. For each check, AlertAdjustment copies feed both the
 * message and the JSON payload, and the push result decides between stamping the adjustments and
 * queuing them offline.
 */
namespace Renrotec.AlertManagement
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Newtonsoft.Json;
    using Renrotec.AlertManagement.Models;
    using Renrotec.DAL.DTO;
    using Renrotec.NotificationManagement.OfflineQueue;
    using Notification = Renrotec.NotificationManagement.Models.Notification;
    using NotificationType = Renrotec.NotificationManagement.Models.Type;

    public partial class AlertManager
    {
        /// <summary>
        /// Compared with Contains, so any reply containing NoContent counts as taken, whether it is
        /// exactly "NoContent" or a longer status text.
        /// </summary>
        private const string PUSH_RESPONSE_NO_CONTENT = "NoContent";

        /// <summary>
        /// One notification per check. A push the service takes marks the check's adjustments with
        /// the alert id; any other answer or a failure queues the notification for the offline
        /// retry, which marks them once it gets through.
        /// </summary>
        private void SendNotifications(Dictionary<Guid, List<OrderAdjustment>> notificationGroupedByOrderCheck, Guid sessionId)
        {
            var site = _cacheManager.CurrentSite;
            Guid accountId;
            // A missing or unparsable AccountId setting leaves accountId as Guid.Empty, and the
            // notification still goes out with it.
            Guid.TryParse(_cacheManager.CALSAVOJson.CacheData.SystemSettings.FirstOrDefault(o => o.Name == "AccountId")?.Value, out accountId);
            // This is null when no session has this id, so check stays null and string.Format
            // shows an empty check number.
            var session = _sessionManager.GetAllSessions().FirstOrDefault(s => s.SessionId == sessionId);

            foreach (var checkAdjustments in notificationGroupedByOrderCheck)
            {
                var check = session?.GetCheckById(checkAdjustments.Key);
                // A null OrderItemId becomes Guid.Empty. Amounts get two decimals in the current
                // culture, so 12.5 becomes "12.50".
                var alertAdjustments = checkAdjustments.Value.Select(a => new AlertAdjustment
                {
                    OrderItemId = a.OrderItemId ?? Guid.Empty,
                    AdjustmentId = a.AdjustmentId,
                    AdjustedAmount = string.Format("{0:0.00}", a.ExtendedAppliedAdjustmentAmount),
                    AdjustmentReasonDescription = a.AdjustmentReasonDescription
                }).ToList();

                var message = string.Format("{0}: check {1} has adjustments over the alert threshold: {2}",
                    site?.Name,
                    check?.CheckNumber,
                    string.Join(", ", alertAdjustments.Select(a => a.AdjustmentReasonDescription + " " + a.AdjustedAmount)));

                // NotificationId and AlertId are two separate new GUIDs, and only AlertId is
                // copied onto the adjustments.
                var notification = new Notification
                {
                    NotificationId = Guid.NewGuid(),
                    SiteId = site?.SiteId ?? Guid.Empty,
                    AccountId = accountId,
                    SiteName = site?.Name,
                    Message = Truncate(message, NOTIFICATION_MESSAGE_MAX_LENGTH),
                    Type = NotificationType.AdjustmentNotification,
                    JsonData = JsonConvert.SerializeObject(alertAdjustments),
                    AlertId = Guid.NewGuid()
                };

                try
                {
                    // .Result blocks until the push finishes. A faulted task throws, is logged
                    // below and falls through to the offline queue.
                    var response = _notificationManager.PushNotificationsWithCheck(notification).Result;
                    Log.DebugFormat("Alert notification {0} for check {1} answered {2}", notification.NotificationId, checkAdjustments.Key, response);
                    if (response != null && response.Contains(PUSH_RESPONSE_NO_CONTENT))
                    {
                        checkAdjustments.Value.ForEach(a => a.AlertId = notification.AlertId);
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("SendNotifications push error: {0}", ex);
                }

                // Reached on a null reply, a reply without NoContent, or an exception. Only the
                // adjustment ids are queued, not the adjustments.
                OfflineNotificationTransaction.Instance.QueueRequest(sessionId, checkAdjustments.Key,
                    checkAdjustments.Value.Select(a => a.AdjustmentId).ToList(), notification);
            }
        }
    }
}
