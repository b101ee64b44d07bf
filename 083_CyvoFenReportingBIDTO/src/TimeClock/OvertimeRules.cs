/*
 * Settings object for overtime tiers. Each tier pairs an enable flag with an hours threshold and a
 * pay multiplier, and nothing here applies them.
 */
namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    public class OvertimeRules
    {
        //Daily
        public bool DailyOvertimeEnabled { get; set; }
        public decimal DailyOvertimeHoursThreshold { get; set; }
        public decimal DailyOvertimeMultiplier { get; set; }

        public bool DailyOvertime2Enabled { get; set; }
        public decimal DailyOvertime2HoursThreshold { get; set; }
        public decimal DailyOvertime2Multiplier { get; set; }

        //Weekly
        public bool WeeklyOvertimeEnabled { get; set; }
        public decimal WeeklyOvertimeHoursThreshold { get; set; }
        public decimal WeeklyOvertimeMultiplier { get; set; }

        //7th Day
        public bool SeventhDayOvertimeEnabled { get; set; }
        /// <summary>
        /// The first seventh-day tier has a multiplier but no threshold; only the second tier
        /// carries one.
        /// </summary>
        public decimal SeventhDayOvertimeMultiplier { get; set; }
        public bool SevenDayOvertime2Enabled { get; set; }
        public decimal SeventhDayOvertime2HoursThreshold { get; set; }
        public decimal SeventhDayOvertime2Multiplier { get; set; }
    }
}
