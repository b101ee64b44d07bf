/*
 * Wraps the area list; it starts empty, and SetList stores the caller's list reference.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
	public class Areas : ICompositeEntity<Area>
	{

		public Areas()
		{
			Area = new List<Area>();
		}

		public void SetList(List<Area> list)
		{
			Area = list;
		}

		public List<Area> Area { get; set; }

	}
}
