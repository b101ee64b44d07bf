/*
 * Serializes the reduced form of a serving option category, with only its key and an optional
 * external code; ServingOptionCategory extends it with the full fields.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class CollapsedServingOptionCategory
    {
        [DataMember]
        public Guid ServingOptionCategoryId { get; set; }

        [DataMember]
        public int? ExternalCode { get; set; }
    }
}
