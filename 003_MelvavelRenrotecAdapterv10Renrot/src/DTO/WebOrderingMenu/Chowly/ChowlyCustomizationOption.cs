/*
 * A single selectable option inside a customization group, keyed by its PLU string.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Chowly
{
    [Serializable]
    [DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Chowly")]
    public class ChowlyCustomizationOption
    {
        [DataMember]
        [JsonProperty("plu")]
        public String PLU { get; set; }
        [DataMember]
        [JsonProperty("title")]
        public String Title { get; set; }
        /// <summary>
        /// Price and SuspendUntil are strings, so no number or date parsing happens during
        /// deserialization. Any conversion is left to the code that reads them.
        /// </summary>
        [DataMember]
        [JsonProperty("price")]
        public String Price { get; set; }
        [DataMember]
        [JsonProperty("suspend_until")]
        public String SuspendUntil { get; set; }
    }
}
