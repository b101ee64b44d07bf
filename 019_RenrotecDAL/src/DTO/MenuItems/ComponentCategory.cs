/*
 * Data contract for a component category with its ordering, colour, split and placement settings,
 * optional tag, media items and menu item rules, all serialized as data members.
 */
namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Component category with its tag, media and the menu item rules that use it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ComponentCategory : XMLSerializationBase
    {
        [DataMember]
        public Guid ComponentCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        /// <summary>
        /// This stays nullable, matching the optional tag on the entity.
        /// </summary>
        [DataMember]
        public Guid? ComponentCategoryTagId { get; set; }

        /// <summary>
        /// IsSplittable and NumberOfPlacements are not nullable here, although they are on the
        /// entity, so a null from the entity has to become false or 0 when it is copied.
        /// </summary>
        [DataMember]
        public bool IsSplittable { get; set; }

        [DataMember]
        public int NumberOfPlacements { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }

        [DataMember]
        public int KitchenDisplayOrder { get; set; }

        [DataMember]
        public int ComponentsDisplay { get; set; }

        [DataMember]
        public ComponentCategoryTag ComponentCategoryTag { get; set; }

        [DataMember]
        public List<MediaLibrary.ComponentCategoryMediaItem> ComponentCategoryMediaItems { get; set; }

        [DataMember]
        public List<MenuItemComponentCategoryRule> MenuItemComponentCategoryRules { get; set; }
    }
}
