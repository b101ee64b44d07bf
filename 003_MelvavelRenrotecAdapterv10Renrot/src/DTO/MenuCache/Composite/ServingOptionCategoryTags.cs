/*
 * Wraps a list of full serving option category tags as one serializable composite, and starts it
 * with an empty list.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ServingOptionCategoryTags : ICompositeEntity<ServingOptionCategoryTag>
    {
        public ServingOptionCategoryTags()
        {
            this.ServingOptionCategoryTag = new List<ServingOptionCategoryTag>();
        }

        /// <summary>
        /// Stores the passed list reference instead of copying it, so later changes through either
        /// reference show in both; a null argument leaves the property null.
        /// </summary>
        public void SetList(List<ServingOptionCategoryTag> list)
        {
            this.ServingOptionCategoryTag = list;
        }

        [DataMember]
        public List<ServingOptionCategoryTag> ServingOptionCategoryTag { get; set; }
    }
}
