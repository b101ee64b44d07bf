/*
 * Wraps the location list; it starts empty, and SetList keeps the caller's list reference.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
	public class Locations : ICompositeEntity<Location>
	{
		public Locations()
		{
			Location = new List<Location>();
		}

		public void SetList(List<Location> list)
		{
			Location = list;
		}

		public List<Location> Location { get; set; }
	}
}
