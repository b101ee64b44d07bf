/*
 * Carries only a tag's key for serialization; ServingOptionCategoryTag adds the tag name.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class CollapsedServingOptionCategoryTag
    {
        [DataMember]
        public Guid ServingOptionCategoryTagId { get; set; }
    }
}
