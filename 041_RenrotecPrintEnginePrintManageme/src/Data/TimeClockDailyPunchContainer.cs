using System;
using System.Collections.Generic;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// Stores the punch data grouped by business date.
    /// </summary>
    public class TimeClockDailyPunchContainer
    {
        /// <summary>
        /// Gets or sets the business date.
        /// </summary>
        /// <value>
        /// The business date.
        /// </value>
        public DateTime BusinessDate { get; set; }
        /// <summary>
        /// Gets or sets the punches.
        /// </summary>
        /// <value>
        /// The punches.
        /// </value>
        public List<TimeClockPunch> Punches { get; set; }
    }
}
