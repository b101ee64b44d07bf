/*
 * Names a tag shared by serving option categories, which point to it through
 * ServingOptionCategoryTagId; the constructor starts ServingOptionCategories as an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class ServingOptionCategoryTag
    {

        public ServingOptionCategoryTag()
        {
            ServingOptionCategories = new List<ServingOptionCategory>();
        }

        [Key]
        public Guid ServingOptionCategoryTagId { get; set; }  //ServingOptionCategoryTag_Id
        public string TagName { get; set; }

        public virtual ICollection<ServingOptionCategory> ServingOptionCategories { get; set; }

    }
}
