/*
 * Rounds punch timestamps by mode: to the nearest second, to the nearest minute, or clock-in down
 * and clock-out up to a whole minute, with any other mode treated as seconds. Each helper carries
 * overflow by hand through minutes, hours and the next day, then rebuilds the value from its date
 * parts, dropping sub-second ticks.
 */
using System;
using Renrotec.DAL.DTO.TimeClock;

namespace Renrotec.TimeClockManagement
{
	public static class Rounding
	{
		public static DateTime RoundPunchDateTime(DateTime punchDateTime, PunchType punchType, PunchRoundingType punchRoundingType)
		{
			switch (punchRoundingType)
			{
				case PunchRoundingType.Seconds:
					return RoundToSeconds(punchDateTime);

				case PunchRoundingType.Minutes:
					return RoundToMinute(punchDateTime);

				case PunchRoundingType.ClockInDown_ClockOutUp:
					return RoundClockInDownClockOutUp(punchDateTime, punchType);
			}

			// default to rounding to seconds
		    return RoundToSeconds(punchDateTime);
		}

		private static DateTime RoundToSeconds(DateTime dateTime)
		{
			int roundSeconds = dateTime.Second;
			roundSeconds = RoundSeconds(dateTime, roundSeconds);

			int roundMinutes = dateTime.Minute;
			int roundHours = dateTime.Hour;

			// A half-second bump can turn 59 into 60, so 23:59:59.700 carries to 60 s, 60 min and
			// 24 h and ends as 00:00:00 the next day.
			if (roundSeconds == 60)
			{
				roundSeconds = 0;
				roundMinutes++;
			}

			if (roundMinutes == 60)
			{
				roundMinutes = 0;
				roundHours++;
			}

			if (roundHours == 24)
			{
				roundHours = 0;
				// Adding the day before Year, Month and Day are read lets month and year ends roll
				// over correctly.
				dateTime = dateTime.AddDays(1);
			}

			return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, roundHours, roundMinutes, roundSeconds);
		}

		private static DateTime RoundToMinute(DateTime dateTime)
		{
			int roundSeconds = dateTime.Second;
			roundSeconds = RoundSeconds(dateTime, roundSeconds);

			int roundMinutes = dateTime.Minute;
			int roundHours = dateTime.Hour;

			// Round down to value 30
			if (roundSeconds >= 31)
			{
				// Seconds are first rounded at the half second, so 10:15:30.600 becomes 31 and
				// goes to 10:16, while 10:15:30.400 stays at 10:15.
				roundMinutes++;
			}

			if (roundMinutes == 60)
			{
				roundMinutes = 0;
				roundHours++;
			}

			if (roundHours == 24)
			{
				roundHours = 0;
				dateTime = dateTime.AddDays(1);
			}

			return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, roundHours, roundMinutes, 0);
		}

		/// <summary>
		/// Rounds clock-in punches down to the minute (11:00:00) and clock-out punches up to the minute (+ 1)
		/// </summary>
		/// <param name="dateTime"></param>
		/// <param name="punchType"></param>
		/// <returns></returns>
		private static DateTime RoundClockInDownClockOutUp(DateTime dateTime, PunchType punchType)
		{
			int roundMinutes = dateTime.Minute;
			int roundHours = dateTime.Hour;

			// An Out punch gains a minute even at exactly :00 seconds, so 17:00:00 becomes 17:01;
			// In punches only lose their seconds.
			if (punchType == PunchType.Out)
			{
				roundMinutes++;
			}

			if (roundMinutes == 60)
			{
				roundMinutes = 0;
				roundHours++;
			}

			if (roundHours == 24)
			{
				roundHours = 0;
				dateTime = dateTime.AddDays(1);
			}

			return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, roundHours, roundMinutes, 0);
		}

		private static int RoundSeconds(DateTimeOffset dateTimeOffset, int second)
		{
			if (dateTimeOffset.Millisecond >= 500)
			{
				second++;
			}
			return second;
		}
	}
}
