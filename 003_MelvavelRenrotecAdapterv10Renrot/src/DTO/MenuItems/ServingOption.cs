/*
 * Describes one serving option inside a required serving option category, with display order,
 * active flag, preparation text and type, optional external codes and an optional percentage
 * change to the menu item total.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class ServingOption
    {

        [Key]
        public Guid ServingOptionId { get; set; }  //ServingOption_Id
        public string Name { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }

        public Guid ServingOptionCategoryId { get; set; } // ServingOptionCategory_Id

        /// <summary>
        /// The Renrotec.Integration prefix resolves through the enclosing namespaces to the Pricing
        /// namespace under Melvavel.RenrotecAdapter_v_1_0.
        /// </summary>
        public virtual Renrotec.Integration.DTO.Pricing.PricedObjectExternalCode PricedObjectExternalCode { get; set; }
        public int? ExternalCode { get; set; }
        public double? ChangeMenuItemTotalPriceByPct { get; set; }
        public string PrepDescription { get; set; }
        public int? PrepType { get; set; }
        public bool IsActive { get; set; }
        public virtual ServingOptionCategory ServingOptionCategory { get; set; }
    }
}
