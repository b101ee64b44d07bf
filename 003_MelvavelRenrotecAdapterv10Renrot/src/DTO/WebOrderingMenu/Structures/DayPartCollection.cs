/*
 * Data contracts for day parts: a named slot with start and end times as strings, a date range,
 * the days it runs on and an optional layer number, plus list wrappers for day parts and for day
 * names.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class DayPart
    {
        [System.Runtime.Serialization.DataMember]
        public Guid DayPartId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Description { get; set; }
        /// <summary>
        /// Times travel as plain strings and are not parsed here; comparing them with the DateTime
        /// dates below needs the caller to parse them first.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string StartTime { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string EndTime { get; set; }
        [System.Runtime.Serialization.DataMember]
        public DateTime StartDate { get; set; }
        [System.Runtime.Serialization.DataMember]
        public DateTime EndDate { get; set; }
        [System.Runtime.Serialization.DataMember]
        public DaysOfWeek DaysOfWeek { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? DayPartLayerNumber { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class DayParts
    {
        [System.Runtime.Serialization.DataMember]
        public List<DayPart> DayPart { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class DaysOfWeek
    {
        /// <summary>
        /// Day names are free strings, so nothing here checks spelling or rejects duplicates.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<string> DayOfWeek { get; set; }
    }
}
