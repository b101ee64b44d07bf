/*
 * Links two menu items by id, MenuItemId to RelatedMenuItemId, under its own key; it is the
 * element type of MenuItem.RelatedMenuItems.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class MenuItemRelatedMenuItem
    {
        [Key]
        public Guid MenuItemRelatedMenuItemId { get; set; } //MenuItemRelatedMenuItem_Id
        public Guid MenuItemId { get; set; }        //MenuItem_Id
        public Guid RelatedMenuItemId { get; set; } //RelatedMenuItem_Id
    }
}
