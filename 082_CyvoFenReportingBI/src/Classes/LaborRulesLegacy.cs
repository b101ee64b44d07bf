using CyvoFen.Reporting.BI.DTO.TimeClock;

namespace CyvoFen.Reporting.BI.Classes
{
    /// <summary>
    /// Represents pre-defined OvertimeRules for certain situations such as (_CA vs Standard)
    /// </summary>
    public static class LaborRulesLegacy
    {
        /// <summary>
        /// Represents the labor laws defined in California. No California labor laws apply for tipped employees who earned
        /// more than minimum wage at all times.
        /// </summary>
        public static OvertimeRules GetCaliforniaOvertimeRules()
        {
            // Daily overtime is 1.5x past 8 hours and 2x past 12 hours. Weekly overtime is 1.5x
            // past 40 hours. The seventh day is paid at 1.5x, and at 2x past 8 hours. A new
            // instance is returned on each call, so a caller's changes do not leak into other
            // callers.
            var caOvertimeRules = new OvertimeRules()
            {
                DailyOvertimeEnabled = true,
                DailyOvertimeHoursThreshold = 8M,
                DailyOvertimeMultiplier = 1.5M,
                DailyOvertime2Enabled = true,
                DailyOvertime2HoursThreshold = 12M,
                DailyOvertime2Multiplier = 2M,
                WeeklyOvertimeEnabled = true,
                WeeklyOvertimeHoursThreshold = 40M,
                WeeklyOvertimeMultiplier = 1.5M,
                SeventhDayOvertimeEnabled = true,
                SeventhDayOvertimeMultiplier = 1.5M,
                SevenDayOvertime2Enabled = true,
                SeventhDayOvertime2HoursThreshold = 8M,
                SeventhDayOvertime2Multiplier = 2M
            };

            return caOvertimeRules;
        }

        /// <summary>
        /// Represents the labor overtime laws defined by the Federal Law of the United States call the Wages and Hours 
        /// Division of the United States Department of Labor. This is the most basic law applicable to all states.
        /// </summary>
        public static OvertimeRules GetFLSAOvertimeRules()
        {
            // Only weekly overtime applies here: hours past 40 in a week are paid at 1.5x.
            // Thresholds and multipliers for the disabled rules keep their default values.
            var laborRules = new OvertimeRules()
            {
                DailyOvertimeEnabled = false,
                DailyOvertime2Enabled = false,
                WeeklyOvertimeEnabled = true,
                WeeklyOvertimeHoursThreshold = 40M,
                WeeklyOvertimeMultiplier = 1.5M,
                SeventhDayOvertimeEnabled = false,
                SevenDayOvertime2Enabled = false
            };

            return laborRules;
        }
    }
}
