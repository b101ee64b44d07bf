/*
 * Defines serializable data contracts for day parts. DayParts wraps a list of DayPart. Each
 * DayPart carries an id, a name and description, start and end times held as strings, a date
 * range, the selected days of the week and an optional layer number. DOWConverter turns a short
 * bit mask into a DaysOfWeek holding the names of the days that are set, in a form that can be
 * assigned to a DayPart. CollapsedDayPart carries only the day part id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [DataContract]
    [Serializable]
    public class DayParts : ICompositeEntity<DayPart>
    {

        /// <summary>
        /// Starts with an empty list so new instances can be added to without a null check.
        /// DataContractSerializer does not run constructors, so after deserialization the list is
        /// whatever the data held.
        /// </summary>
        public DayParts()
        {
            DayPart = new List<DayPart>();
        }

        /// <summary>
        /// Implements ICompositeEntity&lt;DayPart&gt; by storing the caller's list reference
        /// itself, not a copy. Later changes to that list show up here, and a null argument is
        /// stored as null.
        /// </summary>
        public void SetList(System.Collections.Generic.List<DayPart> list)
        {
            DayPart = list;
        }

        [DataMember]
        public System.Collections.Generic.List<DayPart> DayPart { get; set; }
    }


    [DataContract]
    [Serializable]
    public class DayPart
    {
        #region DaysOfWeek - bit mask
        // Users can select more than one Day of Week if need be

        enum DayOfWeekFlag : short
        {
            None = 0, // currently not used
            Sunday = 1, // 2^0
            Monday = 2, // 2^1
            Tuesday = 4, // 2^2
            Wednesday = 8, // 2^3
            Thursday = 16, // 2^4
            Friday = 32, // 2^5
            Saturday = 64 // 2^6            
        }


        /// <summary>
        /// Tests each of the seven flag bits in turn, Sunday first, and appends a day name for each
        /// bit that is set, so names always come out in Sunday-to-Saturday order. Example: 42 is
        /// 32+8+2, which gives Monday, Wednesday, Friday. Zero gives an empty list. Bits above 64
        /// are ignored, and -1 has all seven bits set, so it yields all seven days.
        /// </summary>
        public static DaysOfWeek DOWConverter(short DOW)
        {
            var tempDOW = new DaysOfWeek();

            // Masking and then comparing with the flag value checks only this one bit, whatever
            // the other bits hold.
            if ((DOW & (short)DayOfWeekFlag.Sunday) == (short)DayOfWeekFlag.Sunday)
            {
                tempDOW.DayOfWeek.Add("Sunday");
            }
            if ((DOW & (short)DayOfWeekFlag.Monday) == (short)DayOfWeekFlag.Monday)
            {
                tempDOW.DayOfWeek.Add("Monday");
            }
            if ((DOW & (short)DayOfWeekFlag.Tuesday) == (short)DayOfWeekFlag.Tuesday)
            {
                tempDOW.DayOfWeek.Add("Tuesday");
            }
            if ((DOW & (short)DayOfWeekFlag.Wednesday) == (short)DayOfWeekFlag.Wednesday)
            {
                tempDOW.DayOfWeek.Add("Wednesday");
            }
            if ((DOW & (short)DayOfWeekFlag.Thursday) == (short)DayOfWeekFlag.Thursday)
            {
                tempDOW.DayOfWeek.Add("Thursday");
            }
            if ((DOW & (short)DayOfWeekFlag.Friday) == (short)DayOfWeekFlag.Friday)
            {
                tempDOW.DayOfWeek.Add("Friday");
            }
            if ((DOW & (short)DayOfWeekFlag.Saturday) == (short)DayOfWeekFlag.Saturday)
            {
                tempDOW.DayOfWeek.Add("Saturday");
            }

            return tempDOW;
        }

        #endregion

        [DataMember]
        public System.Guid DayPartId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string StartTime { get; set; }
        [DataMember]
        public string EndTime { get; set; }
        [DataMember]
        public System.DateTime StartDate { get; set; }
        [DataMember]
        public System.DateTime EndDate { get; set; }
        [DataMember]
        public DaysOfWeek DaysOfWeek { get; set; }
        /// <summary>
        /// Nullable, so a day part can have no layer number and the member is written as nil.
        /// </summary>
        [DataMember]
        public int? DayPartLayerNumber { get; set; }
    }

    [DataContract]
    [Serializable]
    public class DaysOfWeek
    {
        /// <summary>
        /// Starts empty. Its entries are day-name strings such as those DOWConverter adds.
        /// </summary>
        public DaysOfWeek()
        {
            DayOfWeek = new List<string>();
        }

        [DataMember]
        public List<string> DayOfWeek { get; set; }
    }

    [DataContract]
    [Serializable]
    public class CollapsedDayPart
    {
        [DataMember]
        public System.Guid DayPartId { get; set; }

    }
}
