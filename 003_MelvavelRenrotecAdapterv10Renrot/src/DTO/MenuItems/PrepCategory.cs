/*
 * Names a preparation category under a required course, with an external code and a preparation
 * time, and lists the menu items that use it; the constructor starts MenuItems empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class PrepCategory
    {
        public PrepCategory()
        {
            this.MenuItems = new List<MenuItem>();
        }

        [Key]
        public Guid PrepCategoryId { get; set; }  //PrepCategory_Id
        public string Name { get; set; }
        public string Description { get; set; }
        public int ExternalCode { get; set; }

        public Guid CourseId { get; set; }
        /// <summary>
        /// Tagged with the MenuItemPrepCategories name, the same one used on the MenuItems join
        /// below and on MenuItem.PrepCategories.
        /// </summary>
        [JoinTableProperty(Name="MenuItemPrepCategories")]
        public int PrepTimeInSeconds { get; set; }

        public virtual Course Course { get; set; }
        [JoinTable(Name = "MenuItemPrepCategories")]
        public ICollection<MenuItem> MenuItems { get; set; }
    }
}
