/*
 * Links a serving option to a component, a menu item or both, with an IsDefault flag. Those two
 * keys are nullable, while ServingOptionId is not.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MenuItemComponentServingOption : Entity
    {
        public MenuItemComponentServingOption()
        {
        }

        public Guid MenuItemComponentServingOptionId { get; set; }
        public bool IsDefault { get; set; }
        public Guid ServingOptionId { get; set; }
        public Guid? ComponentId { get; set; }
        public Guid? MenuItemId { get; set; }
    }
}
