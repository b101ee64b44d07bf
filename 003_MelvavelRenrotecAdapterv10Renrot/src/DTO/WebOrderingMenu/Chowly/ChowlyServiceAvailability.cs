/*
 * Availability for one day: an enabled flag, the day as a string, and zero or more start and end
 * time pairs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Chowly
{
    [Serializable]
    [DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Chowly")]
    public class ChowlyServiceAvailability
    {
        [DataMember]
        [JsonProperty("enabled")]
        public Boolean Enabled { get; set; }
        [DataMember]
        [JsonProperty("time_periods")]
        public List<ChowlyTimePeriod> TimePeriods { get; set; }
        /// <summary>
        /// The day is stored as text, not as System.DayOfWeek, so the JSON value is kept without
        /// any validation.
        /// </summary>
        [DataMember]
        [JsonProperty("day_of_week")]
        public String DayOfWeek { get; set; }
    }
}
