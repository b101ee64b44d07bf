namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Collections.Generic;

    using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems;

    /// <summary>
    /// Time window of the day whose menus an area shows; DOW is a day bit mask (Sunday = 1).
    /// </summary>
    public class DayPart
    {
        public DayPart()
        {
            AreaDayPartMenus = new List<AreaDayPartMenu>();
        }

        public Guid DayPartId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public short DOW { get; set; }

        public int? DayPartLayerNumber { get; set; }

        public virtual ICollection<AreaDayPartMenu> AreaDayPartMenus { get; set; }
    }
}
