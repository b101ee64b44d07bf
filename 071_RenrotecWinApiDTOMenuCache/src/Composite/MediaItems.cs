/*
 * Defines CollapsedMediaItem, which holds a media id and a display type string, and five
 * ICompositeEntity wrappers around lists of it. The wrappers differ only in their class and
 * property names. Each starts with an empty list, and SetList stores the caller's list reference.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
	/// <summary>
	/// The display type is free text, so the type system does not limit its values.
	/// </summary>
	public class CollapsedMediaItem
	{
		public Guid MediaItemId { get; set; }
		public string MediaDisplayType { get; set; }
	}

	public class MenuMediaItems : ICompositeEntity<CollapsedMediaItem>
	{
		public MenuMediaItems()
		{
			MenuMediaItem = new List<CollapsedMediaItem>();
		}

		/// <summary>
		/// A null argument leaves the wrapper holding null rather than an empty list.
		/// </summary>
		public void SetList(List<CollapsedMediaItem> list)
		{
			MenuMediaItem = list;
		}

		public List<CollapsedMediaItem> MenuMediaItem { get; set; }
	}

	public class MenuItemMediaItems : ICompositeEntity<CollapsedMediaItem>
	{
		public MenuItemMediaItems()
		{
			MenuItemMediaItem = new List<CollapsedMediaItem>();
		}

		public void SetList(List<CollapsedMediaItem> list)
		{
			MenuItemMediaItem = list;
		}

		public List<CollapsedMediaItem> MenuItemMediaItem { get; set; }
	}

	public class MenuItemCategoryMediaItems : ICompositeEntity<CollapsedMediaItem>
	{
		public MenuItemCategoryMediaItems()
		{
			MenuItemCategoryMediaItem = new List<CollapsedMediaItem>();
		}

		public void SetList(List<CollapsedMediaItem> list)
		{
			MenuItemCategoryMediaItem = list;
		}

		public List<CollapsedMediaItem> MenuItemCategoryMediaItem { get; set; }
	}

	public class ComponentMediaItems : ICompositeEntity<CollapsedMediaItem>
	{
		public ComponentMediaItems()
		{
			ComponentMediaItem = new List<CollapsedMediaItem>();
		}

		public void SetList(List<CollapsedMediaItem> list)
		{
			ComponentMediaItem = list;
		}

		public List<CollapsedMediaItem> ComponentMediaItem { get; set; }
	}


	/// <summary>
	/// Its list property is named ComponentMediaItem, the same name used in ComponentMediaItems.
	/// </summary>
	public class ComponentCategoryMediaItems : ICompositeEntity<CollapsedMediaItem>
	{
		public ComponentCategoryMediaItems()
		{
			ComponentMediaItem = new List<CollapsedMediaItem>();
		}

		public void SetList(List<CollapsedMediaItem> list)
		{
			ComponentMediaItem = list;
		}

		public List<CollapsedMediaItem> ComponentMediaItem { get; set; }
	}
}
