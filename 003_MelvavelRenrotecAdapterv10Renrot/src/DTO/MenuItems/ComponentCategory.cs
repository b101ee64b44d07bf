/*
 * Groups components under a named category with display and kitchen ordering, an optional tag,
 * splitting and placement options and a background color. The constructor starts Components and
 * MediaItems as empty lists, and both the tag id and the tag reference are optional.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class ComponentCategory
    {
        public ComponentCategory()
        {
            Components = new List<Component>();
            MediaItems = new List<MediaItem>();
        }

        public Guid ComponentCategoryId { get; set; }  //ComponentCategory_Id
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public Guid? ComponentCategoryTagId { get; set; } // ComponentCategoryTag_Id
        /// <summary>
        /// Nullable, so a category can carry no value here, distinct from false or zero.
        /// </summary>
        public bool? IsSplittable { get; set; }
        public int? NumberOfPlacements { get; set; }
        public string BackgroundColor { get; set; }
        public int KitchenDisplayOrder { get; set; }

        public List<Component> Components { get; set; }
        public List<Renrotec.Integration.DTO.MenuItems.MediaItem> MediaItems { get; set; }
        public ComponentCategoryTag ComponentCategoryTag { get; set; }

    }
}
