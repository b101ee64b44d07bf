/*
 * Defines the component category list wrapper, the full category and its id-only collapsed form.
 * The full category inherits from the collapsed one, so it also carries ComponentCategoryId.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
	public class ComponentCategories : ICompositeEntity<ComponentCategory>
	{
		public ComponentCategories()
		{
			ComponentCategory = new List<ComponentCategory>();
		}

		/// <summary>
		/// Stores the given list reference as is; a null argument leaves the wrapper holding null.
		/// </summary>
		public void SetList(List<ComponentCategory> l)
		{
			ComponentCategory = l;
		}

		public List<ComponentCategory> ComponentCategory { get; set; }
	}

	/// <summary>
	/// Because this derives from CollapsedComponentCategory, a full category can be used wherever
	/// only the id reference is typed.
	/// </summary>
	public class ComponentCategory : CollapsedComponentCategory
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public int DisplayOrder { get; set; }
		/// <summary>
		/// Both are nullable, so an unset value stays distinct from false or zero.
		/// </summary>
		public bool? IsSplittable { get; set; }
		public int? NumberOfPlacements { get; set; }
		public string BackgroundColor { get; set; }
		public int KitchenDisplayOrder { get; set; }
        public bool UseAutoWalkthrough { get; set; }
        public int AutoWalkthroughOrder { get; set; }
        /// <summary>
        /// The tag is held only as an id reference, not as a full tag with a name.
        /// </summary>
        public CollapsedComponentCategoryTag ComponentCategoryTag { get; set; }
        public ComponentCategoryMediaItems ComponentCategoryMediaItems { get; set; }

	}

	public class CollapsedComponentCategory
	{
		public Guid ComponentCategoryId { get; set; }
	}
}
