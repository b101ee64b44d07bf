/*
 * Component data comes in three levels of detail. Component and ComponentCategory hold every
 * scalar and nest full child contracts. The SemiCompressed variants keep the same scalars and
 * member names but nest the Compressed children. The Compressed variants keep little more than the
 * Guid key and ExternalCode. The plural classes only wrap an array so it nests under a named
 * member, and DataDefinitions takes the SemiCompressed component and category wrappers, so a
 * change meant for that feed belongs in those types and their Compressed children.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System;

    /// <summary>
    /// Full form of a component: every scalar plus expanded category, media, serving options,
    /// pricing and rules; Components wraps an array of these.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class Component
    {
        [System.Runtime.Serialization.DataMember]
        public Guid ComponentId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int DisplayOrder { get; set; }
        /// <summary>
        /// Nullable, so a component without an external code travels as null rather than 0; every
        /// ExternalCode in these component and category types is an int? in the same way.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsActive { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int KitchenDisplayOrder { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }


        /// <summary>
        /// The property types set the depth of the tree: here each one points at a full contract,
        /// while ComponentSemiCompressed points the same member names at Compressed contracts.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public ComponentCategory ComponentCategory { get; set; }
        /// <summary>
        /// The member is named ComponentMediaItems, while ComponentCategory names its member of the
        /// same type ComponentCategoryMediaItems; the member name, not the type, becomes the
        /// element or key name.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public ComponentCategoryMediaItems ComponentMediaItems { get; set; }
        [System.Runtime.Serialization.DataMember]
        public MenuItemComponentServingOption[] MenuItemComponentServingOptions { get; set; }
        [System.Runtime.Serialization.DataMember]
        public PricingLevels PricingLevels { get; set; }
        [System.Runtime.Serialization.DataMember]
        public PricingOverrides PricingOverrides { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Rule[] Rules { get; set; }
    }

    /// <summary>
    /// Same member names and scalar types as Component, so a reader keyed on names sees the same
    /// fields; only the nested members switch to the Compressed types.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComponentSemiCompressed
    {
        [System.Runtime.Serialization.DataMember]
        public Guid ComponentId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int DisplayOrder { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsActive { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int KitchenDisplayOrder { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }


        [System.Runtime.Serialization.DataMember]
        public ComponentCategoryCompressed ComponentCategory { get; set; }
        [System.Runtime.Serialization.DataMember]
        public ComponentCategoryMediaItemsCompressed ComponentMediaItems { get; set; }
        [System.Runtime.Serialization.DataMember]
        public MenuItemComponentServingOptionCompressed[] MenuItemComponentServingOptions { get; set; }
        [System.Runtime.Serialization.DataMember]
        public PricingLevelsCompressed PricingLevels { get; set; }
        [System.Runtime.Serialization.DataMember]
        public PricingOverridesCompressed PricingOverrides { get; set; }
        [System.Runtime.Serialization.DataMember]
        public RuleCompressed[] Rules { get; set; }
    }

    /// <summary>
    /// Smallest component form: key, external code, category key and rules. IsDefault exists only
    /// here, not on Component or ComponentSemiCompressed, so it cannot be filled from either of
    /// those.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComponentCompressed
    {
        [System.Runtime.Serialization.DataMember]
        public Guid ComponentId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
        /// <summary>
        /// Nullable, so three states travel: true, false, or null when not set.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool? IsDefault { get; set; }
        [System.Runtime.Serialization.DataMember]
        public ComponentCategoryCompressed ComponentCategory { get; set; }
        [System.Runtime.Serialization.DataMember]
        public RuleCompressed[] Rules { get; set; }
    }

    /// <summary>
    /// Array wrapper whose member reuses the name ComponentCategory, so the list sits one level
    /// under the wrapper; ComponentCategoriesSemiCompressed mirrors it with the semi-compressed
    /// element type.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComponentCategories
    {
        [System.Runtime.Serialization.DataMember]
        public ComponentCategory[] ComponentCategory { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComponentCategoriesSemiCompressed
    {
        [System.Runtime.Serialization.DataMember]
        public ComponentCategorySemiCompressed[] ComponentCategory { get; set; }
    }

    /// <summary>
    /// Full category with its tag and media. The SemiCompressed form keeps every scalar and swaps
    /// these two for Compressed types, while ComponentCategoryCompressed keeps only the id and
    /// external code.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComponentCategory
    {
        [System.Runtime.Serialization.DataMember]
        public Guid ComponentCategoryId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int AutoWalkthroughOrder { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string BackgroundColor { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int DisplayOrder { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsSplittable { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int KitchenDisplayOrder { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Plain int count; an absent element reads as 0, the same as an explicit 0.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int NumberOfPlacements { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool UseAutoWalkthrough { get; set; }

        [System.Runtime.Serialization.DataMember]
        public ComponentCategoryTag ComponentCategoryTag { get; set; }
        [System.Runtime.Serialization.DataMember]
        public ComponentCategoryMediaItems ComponentCategoryMediaItems { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComponentCategorySemiCompressed
    {
        [System.Runtime.Serialization.DataMember]
        public Guid ComponentCategoryId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int AutoWalkthroughOrder { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string BackgroundColor { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int DisplayOrder { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsSplittable { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int KitchenDisplayOrder { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int NumberOfPlacements { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool UseAutoWalkthrough { get; set; }

        [System.Runtime.Serialization.DataMember]
        public ComponentCategoryTagCompressed ComponentCategoryTag { get; set; }
        [System.Runtime.Serialization.DataMember]
        public ComponentCategoryMediaItemsCompressed ComponentCategoryMediaItems { get; set; }
    }

    /// <summary>
    /// Trimmed category used by both ComponentCompressed and ComponentSemiCompressed, holding only
    /// the category key and external code.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComponentCategoryCompressed
    {
        [System.Runtime.Serialization.DataMember]
        public Guid ComponentCategoryId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? ExternalCode { get; set; }
    }

    /// <summary>
    /// Wraps the media array under the member name ComponentMediaItem; the same wrapper type serves
    /// both Component and ComponentCategory.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComponentCategoryMediaItems
    {
        [System.Runtime.Serialization.DataMember]
        public MediaItem[] ComponentMediaItem { get; set; }
    }

    /// <summary>
    /// Its items are MediaItemCompressed, which drops MediaDisplayType and keeps only the media id.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComponentCategoryMediaItemsCompressed
    {
        [System.Runtime.Serialization.DataMember]
        public MediaItemCompressed[] ComponentMediaItem { get; set; }
    }

    /// <summary>
    /// Tag reference with an optional id; null means no tag id was sent, and the compressed form
    /// leaves TagName out.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComponentCategoryTag
    {
        [System.Runtime.Serialization.DataMember]
        public Guid? ComponentCategoryTagId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string TagName { get; set; }
    }

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComponentCategoryTagCompressed
    {
        [System.Runtime.Serialization.DataMember]
        public Guid? ComponentCategoryTagId { get; set; }
    }

    /// <summary>
    /// Array wrapper for full components; the member name Component becomes the element or key name
    /// of the array inside the wrapper.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class Components
    {
        [System.Runtime.Serialization.DataMember]
        
        public Component[] Component { get; set; }
    }

    /// <summary>
    /// Semi-compressed counterpart, the type DataDefinitions.Components carries.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComponentsSemiCompressed
    {
        [System.Runtime.Serialization.DataMember]
        
        public ComponentSemiCompressed[] Component { get; set; }
    }
}
