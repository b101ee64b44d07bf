/*
 * Wraps the course list; it starts empty, and SetList keeps the caller's list reference.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
	public class Courses : ICompositeEntity<Course>
	{
		public Courses()
		{
			Course = new List<Course>();
		}

		public void SetList(List<Course> l)
		{
			Course = l;
		}

		public List<Course> Course { get; set; }
	}
}
