/*
 * Links one menu to one area and one day part, and MenuDisplayOrder gives the menu's position
 * within that pairing. Each of the three Guid keys carries an Association attribute naming its
 * relation and key. Each key sits next to a virtual navigation property for the same entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;

using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class AreaDayPartMenu
    {
        [Key]
        public Guid AreaDayPartMenuId { get; set; }  //AreaDayPartMenu_Id
        [Association("AreaDayPartMenu_DayPart", "DayPartId", "DayPartId", IsForeignKey=true)]
        public Guid DayPartId { get; set; } // DayPart_Id
        [Association("AreaDayPartMenu_Menu", "MenuId", "MenuId", IsForeignKey=true)]
        public Guid MenuId { get; set; } // Menu_Id
        [Association("AreaDayPartMenu_Area", "AreaId", "AreaId", IsForeignKey = true)]
        public Guid AreaId { get; set; } // Area_Id
        /// <summary>
        /// Menu.DisplayOrder is tagged with the AreaDayPartMenus name; this field holds the order
        /// on each link row.
        /// </summary>
        public int MenuDisplayOrder { get; set; }

        public virtual Area Area { get; set; }
        public virtual DayPart DayPart { get; set; }
        public virtual Menu Menu { get; set; }
    }
}
