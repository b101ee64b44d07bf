/*
 * Top-level menu section that holds subsections and a list of availability entries. The nesting
 * runs menu data, sections, subsections, items, customizations, then options.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Chowly
{
    [Serializable]
    [DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Chowly")]
    public class ChowlySection
    {
        [DataMember]
        [JsonProperty("id")]
        public String Id { get; set; }
        [DataMember]
        [JsonProperty("title")]
        public String Title { get; set; }
        [DataMember]
        [JsonProperty("subtitle")]
        public String SubTitle { get; set; }
        [DataMember]
        [JsonProperty("subsections")]
        public List<ChowlySubSection> SubSections { get; set; }
        /// <summary>
        /// Each availability entry covers one day_of_week string and its time periods.
        /// </summary>
        [DataMember]
        [JsonProperty("service_availability")]
        public List<ChowlyServiceAvailability> ServiceAvailability { get; set; }
    }
}
