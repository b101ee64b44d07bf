/*
 * Repository for Notification rows that also reads their payloads. It fetches a notification by
 * id, commits pending changes and reports whether ready-to-apply notifications exist. It also
 * reduces the NotificationPayloads set to one summary per notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;
using TorveTec.Infrastructure.Storage.TorveTec.UnitOfWork;

namespace TorveTec.Infrastructure.Storage.TorveTec.Repositories
{
    public partial class NotificationRepository : Repository<Notification>
    {
        private readonly ITorveTecUnitOfWork _uow;
        
        public NotificationRepository(ITorveTecUnitOfWork unitOfWork)
            : base(unitOfWork) {
            _uow = unitOfWork;
        }

        /// <summary>
        /// Returns null when no notification has this id; more than one match throws.
        /// </summary>
        public Notification GetById(Guid id) {
            return _uow.Notifications.SingleOrDefault(x => x.NotificationId == id);
        }

        /// <summary>
        /// A null input skips the commit; otherwise every change tracked by the unit of work is
        /// saved, not only changes on input.
        /// </summary>
        public void UpdateNotification(Notification input) {
            if (input != null) {
                input.ProcessedOn = input.ProcessedOn;

                _uow.Commit();
            }
        }

        /// <summary>
        /// True when GetReadyToApplyNotifications returns at least one notification.
        /// </summary>
        public bool ReadyToApplyNotificationsExist()
        {
            return GetReadyToApplyNotifications().Count > 0;
        }
 
        #region NotificationPayloadInfo
        /// <summary>
        /// Groups payloads by NotificationId and reduces each group to its count and its lowest and
        /// highest Status. For example, payloads with status values 1, 3 and 3 give PayloadCount 3,
        /// MinPayloadStatus 1 and MaxPayloadStatus 3. Each key forms a single group, so Distinct
        /// has nothing to remove.
        /// </summary>
        private IEnumerable<NotificationPayloadInfo> GetNotificationPayloadInfos() {
            return (from nPayloads in _uow.NotificationPayloads.GroupBy(np => np.NotificationId)
                    select new NotificationPayloadInfo {
                        NotificationId = nPayloads.Key,
                        PayloadCount = nPayloads.Count(),
                        MinPayloadStatus = (NotificationPayload.NotificationPayloadStatus)nPayloads.Select(p => p.Status).Min(),
                        MaxPayloadStatus = (NotificationPayload.NotificationPayloadStatus)nPayloads.Select(p => p.Status).Max()
                    }).Distinct();
        }

        private class NotificationPayloadInfo {
            public Guid NotificationId { get; set; }
            public int PayloadCount { get; set; }
            public NotificationPayload.NotificationPayloadStatus MinPayloadStatus { get; set; }
            public NotificationPayload.NotificationPayloadStatus MaxPayloadStatus { get; set; }
        }
        #endregion
    }
}
