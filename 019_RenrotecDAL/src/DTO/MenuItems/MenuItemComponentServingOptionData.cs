/*
 * Plain data record linking a serving option to a component or a menu item, both nullable ids,
 * with a default flag.
 */
using System;

namespace Renrotec.DAL.DTO.MenuItems
{
    public class MenuItemComponentServingOptionData
    {
        public Guid MenuItemComponentServingOptionId { get; set; }
        public Guid ServingOptionId { get; set; }
        public Guid? ComponentId { get; set; }
        public Guid? MenuItemId { get; set; }
        public bool IsDefault { get; set; }  
    }
}
