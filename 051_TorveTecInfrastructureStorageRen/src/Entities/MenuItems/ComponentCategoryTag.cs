/*
 * Holds a tag name under its own id. ComponentCategory points to it through a nullable
 * ComponentCategoryTagId.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class ComponentCategoryTag : Entity
    {
        public ComponentCategoryTag()
        {
        }

        public Guid ComponentCategoryTagId { get; set; }
        public string TagName { get; set; }
    }
}
