/*
 * Defines a day part by a time window, an optional date range, a DOW value, a layer number and a
 * priority; nothing here interprets or checks them.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class DayPart
    {
		public System.Guid DayPartId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// StartTime and EndTime are full DateTime values, and nothing here strips or ignores their
		/// date part.
		/// </summary>
		public System.DateTime StartTime { get; set; }
		public System.DateTime EndTime { get; set; }
		public Nullable<System.DateTime> StartDate { get; set; }
		public Nullable<System.DateTime> EndDate { get; set; }
		public short DOW { get; set; }
		public Nullable<int> DayPartLayerNumber { get; set; }
		public Nullable<System.Guid> AccountId { get; set; }
		public int Priority { get; set; }
		public Nullable<int> ExternalCode { get; set; }
	}
}
