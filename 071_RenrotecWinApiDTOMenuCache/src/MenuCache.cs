/*
 * Holds the root of a menu cache: a version, the time it was generated, the site id and three
 * definition blocks. The container exposes the cache under one property.
 */
using System;
using Renrotec.WinApi.DTO.MenuCache.Composite;

namespace Renrotec.WinApi.DTO.MenuCache
{
	public class MenuCache
	{
		/// <summary>
		/// Version is a public field with an initial value, not a property.
		/// </summary>
		public string Version = "1.0.0.0";
		public DateTime MenuGeneratedDate { get; set; }
		public Guid SiteId { get; set; }
		public DataDefinition DataDefinitions { get; set; }
		public InterfaceDefinition InterfaceDefinitions { get; set; }
		public MenuDefinition MenuDefinitions { get; set; }

	}

	/// <summary>
	/// Nests the whole cache under a single RenrotecMenuConfiguration property.
	/// </summary>
	public class MenuCacheContainer
	{
		public MenuCache RenrotecMenuConfiguration { get; set; }

	}
}
