/*
 * Wraps the day part list; it starts empty, and SetList keeps the caller's list reference.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
	public class DayParts : ICompositeEntity<DayPart>
	{
		public DayParts()
		{
			DayPart = new List<DayPart>();
		}

		public void SetList(List<DayPart> list)
		{
			DayPart = list;
		}

		public List<DayPart> DayPart { get; set; }
	}
}
