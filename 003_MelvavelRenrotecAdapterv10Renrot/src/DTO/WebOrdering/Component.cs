/*
 * Presents a component for web ordering in a form that both binary and data-contract serializers
 * accept. It holds scalar fields plus its category, media, serving options, pricing levels,
 * overrides and rules. Collections appear either as plain arrays or as wrapper objects, and every
 * property is marked DataMember, so all of them are written.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    [Serializable()]
    [DataContract]
    public class Component
    {
        [DataMember]
        public Guid ComponentId { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int DisplayOrder { get; set; }
        [DataMember]
        public int? ExternalCode { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
        [DataMember]
        public int KitchenDisplayOrder { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public ComponentCategory ComponentCategory { get; set; }
        [DataMember]
        public ComponentCategoryMediaItems ComponentMediaItems { get; set; }
        /// <summary>
        /// Arrays, unlike the List and ICollection members of the MenuItems classes, so the length
        /// is fixed once built.
        /// </summary>
        [DataMember]
        public MenuItemComponentServingOption[] MenuItemComponentServingOptions { get; set; }
        [DataMember]
        public PricingLevels PricingLevels { get; set; }
        [DataMember]
        public PricingOverrides PricingOverrides { get; set; }
        [DataMember]
        public Rule[] Rules { get; set; }
    }
}
