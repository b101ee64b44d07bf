/*
 * Converts a data-layer DayPart into the menu DayPart DTO. It fills defaults for a missing layer
 * and missing dates, and renders start and end times both as short-time strings and as NodaTime
 * LocalTime values. It also expands the DOW bit mask into a list of weekdays.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using log4net;
using NodaTime;

namespace Renrotec.DAL.Converter
{
	public class DALDayPartConverter : DALtoDTO, ITypeConverter<DayPart, DTO.MenuItems.DayPart>
	{
		private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public DTO.MenuItems.DayPart Convert(ResolutionContext context)
		{
			var dalSource = (DayPart)context.SourceValue;
			var dtoDestination = new DTO.MenuItems.DayPart();

            if (dalSource == null)
            {
                Log.InfoFormat("DayPart source is null for {0}", context);
                return null;
            }

			dtoDestination.DayPartId = dalSource.DayPartId;
			dtoDestination.Name = dalSource.Name;
			dtoDestination.Description = dalSource.Description;
            // Missing values widen the range. No start date becomes DateTime.MinValue, no end date
            // becomes DateTime.MaxValue, and no layer becomes 0.
            dtoDestination.DayPartLayerNumber = dalSource.DayPartLayerNumber ?? 0;
            dtoDestination.StartDate = dalSource.StartDate ?? DateTime.MinValue;
            dtoDestination.EndDate = dalSource.EndDate ?? DateTime.MaxValue;
			// The "t" format follows the current culture's short time pattern, so these strings
			// vary by culture while the LocalTime values do not.
			dtoDestination.StartTime = dalSource.StartTime.ToString("t");
			dtoDestination.EndTime = dalSource.EndTime.ToString("t");
            // Only the time of day is kept. For 14:30 on any date, TimeOfDay gives 522,000,000,000
            // ticks, which becomes LocalTime 14:30.
            dtoDestination.StartTimeOfDay = LocalTime.FromTicksSinceMidnight(dalSource.StartTime.TimeOfDay.Ticks);
            dtoDestination.EndTimeOfDay = LocalTime.FromTicksSinceMidnight(dalSource.EndTime.TimeOfDay.Ticks);

			dtoDestination.DaysOfWeek = new List<DayOfWeek>();
			// Bits run in DayOfWeek order, with 1 for Sunday up to 64 for Saturday. For example,
			// DOW 65 is 1 + 64 and yields Sunday then Saturday; bits above 64 are ignored.
			if ((dalSource.DOW & 1) == 1)
			{
				dtoDestination.DaysOfWeek.Add(DayOfWeek.Sunday);
			}
			if ((dalSource.DOW & 2) == 2)
			{
				dtoDestination.DaysOfWeek.Add(DayOfWeek.Monday);
			}
			if ((dalSource.DOW & 4) == 4)
			{
				dtoDestination.DaysOfWeek.Add(DayOfWeek.Tuesday);
			}
			if ((dalSource.DOW & 8) == 8)
			{
				dtoDestination.DaysOfWeek.Add(DayOfWeek.Wednesday);
			}
			if ((dalSource.DOW & 16) == 16)
			{
				dtoDestination.DaysOfWeek.Add(DayOfWeek.Thursday);
			}
			if ((dalSource.DOW & 32) == 32)
			{
				dtoDestination.DaysOfWeek.Add(DayOfWeek.Friday);
			}
			if ((dalSource.DOW & 64) == 64)
			{
				dtoDestination.DaysOfWeek.Add(DayOfWeek.Saturday);
			}

			return dtoDestination;
		}
	}
}
