/*
 * Holds the full serving options in a list that starts empty. SetList replaces the list with the
 * caller's own list, not a copy, so changes the caller makes later show here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class ServingOptions : ICompositeEntity<ServingOption>
    {
        public ServingOptions()
        {
            ServingOption = new List<ServingOption>();
        }

        public void SetList(List<ServingOption> list)
        {
            ServingOption = list;
        }
        [DataMember]
        public List<ServingOption> ServingOption { get; set; }
    }
}
