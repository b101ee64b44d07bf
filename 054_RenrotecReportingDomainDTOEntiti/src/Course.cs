/*
 * Holds a course's name, sort order and optional ReminderTimeInSeconds; AccountId may be null.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    public class Course
    {
		public System.Guid CourseId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public int SortOrder { get; set; }
		public Nullable<System.Guid> AccountId { get; set; }
		public Nullable<int> ReminderTimeInSeconds { get; set; }
	}
}
