/*
 * Reads NotificationPayload rows through the unit of work's NotificationPayloads set;
 * UpdatePayloadDetails copies status fields onto a tracked row and then commits the whole unit of
 * work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;
using TorveTec.Infrastructure.Storage.TorveTec.UnitOfWork;

namespace TorveTec.Infrastructure.Storage.TorveTec.Repositories
{
    public class NotificationPayloadRespository : Repository<NotificationPayload>
    {
        private readonly ITorveTecUnitOfWork _uow;
        
        public NotificationPayloadRespository(ITorveTecUnitOfWork unitOfWork) : base(unitOfWork) {
            _uow = unitOfWork;
        }

        /// <summary>
        /// SingleOrDefault returns null when no payload has this id and throws if more than one
        /// does.
        /// </summary>
        public NotificationPayload GetById(Guid id) {
            return _uow.NotificationPayloads.SingleOrDefault(x => x.NotificationPayloadId == id);
        }

        /// <summary>
        /// A payload counts as unprocessed while AppliedOn is null; ToList runs the query at once.
        /// </summary>
        public List<NotificationPayload> GetUnprocessed() {
            return _uow.NotificationPayloads.Where(x => x.AppliedOn.HasValue == false).ToList();
        }

        public List<NotificationPayload> GetByNotificationId(Guid notificationId) {
            return _uow.NotificationPayloads.Where(x => x.NotificationId == notificationId).ToList();
        }

        /// <summary>
        /// Matches on PayloadId, not NotificationPayloadId, and copies four fields onto the tracked
        /// row; Commit then saves every pending change in the unit of work. With no match, nothing
        /// is saved.
        /// </summary>
        public void UpdatePayloadDetails(NotificationPayload input) {
            NotificationPayload existingNotificationPayload = _uow.NotificationPayloads.SingleOrDefault(x => x.PayloadId == input.PayloadId);
            if (existingNotificationPayload != null) {
                existingNotificationPayload.Status = input.Status;
                existingNotificationPayload.DownloadedOn = input.DownloadedOn;
                existingNotificationPayload.AppliedOn = input.AppliedOn;
                existingNotificationPayload.Notes = input.Notes;

                _uow.Commit();
            }
        }
    }
}
