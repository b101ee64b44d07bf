/*
 * Describes one component category as a data contract: its id, ordering values, display text and
 * colour, flags, a nullable external code, and nested tag and media-item objects. Every member is
 * a DataMember with no Name or Order. The property names are therefore the serialized names, and
 * under DataContractSerializer the members are written in alphabetical order.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class ComponentCategory
    {
        [DataMemberAttribute()]
        public System.Guid ComponentCategoryId { get; set; }

        [DataMemberAttribute()]
        public int AutoWalkthroughOrder { get; set; }

        [DataMemberAttribute()]
        public string BackgroundColor { get; set; }

        [DataMemberAttribute()]
        public string Description { get; set; }

        [DataMemberAttribute()]
        public int DisplayOrder { get; set; }

        /// <summary>
        /// Nullable, so an external code that is missing from the input stays null instead of
        /// reading as 0.
        /// </summary>
        [DataMemberAttribute()]
        public Nullable<int> ExternalCode { get; set; }

        [DataMemberAttribute()]
        public bool IsSplittable {get; set;}

        [DataMemberAttribute()]
        public int KitchenDisplayOrder {get; set ;}

        [DataMemberAttribute()]
        public string Name {get;set;}

        [DataMemberAttribute()]
        public int NumberOfPlacements {get; set;}

        [DataMemberAttribute()]
        public bool UseAutoWalkthrough {get;set;}

        [DataMemberAttribute()]
        public ComponentCategoryTag ComponentCategoryTag { get; set; }

        [DataMemberAttribute()]
        public ComponentCategoryMediaItems ComponentCategoryMediaItems { get; set; }
    }
}
