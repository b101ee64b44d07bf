/*
 * Join row placing one menu in one area for one day part, with MenuDisplayOrder ordering the
 * menus; only the day part and menu are exposed as objects.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class AreaDayPartMenu
    {
		public System.Guid AreaDayPartMenuId { get; set; }
		public System.Guid DayPartId { get; set; }
		public System.Guid MenuId { get; set; }
		public System.Guid AreaId { get; set; }
		public int MenuDisplayOrder { get; set; }
	
        public virtual DayPart DayPart { get; set; }
        public virtual Menu Menu { get; set; }
	}
}
