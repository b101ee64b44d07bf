using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Time window on the days set in DOW (bit 1 Sunday .. bit 64 Saturday) during which area menus apply.
    /// </summary>
    public class DayPart
    {
        public DayPart()
        {
            // Starts empty so menus can be added without a null check.
            this.AreaDayPartMenus = new HashSet<AreaDayPartMenu>();
        }

        public System.Guid DayPartId { get; set; }
        [Column(TypeName = "ntext")]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        public System.DateTime StartTime { get; set; }
        public System.DateTime EndTime { get; set; }
        public Nullable<System.DateTime> StartDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        /// <summary>
        /// Bit mask of days as in the class summary; e.g. 65 (1 + 64) selects Sunday and Saturday,
        /// and 127 selects every day.
        /// </summary>
        public short DOW { get; set; }
        public Nullable<int> DayPartLayerNumber { get; set; }
        public Nullable<System.Guid> AccountId { get; set; }
        public int Priority { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        public virtual ICollection<AreaDayPartMenu> AreaDayPartMenus { get; set; }
    }
}
