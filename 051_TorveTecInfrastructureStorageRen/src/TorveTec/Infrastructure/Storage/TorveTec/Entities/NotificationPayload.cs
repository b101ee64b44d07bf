/*
 * Entity for one payload of a notification, recording its type codes, incremental flag, status,
 * and download and apply times, with a link back to its Notification. NotificationPayloadMap
 * supplies its table, key and relationship.
 */
namespace TorveTec.Infrastructure.Storage.TorveTec.Entities
{
    #region

    using System;

    #endregion

    public class NotificationPayload: Entity
    {

        public NotificationPayload()
        {
            // Each new instance gets its own key before insert; when EF loads a row, it overwrites
            // this value with the stored one.
            NotificationPayloadId = Guid.NewGuid();
        }

        public Guid NotificationPayloadId { get; set; }

        public Guid NotificationId { get; set; }

        public Guid PayloadId { get; set; }

        public int ContentType { get; set; }

        public int DataType { get; set; }

        public bool IsIncremental { get; set; }

        public int Status { get; set; }

        public DateTime? DownloadedOn { get; set; }

        public DateTime? AppliedOn { get; set; }

        public string Notes { get; set; }

        #region Navigation Properties

        public virtual Notification Notification { get; set; }

        #endregion
        
        #region Helpers

        #region Nested type: NotificationPayloadStatus

        /// <summary>
        /// Alias names share values with earlier members, such as Ready equal to ReadyToApply (50),
        /// so ToString on such a value may return either name.
        /// </summary>
        public enum NotificationPayloadStatus
        {
            UnProcessed = 0,
            InProgress = 1,
            Downloaded = 2,
            ReadyToApply = 50,
            ApplyingUpdate = 75,
            UpdateAppliedSuccessfully = 100,
            Failed = 999,
            ToBeExecuted = UnProcessed,
            Ready = ReadyToApply,
            Applied = UpdateAppliedSuccessfully
        }

        #endregion

        #endregion
    }
}
