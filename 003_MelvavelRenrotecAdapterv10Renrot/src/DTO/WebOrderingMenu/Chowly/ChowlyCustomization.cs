/*
 * One customization group of a menu item, with its bounds and its option list. Newtonsoft maps
 * each property to a snake_case JSON name, and the DataContract attributes serve the other
 * serializer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Chowly;
using Newtonsoft.Json;


namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Chowly
{
    [Serializable]
    [DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Chowly")]
    public class ChowlyCustomization
    {
        [DataMember]
        [JsonProperty("id")]
        public String Id { get; set; }
        [DataMember]
        [JsonProperty("title")]
        public String Title { get; set; }
        /// <summary>
        /// These are plain Int32, so JSON without max_permitted or min_permitted leaves 0 rather
        /// than null.
        /// </summary>
        [DataMember]
        [JsonProperty("max_permitted")]
        public Int32 MaxPermitted { get; set; }
        [DataMember]
        [JsonProperty("min_permitted")]
        public Int32 MinPermitted { get; set; }
        [DataMember]
        [JsonProperty("customization_options")]
        public List<ChowlyCustomizationOption> CustomizationOptions { get; set; }
    }
}
