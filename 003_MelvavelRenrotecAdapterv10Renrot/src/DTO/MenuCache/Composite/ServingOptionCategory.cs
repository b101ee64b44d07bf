/*
 * Extends the collapsed category with the full display and selection fields, so a serialized
 * instance also carries the inherited key and external code. Its tag is held in collapsed form,
 * key only. MinRequired is a plain int while MaxAllowed is nullable, so a missing maximum stays
 * distinct from zero.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class ServingOptionCategory : CollapsedServingOptionCategory
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public int MinRequired { get; set; }

        [DataMember]
        public int? MaxAllowed { get; set; }

        [DataMember]
        public bool AutoApplyOptionsToLikeComponents { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }

        [DataMember]
        public bool PromptForConfirmation { get; set; }

        [DataMember]
        public CollapsedServingOptionCategoryTag ServingOptionCategoryTag { get; set; }
    }
}
