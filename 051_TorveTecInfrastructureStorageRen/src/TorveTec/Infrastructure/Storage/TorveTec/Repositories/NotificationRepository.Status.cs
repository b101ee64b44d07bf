using System;
using System.Collections.Generic;
using System.Linq;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;
using PayloadStatus = TorveTec.Infrastructure.Storage.TorveTec.Entities.NotificationPayload.NotificationPayloadStatus;

namespace TorveTec.Infrastructure.Storage.TorveTec.Repositories
{
    public partial class NotificationRepository
    {
        /// <summary>
        /// Notifications whose payloads are all downloaded and waiting to be applied.
        /// </summary>
        public List<Notification> GetReadyToApplyNotifications() {
            return GetNotifications(i => i.MinPayloadStatus == PayloadStatus.ReadyToApply && i.MaxPayloadStatus == PayloadStatus.ReadyToApply);
        }

        /// <summary>
        /// Notifications being applied: none failed, some payloads past ready and some not yet applied.
        /// </summary>
        public List<Notification> GetInProgressNotifications() {
            return GetNotifications(i => i.MinPayloadStatus >= PayloadStatus.ReadyToApply && i.MinPayloadStatus < PayloadStatus.UpdateAppliedSuccessfully
                                         && i.MaxPayloadStatus > PayloadStatus.ReadyToApply && i.MaxPayloadStatus < PayloadStatus.Failed);
        }

        /// <summary>
        /// Notifications created in the period whose payloads were all applied successfully.
        /// </summary>
        public List<Notification> GetApplySuccessfulNotifications(DateTime startDate, DateTime? endDate) {
            return GetNotifications(i => i.MinPayloadStatus == PayloadStatus.UpdateAppliedSuccessfully && i.MaxPayloadStatus == PayloadStatus.UpdateAppliedSuccessfully, startDate, endDate);
        }

        /// <summary>
        /// Notifications created in the period with at least one failed payload.
        /// </summary>
        public List<Notification> GetFailedNotifications(DateTime startDate, DateTime? endDate) {
            return GetNotifications(i => i.MaxPayloadStatus == PayloadStatus.Failed, startDate, endDate);
        }

        private List<Notification> GetNotifications(Func<NotificationPayloadInfo, bool> payloadRule, DateTime? startDate = null, DateTime? endDate = null) {
            var notificationIds = GetNotificationPayloadInfos().Where(payloadRule).Select(i => i.NotificationId).ToList();
            var notifications = _uow.Notifications.Where(n => notificationIds.Contains(n.NotificationId));
            if (startDate.HasValue) {
                notifications = notifications.Where(n => n.CreateDate >= startDate.Value);
            }
            if (endDate.HasValue) {
                notifications = notifications.Where(n => n.CreateDate <= endDate.Value);
            }
            return notifications.ToList();
        }
    }
}
