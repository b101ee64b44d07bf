/*
 * AutoMapper converter that turns a TimeSpan into a DateTime on the current local date, keeping
 * the span's hours, minutes and seconds.
 */
using System;
using AutoMapper;

namespace Renrotec.DAL.ObjectRelationalMapper
{
    public class TimeSpanConverter : ITypeConverter<TimeSpan, DateTime>{
        public DateTime Convert(ResolutionContext context){
            if (context.SourceType != typeof(TimeSpan)){
                throw new NotSupportedException("Expected Type:  Timespan");
            }
            var timeSpanValue = (TimeSpan)context.SourceValue;
            DateTime sourceValue = DateTime.Now;
            // For example, 1.02:30:15.5 becomes today at 02:30:15: days and milliseconds are
            // dropped. A negative span makes the DateTime constructor throw.
            var returnValue = new DateTime(sourceValue.Year, sourceValue.Month, sourceValue.Day,
                timeSpanValue.Hours, timeSpanValue.Minutes, timeSpanValue.Seconds);
            return returnValue;
        }
    }
}
