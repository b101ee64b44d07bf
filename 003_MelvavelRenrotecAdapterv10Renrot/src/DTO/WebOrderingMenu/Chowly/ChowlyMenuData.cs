/*
 * Root of the JSON menu: a list of sections under the "sections" key. The list stays null when
 * that key is absent.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Chowly
{
    [Serializable]
    [DataContract(Namespace = "Renrotec.Integration.DTO.WebOrderingMenu.Chowly")]
    public class ChowlyMenuData
    {
        [DataMember]
        [JsonProperty("sections")]
        public List<ChowlySection> Sections { get; set; }
    }
}
