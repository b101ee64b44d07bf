/*
 * Wraps the component list; it starts empty, and SetList keeps the caller's list reference.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
	public class Components : ICompositeEntity<Component>
	{
		public Components()
		{
			Component = new List<Component>();
		}

		public void SetList(List<Component> list)
		{
			Component = list;
		}

		public List<Component> Component { get; set; }
	}
}
