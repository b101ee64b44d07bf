/*
 * Defines the component category tag list wrapper, the named tag and its id-only collapsed form.
 * The full tag inherits its id from the collapsed one.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
	public class ComponentCategoryTags : ICompositeEntity<ComponentCategoryTag>
	{
		public ComponentCategoryTags()
		{
			ComponentCategoryTag = new List<ComponentCategoryTag>();
		}

		public void SetList(List<ComponentCategoryTag> l)
		{
			ComponentCategoryTag = l;
		}

		public List<ComponentCategoryTag> ComponentCategoryTag { get; set; }
	}

	/// <summary>
	/// Adds only TagName to the id it inherits.
	/// </summary>
	public class ComponentCategoryTag : CollapsedComponentCategoryTag
	{
		public string TagName { get; set; }
	}

	public class CollapsedComponentCategoryTag
	{
		public Guid ComponentCategoryTagId { get; set; }
	}
}
