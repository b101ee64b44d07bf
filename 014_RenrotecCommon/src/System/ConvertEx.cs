namespace System
{
    using Renrotec.Common.Utils;
    using NodaTime;


    //================================================================================================================
    // Ported from 3.6
    // This class has annoyingly specific conversions from either UTC or local DateTimes to LocalDateTimes. 
    // This class as it is only servers a transition purpose. Once the code base becomes comfortable with DateTimeOffset and 
    // NodaTime, we will remove all references to these methods and throw the file away.
    public static class ConvertEx
    {
        /// <summary>
        /// Ports DateTimes into LocalDateTime. This method assumes in instances where the date time has no
        /// kind set, that it is in the current time zone and not UTC
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static LocalDateTime ToLocalDateTime(this DateTime date)
        {
            // A value with Kind Local or Unspecified is taken as already being in the machine's
            // local zone and is used unchanged. Only a Utc value is shifted first.
            date = AsLocal(date);

            // Ticks finer than a millisecond are dropped, and so is the Kind. The result is a
            // wall-clock reading with no zone attached.
            return new LocalDateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second, date.Millisecond);

        }

        /// <summary>
        /// Converts UTC times to local time
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static LocalDate ToLocalDate(this DateTime date)
        {
            // The calendar day is taken after the UTC shift. A UTC value late in the evening can
            // fall on the next local day in a zone ahead of UTC.
            date = AsLocal(date);
            return new LocalDate(date.Year, date.Month, date.Day);
        }

        /// <summary>
        /// Converts a UTC time to Local time. If the kind is not UTC, it just returns the DateTime as is
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private static DateTime AsLocal(DateTime dateTime)
        {
            if(dateTime.Kind == DateTimeKind.Utc)
            {
                // This uses the machine's time zone, not
                // ApplicationSettings.GetSystemDateTimeZone(). If the two differ, the ToLocal*
                // methods and ToDateTimeLocal disagree.
                return dateTime.ToLocalTime();
            }

            return dateTime;
        }

        /// <summary>
        /// Converts LocalDateTime into a DateTime. Warning this method is very ambiguous and a better method to use
        /// will be <see cref="Renrotec.Common.Utils.ConvertEx.NodaDateTimeToOffsetDateTime"/> which returns 
        /// a <see cref="System.DateTimeOffset"/> which captures fully the instant and offset of a RENROTEC server time.
        /// </summary>
        /// <param name="localDateTime"></param>
        /// <returns></returns>
        public static DateTime ToDateTimeLocal(this LocalDateTime localDateTime)
        {
			// AtLeniently never throws on DST gaps or overlaps. A time skipped by a spring-forward
			// is moved later, and an ambiguous autumn time takes the earlier offset.
			var zonedDateTime = ApplicationSettings.GetSystemDateTimeZone().AtLeniently(localDateTime);
            // The fields come from the system zone but are stamped DateTimeKind.Local. A later
            // ToUniversalTime uses the machine zone, not the system zone.
            return new DateTime(zonedDateTime.Year, zonedDateTime.Month, zonedDateTime.Day, zonedDateTime.Hour, zonedDateTime.Minute, zonedDateTime.Second, zonedDateTime.Millisecond, DateTimeKind.Local);

        }

        /// <summary>
        /// Originally the similar method was ToDateTimeLocal. However this method has the DateTime no longer
        /// in local time, but rather the exact time and corresponding time at the offset for that given point in time.
        /// This will need to be removed/modified asap as there will be serious bugs if a native server, local/utc method kicks in
        /// 
        /// Example
        /// Java date converted to local time will go from constant of 2013-05-25-08-36 to the offset version of 2013-05-25-18-36-(+970)
        /// Then a native time converts to the other server native time which is changed again to java number and perpetuates the 
        /// error 
        /// </summary>
        /// <param name="offsetDateTime"></param>
        /// <returns></returns>
        public static DateTime ToDateTimeLocal(this OffsetDateTime offsetDateTime)
        {
            //  https://noda-time.googlecode.com/svn-history/r340/trunk/docs/html/c206b15e-cbcb-f1ed-287e-78f30ba4e1d6.htm

			var instant = offsetDateTime.ToInstant();
			// The offset carried by the input is used only to fix the instant. The wall-clock
			// reading is then re-derived in the system zone, so two inputs for the same instant
			// with different offsets give the same result.
			var timeZone = ApplicationSettings.GetSystemDateTimeZone();
			var zoned = instant.InZone(timeZone);
            // Sub-millisecond precision is dropped here as well.
            return new DateTime(zoned.Year, zoned.Month, zoned.Day, zoned.Hour, zoned.Minute, zoned.Second, zoned.Millisecond, DateTimeKind.Local);
        }
    }
}
