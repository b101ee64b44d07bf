/*
 * Holds a full course with its sort order and reminder time in seconds, plus an id-only
 * CollapsedCourse reference.
 */
using System;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
	public class Course
	{
		public Guid CourseId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public int SortOrder { get; set; }
		public int ReminderTimeInSeconds { get; set; }

	}

	public class CollapsedCourse
	{
		public Guid CourseId { get; set; }
	}
}
