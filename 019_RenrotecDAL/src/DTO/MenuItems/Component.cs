/*
 * Data contract for a component: its own fields copied from the component entity plus IsDefault,
 * and nested lists of media items, serving options, pricing level and override junctions, the
 * pricing levels and overrides themselves, and rules. Every property is a DataMember, so all of
 * them are serialized.
 */
namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Component (modifier) of a menu item, with its category, serving options and prices.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Component : XMLSerializationBase
    {
        [DataMember]
        public Guid ComponentId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Both ends are nullable, as on the entity, so either end of the validity window may be
        /// open.
        /// </summary>
        [DataMember]
        public DateTime? StartDateTime { get; set; }

        [DataMember]
        public DateTime? EndDateTime { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public Guid ComponentCategoryId { get; set; }

        [DataMember]
        public int? ExternalCode { get; set; }

        [DataMember]
        public string PrepDescription { get; set; }

        [DataMember]
        public int? PrepType { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public int KitchenDisplayOrder { get; set; }

        [DataMember]
        public decimal CoverCount { get; set; }

        /// <summary>
        /// The Component entity has no IsDefault column, so this value has to be set by whatever
        /// code builds the contract.
        /// </summary>
        [DataMember]
        public bool IsDefault { get; set; }

        [DataMember]
        public ComponentCategory ComponentCategory { get; set; }

        [DataMember]
        public List<MediaLibrary.ComponentMediaItem> ComponentMediaItems { get; set; }

        [DataMember]
        public List<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }

        [DataMember]
        public List<PricingLevelJunction> PricingLevelJunctions { get; set; }

        /// <summary>
        /// The pricing lists hold both the junction rows and the levels and overrides those rows
        /// point at.
        /// </summary>
        [DataMember]
        public List<PricingLevel> PricingLevels { get; set; }

        [DataMember]
        public List<PricingOverrideJunction> PricingOverrideJunctions { get; set; }

        [DataMember]
        public List<PricingOverride> PricingOverrides { get; set; }

        [DataMember]
        public List<Rule> Rules { get; set; }
    }
}
