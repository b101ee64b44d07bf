/*
 * Extends the collapsed category with a name, ordering, display and walkthrough settings, a
 * collapsed tag and media items. The base class is itself a data contract, so its id and external
 * code are serialized along with these members. A ComponentCategory can be stored wherever a
 * CollapsedComponentCategory is expected, such as Component.ComponentCategory.
 */
using System;
using System.ComponentModel;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ComponentCategory : CollapsedComponentCategory
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DisplayOrder { get; set; }
        /// <summary>
        /// Both are nullable, so an unset split flag or placement count stays null instead of
        /// becoming false or 0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<bool> IsSplittable { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> NumberOfPlacements { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BackgroundColor { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int KitchenDisplayOrder { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseAutoWalkthrough { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AutoWalkthroughOrder { get; set; }
        /// <summary>
        /// An int code passed through unchanged; no mapping for it is defined here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ComponentsDisplay { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CollapsedComponentCategoryTag ComponentCategoryTag { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ComponentCategoryMediaItems ComponentCategoryMediaItems { get; set; }
        
    }
}
