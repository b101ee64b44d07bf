namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
	/// <summary>
	/// Opening hours of a site for one day of the week.
	/// </summary>
	public class SiteHour
    {
		public System.Guid SiteHourId { get; set; }
		public System.Guid SiteId { get; set; }
		public int OperationId { get; set; }
		public short DayOfWeek { get; set; }
		public string DayOfWeekName { get; set; }
		public Nullable<System.DateTime> StartTime { get; set; }
		public Nullable<System.DateTime> EndTime { get; set; }
		public string Notes { get; set; }
    }
}
