/*
 * Break alert for a punch and user, held in public fields with no serialization attributes.
 */
namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    using System;

    public class BreakNotification
    {
        public string BreakName;
        public Guid PunchId;
        public Guid UserId;
        public BreakType BreakType;
        public BreakAlertType AlertType;
        public string Message;
        public int BreakId;
        public DateTime Schedule;
        public bool IsOptional;
        public DateTime TimeStamp;

        public bool AcknowledgedByUser;
        public Guid AcknowledgedByManager;

        /// <summary>
        /// Computed on each read: any non-empty manager id counts as acknowledged, so a fresh
        /// notification holding Guid.Empty reports false.
        /// </summary>
        public bool IsAcknowledgedByManager
        {
            get { return AcknowledgedByManager != Guid.Empty; }
        }
    }
}
