/*
 * A plain property holder: AreaId, DayPartId and MenuId are the keys behind the Area, DayPart and
 * Menu navigation properties, and AreaDayPartMenuId identifies the link itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Menu an area offers during a day part, in display order.
    /// </summary>
    public class AreaDayPartMenu
    {
        public System.Guid AreaDayPartMenuId { get; set; }
        public System.Guid DayPartId { get; set; }
        public System.Guid MenuId { get; set; }
        public System.Guid AreaId { get; set; }
        public int MenuDisplayOrder { get; set; }
        /// <summary>
        /// These navigation properties are virtual, so a derived type can override them.
        /// </summary>
        public virtual Area Area { get; set; }
        public virtual DayPart DayPart { get; set; }
        public virtual Menu Menu { get; set; }
    }
}
