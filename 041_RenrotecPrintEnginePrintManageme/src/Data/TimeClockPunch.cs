using System;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// A single time clock punch to be printed on a time card.
    /// </summary>
    public class TimeClockPunch
    {
        /// <summary>
        /// Gets or sets the name of the job.
        /// </summary>
        public String JobName { get; set; }

        /// <summary>
        /// Gets or sets the time in.
        /// </summary>
        public DateTime TimeIn { get; set; }

        /// <summary>
        /// Gets or sets the time out.
        /// </summary>
        public DateTime? TimeOut { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this punch is an adjustment.
        /// </summary>
        public bool IsAdjustment { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this punch is deleted.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
