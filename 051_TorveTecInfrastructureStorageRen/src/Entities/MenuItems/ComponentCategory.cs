/*
 * Describes a category of components, with a display order and a kitchen display order. It has no
 * DataContract attribute. The tag id, splittable flag and placement count are nullable and may be
 * absent.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class ComponentCategory : Entity
    {
        public ComponentCategory()
        {
        }

        public Guid ComponentCategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public Guid? ComponentCategoryTagId { get; set; }
        public bool? IsSplittable { get; set; }
        public int? NumberOfPlacements { get; set; }
        public string BackgroundColor { get; set; }
        public int KitchenDisplayOrder { get; set; }
    }
}
