/*
 * Describes one job with an optional external code, a schedule enforcement flag, four clock-in and
 * clock-out thresholds each paired with an allow-override flag, and the UserJob rows attached to
 * it.
 */
using System;
using System.Collections.Generic;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class Job : Entity
    {
        public Job()
        {
            // Starts UserJobs empty, so rows can be added to a new Job without a null check.
            UserJobs = new List<UserJob>();
        }

        public Guid JobId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int? ExternalCode { get; set; }
        public bool EnforceSchedule { get; set; }
        /// <summary>
        /// The thresholds are nullable, while the override flags are plain bool and default to
        /// false on a new instance.
        /// </summary>
        public int? ClockInEarly { get; set; }
        public int? ClockOutEarly { get; set; }
        public int? ClockInLate { get; set; }
        public int? ClockOutLate { get; set; }
        public bool ClockInEarlyAllowOverride { get; set; }
        public bool ClockOutEarlyAllowOverride { get; set; }
        public bool ClockInLateAllowOverride { get; set; }
        public bool ClockOutLateAllowOverride { get; set; }

        public virtual ICollection<UserJob> UserJobs { get; set; }
    }
}
