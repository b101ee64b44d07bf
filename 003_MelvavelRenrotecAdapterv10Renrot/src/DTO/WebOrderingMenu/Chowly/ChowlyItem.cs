/*
 * Menu item as carried in the JSON menu: text fields, an alcohol flag and its customization
 * groups. Price, PLU and tax rate are strings, and each property maps to a snake_case JSON name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Chowly
{
    [Serializable]
    [DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Chowly")]
    public class ChowlyItem
    {
        [DataMember]
        [JsonProperty("title")]
        public String Title { get; set; }
        [DataMember]
        [JsonProperty("description")]
        public String Description { get; set; }
        /// <summary>
        /// Price and TaxRate are kept exactly as received, so a value such as "9.99" never passes
        /// through a numeric type here and is never rounded.
        /// </summary>
        [DataMember]
        [JsonProperty("price")]
        public String Price { get; set; }
        [DataMember]
        [JsonProperty("plu")]
        public String PLU { get; set; }
        [DataMember]
        [JsonProperty("size")]
        public String Size { get; set; }
        [DataMember]
        [JsonProperty("currency_code")]
        public String CurrencyCode { get; set; }
        /// <summary>
        /// This is a plain Boolean, so a missing is_alcohol reads as false.
        /// </summary>
        [DataMember]
        [JsonProperty("is_alcohol")]
        public Boolean IsAlcohol { get; set; }
        [DataMember]
        [JsonProperty("tax_rate")]
        public String TaxRate { get; set; }
        [DataMember]
        [JsonProperty("suspend_until")]
        public String SuspendUntil { get; set; }
        [DataMember]
        [JsonProperty("image_url")]
        public String ImageURL { get; set; }
        [DataMember]
        [JsonProperty("customizations")]
        public List<ChowlyCustomization> Customizations { get; set; }
    }
}
