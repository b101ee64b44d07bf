/*
 * Holds ServingOptionCategory entries in a list that the constructor starts empty. SetList puts
 * the caller's list in place by reference without copying it, so null is stored just as it is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class ServingOptionCategories : ICompositeEntity<ServingOptionCategory>
    {
        public ServingOptionCategories()
        {
            ServingOptionCategory = new List<ServingOptionCategory>();
        }

        public void SetList(List<ServingOptionCategory> list)
        {
            ServingOptionCategory = list;
        }
        [DataMember]
        public List<ServingOptionCategory> ServingOptionCategory { get; set; }
    }
}
