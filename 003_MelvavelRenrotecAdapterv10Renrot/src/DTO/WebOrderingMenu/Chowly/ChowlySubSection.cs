/*
 * Named group of items inside a section, identified by a string id and serialized under id, title
 * and items.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Chowly
{
    [Serializable]
    [DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Chowly")]
    public class ChowlySubSection
    {
        [DataMember]
        [JsonProperty("id")]
        public String Id { get; set; }
        [DataMember]
        [JsonProperty("title")]
        public String Title { get; set; }
        /// <summary>
        /// This list is null, not empty, when the JSON has no items key.
        /// </summary>
        [DataMember]
        [JsonProperty("items")]
        public List<ChowlyItem> Items { get; set; }
    }
}
