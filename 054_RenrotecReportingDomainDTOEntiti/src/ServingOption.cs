/*
 * Describes a serving option within a ServingOptionCategory. It carries a display order, an
 * optional external code, an optional percent change to the menu item total price, prep
 * description and type, an active flag and an account.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class ServingOption
    {
        public ServingOption()
        {
        }
    
        public System.Guid ServingOptionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public System.Guid ServingOptionCategoryId { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        public Nullable<double> ChangeMenuItemTotalPriceByPct { get; set; }
        public string PrepDescription { get; set; }
        public Nullable<int> PrepType { get; set; }
        /// <summary>
        /// A new instance starts inactive, because bool defaults to false.
        /// </summary>
        public bool IsActive { get; set; }
        public System.Guid AccountId { get; set; }
    }

}
