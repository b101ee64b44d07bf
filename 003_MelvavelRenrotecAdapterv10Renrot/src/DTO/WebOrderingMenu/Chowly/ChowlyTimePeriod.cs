/*
 * One time window given as start and end strings. Nothing here parses or orders them, so an end
 * earlier than the start is kept as is.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Chowly
{
    [Serializable]
    [DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Chowly")]
    public class ChowlyTimePeriod
    {
        [DataMember]
        [JsonProperty("start_time")]
        public String StartTime { get; set; }
        [DataMember]
        [JsonProperty("end_time")]
        public String EndTime { get; set; }
    }
}
