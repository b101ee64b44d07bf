/*
 * Describes an area as a data object whose key, AreaId, is marked with the data annotations Key
 * attribute. Unlike ApplicationConfiguration, its constructor fills both collections with empty
 * lists, so items can be added to a new Area without a null check, though either setter can still
 * replace a list with null. The external code and the mode keys are nullable, so a missing value
 * stays distinct from zero or an empty Guid.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    public class Area
    {
        public Area()
        {
            this.AreaDayPartMenus = new List<RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.AreaDayPartMenu>();
            this.Locations = new List<Location>();
        }

        [Key]
        public Guid AreaId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool AgeVerificationRequired { get; set; }

        public bool PreAuthRequired { get; set; }

        public int? ExternalCode { get; set; }

        public Guid? ModeId { get; set; }

        public Guid? KitchenDisplayModeId { get; set; }

        public Guid? KitchenDestinationDisplayModeId { get; set; }

        public bool EnableSeatNumber { get; set; }

        public bool IsItemCategoryRequired { get; set; }

        public int MSRBehavior { get; set; }

        public int Icon { get; set; }

        public virtual ICollection<RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.AreaDayPartMenu> AreaDayPartMenus { get; set; }

        public virtual ICollection<Location> Locations { get; set; }
    }
}
