/*
 * Groups serving options with a display order, minimum and maximum counts, an optional tag, an
 * auto-apply flag and a background color; the constructor starts ServingOptions as an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class ServingOptionCategory
    {

        public ServingOptionCategory()
        {
            ServingOptions = new List<ServingOption>();
        }

        [Key]
        public Guid ServingOptionCategoryId { get; set; }  //ServingOptionCategory_Id
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public int MinRequired { get; set; }
        public Guid? ServingOptionCategoryTagId { get; set; } // ServingOptionCategoryTag_Id
        /// <summary>
        /// MinRequired always holds a number, but MaxAllowed is nullable, so a category can carry
        /// no maximum value.
        /// </summary>
        public int? MaxAllowed { get; set; }
        public bool AutoApplyOptionsToLikeComponents { get; set; }
        public string BackgroundColor { get; set; }

        /// <summary>
        /// The join name is the plural of the MenuItemComponentServingOption link class.
        /// </summary>
        [JoinTable("MenuItemComponentServingOptions")]
        public virtual ICollection<ServingOption> ServingOptions { get; set; }
        public virtual ServingOptionCategoryTag ServingOptionCategoryTag { get; set; }
    }
}
