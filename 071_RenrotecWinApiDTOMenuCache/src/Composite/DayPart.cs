/*
 * Models a day part with its time and date ranges, its active days and an optional layer number,
 * plus an id-only collapsed form. DOWConverter turns a short day bitmask into the DaysOfWeek name
 * list. DaysOfWeek starts with an empty list that the converter fills.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
	public class DayPart
	{
		public Guid DayPartId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
        /// <summary>
        /// The times are kept as strings, while the dates use DateTime.
        /// </summary>
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DaysOfWeek DaysOfWeek { get; set; }
        public int? DayPartLayerNumber { get; set; }


        /// <summary>
        /// Gives each day one bit, from Sunday = 1 up to Saturday = 64, so a single short can hold
        /// any set of days.
        /// </summary>
        private enum DayOfWeekFlag: short
        {
            None = 0,
            Sunday = 1,
            Monday = 2,
            Tuesday = 4,
            Wednesday = 8,
            Thursday = 16,
            Friday = 32,
            Saturday = 64
        }

        /// <summary>
        /// Tests each day bit in turn from Sunday to Saturday, so the names always come out in that
        /// order. For example, 65 (1 + 64) gives Sunday, Saturday, and 0 gives an empty list. Bits
        /// above 64 are ignored, and -1 sets every bit, which gives all seven days.
        /// </summary>
        public static DaysOfWeek DOWConverter(Int16 DOW)
        {
            DaysOfWeek dow = new DaysOfWeek();

            // A bit counts only when ANDing with its flag gives back that flag.
            if ((DOW & (Int16)DayOfWeekFlag.Sunday) == (Int16)DayOfWeekFlag.Sunday) 
            {
                dow.DayOfWeek.Add("Sunday");
            }
            if ((DOW & (Int16)DayOfWeekFlag.Monday) == (Int16)DayOfWeekFlag.Monday)
            {
                dow.DayOfWeek.Add("Monday");
            }
            if ((DOW & (Int16)DayOfWeekFlag.Tuesday) == (Int16)DayOfWeekFlag.Tuesday)
            {
                dow.DayOfWeek.Add("Tuesday");
            }
            if ((DOW & (Int16)DayOfWeekFlag.Wednesday) == (Int16)DayOfWeekFlag.Wednesday)
            {
                dow.DayOfWeek.Add("Wednesday");
            }
            if ((DOW & (Int16)DayOfWeekFlag.Thursday) == (Int16)DayOfWeekFlag.Thursday)
            {
                dow.DayOfWeek.Add("Thursday");
            }
            if ((DOW & (Int16)DayOfWeekFlag.Friday) == (Int16)DayOfWeekFlag.Friday)
            {
                dow.DayOfWeek.Add("Friday");
            }
            if ((DOW & (Int16)DayOfWeekFlag.Saturday) == (Int16)DayOfWeekFlag.Saturday)
            {
                dow.DayOfWeek.Add("Saturday");
            }
            return dow;
        }
    }

    public class DaysOfWeek
    {
        public DaysOfWeek()
        {
            // Starts empty so that DOWConverter can add to it without a null check.
            DayOfWeek = new List<string> { };
        }

        public List<string> DayOfWeek { get; set; }


    }

	public class CollapsedDayPart
	{
		public Guid DayPartId { get; set; }
	}
}
