/*
 * Adds the tag name to the collapsed tag's key, giving the full tag for serialization.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ServingOptionCategoryTag : CollapsedServingOptionCategoryTag
    {
        [DataMember]
        public string TagName { get; set; }
    }
}
