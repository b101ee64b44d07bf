/*
 * Names a menu item type with a description, an enum name and an optional external code; MenuItem
 * refers to it through the nullable MenuItemTypeId.
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class MenuItemType
    {
        public MenuItemType()
        {
        }
        [Key]
        public Guid MenuItemTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string EnumName { get; set; }
        public int? ExternalCode { get; set; }
    }
}
