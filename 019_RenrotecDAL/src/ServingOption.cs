/*
 * Entity for a serving option row that belongs to one ServingOptionCategory through a required key
 * and is used by MenuItemComponentServingOption join rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{

    public partial class ServingOption
    {
        public ServingOption()
        {
            // An empty set keeps the collection non-null on a new instance.
            this.MenuItemComponentServingOptions = new HashSet<MenuItemComponentServingOption>();
        }

        public System.Guid ServingOptionId { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }

        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
        /// <summary>
        /// DisplayOrder is a non-nullable int, so every option has a value for it.
        /// </summary>
        public int DisplayOrder { get; set; }
        public System.Guid ServingOptionCategoryId { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        /// <summary>
        /// A nullable double, so a missing value stays distinct from zero.
        /// </summary>
        public Nullable<double> ChangeMenuItemTotalPriceByPct { get; set; }

        [Column(TypeName = "ntext")]
        public string PrepDescription { get; set; }

        /// <summary>
        /// PrepType and KitchenTiming are nullable ints, with no mapping to named values in this
        /// class.
        /// </summary>
        public Nullable<int> PrepType { get; set; }
        public bool IsActive { get; set; }
        public Nullable<int> KitchenTiming { get; set; }
    
        public virtual ICollection<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        public virtual ServingOptionCategory ServingOptionCategory { get; set; }
    }
}
