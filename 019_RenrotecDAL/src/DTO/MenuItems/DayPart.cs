namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using NodaTime;

    /// <summary>
    /// Day part: a time window on some days of the week. StartTime and EndTime hold the short time text; the TimeOfDay values are the same times for comparisons.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DayPart : XMLSerializationBase
    {
        [DataMember]
        public Guid DayPartId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string StartTime { get; set; }

        [DataMember]
        public string EndTime { get; set; }

        [DataMember]
        public DateTime StartDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public List<DayOfWeek> DaysOfWeek { get; set; }

        [DataMember]
        public int DayPartLayerNumber { get; set; }

        public LocalTime StartTimeOfDay { get; set; }

        public LocalTime EndTimeOfDay { get; set; }
    }
}
