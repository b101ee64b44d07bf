/*
 * Holds the collapsed menu definitions; Menu has no initializer, so it starts null.
 */
using System.Collections.Generic;
using Renrotec.WinApi.DTO.MenuCache.Composite;

namespace Renrotec.WinApi.DTO.MenuCache
{
	public class MenuDefinition
	{
		public List<CollapsedMenuDefinition> Menu { get; set; }
	}
}
