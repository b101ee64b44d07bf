/*
 * Names a tag that component categories point to through ComponentCategoryTagId; the constructor
 * is empty, so ComponentCategories stays null until assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Renrotec.Integration.Attributes;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class ComponentCategoryTag
    {

        public ComponentCategoryTag()
        {
        }

        public Guid ComponentCategoryTagId { get; set; }
        public string TagName { get; set; }

        public virtual ICollection<ComponentCategory> ComponentCategories { get; set; }

    }
}
