namespace Renrotec.KitchenEngine.QSRAdapter
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Renrotec.DAL;
	using Renrotec.DAL.Configuration;
	using Renrotec.DAL.DTO.MenuItems;
	using Renrotec.DAL.DTO.OrderItems;
	using Component = Renrotec.DAL.DTO.MenuItems.Component;

	/// <summary>
	/// A helper class which properly sorts the configuration and custom kitchen components for presentation.
	/// </summary>
	internal sealed class KitchenComponentSorter
	{
		private readonly OrderEntryConfiguration _configuration;
		private readonly List<OrderItemComponent> recipeComponents;
		private readonly List<QSRItemComponent> changes = new List<QSRItemComponent>();

		/// <summary>
		/// Builds the default recipe and the list of changes once per order item; the lists of a
		/// placement are later read from these.
		/// </summary>
		public KitchenComponentSorter(OrderEntryConfiguration configuration, OrderItem oi)
		{
			_configuration = configuration;
			recipeComponents = GetRecipeComponents(oi.MenuItemId, oi.NumberOfPlacements);

			var qsrItem = new QSRItem(_configuration, oi, true);
			var nonStandardComponents = qsrItem.GetNonStandardComponents();

			foreach (var c in nonStandardComponents)
			{
				// A change on the whole item (Base) is copied to each placement so it shows under
				// each one; with 2 placements one change becomes Left and Right entries.
				if (c.Component.PlacementLocation == PlacementLocationTag.Base)
				{
					changes.AddRange(Distribute(c, oi.NumberOfPlacements));	
				}
				else
				{
					changes.Add(c);
				}
			}
		}

		/// <summary>
		/// Returns removed, then extra, then added components for one placement in that fixed
		/// order; unchanged recipe components are not listed.
		/// </summary>
		public List<QSRItemComponent> GetItemComponentsForLocation(PlacementLocationTag location)
		{
			// First, we list components that were removed from the base recipe. 
			// For example, if the menu item is the 1/4 lb. double with no ketchup added
			// on the left, List "No Ketchup (Left), and then base components in the rest 
			// of the Menu unless there are changes to the rest of the components.
			var list = new List<QSRItemComponent>();

			var removedComponents = changes.Where(
				c => c.Component.PlacementLocation == location
				     && c.Action == QSRItemComponent.ComponentAction.Removed);

			if (removedComponents.Any())
			{
				foreach (var c in removedComponents)
				{
					// Clones so callers cannot alter the stored changes.
					var rc = (QSRItemComponent)c.Clone();
					list.Add(rc);
				}
			}

			// Then, any extras.  This should include any defaults on the menu without any placement information that
			// have been removed somewhere on the item.  The configuration used to show these defaults as "No Tomato (Left)", not
			// sure why we need differently here, but we do.
			var extras = changes.Where(
				c => c.Component.PlacementLocation == location && c.Action == QSRItemComponent.ComponentAction.Extra);

			if (extras.Any())
			{
				// Unlike the other two groups, extras are added as the stored instances, not
				// clones.
				list.AddRange(extras.ToList());
			}

			// Finally, anything that was added to the item, IF it's actually a default on the menu item, make it an extra.
			var addedComponents = changes.Where(
				c => c.Component.PlacementLocation == location && c.Action == QSRItemComponent.ComponentAction.Added);

			if (addedComponents.Any())
			{
				foreach (var c in addedComponents)
				{
					var rc = (QSRItemComponent)c.Clone();

					// This is odd, but we actually print "Double Meat" with a preceeding "Extra"
					// because the base description doesn't reference anything but "Meat" or "Fish".
					// If it was an extra to start with, it prints correctly.
					if (IsDefaultComponent(rc.Component.ComponentId))
					{
						rc.Action = QSRItemComponent.ComponentAction.Extra;
					}
					list.Add(rc);
				}
			}

			return list;
		}

		/// <summary>
		/// Makes one copy of the change per placement for the split count, with the same action and
		/// count and only the location changed.
		/// </summary>
		private static IEnumerable<QSRItemComponent> Distribute(QSRItemComponent orig, int splitCount)
		{
			var result = new List<QSRItemComponent>();

			var locations = GetLocationsForSplitCount(splitCount);

			foreach (var l in locations)
			{
				var oic = (OrderItemComponent)orig.Component.Clone();
				oic.PlacementLocation = l;
				var qsric = new QSRItemComponent
				{
					Action = orig.Action,
					Count = orig.Count,
					Component = oic
				};
				result.Add(qsric);
			}
			result.TrimExcess();
			return result;
		}

		private static IEnumerable<PlacementLocationTag> GetLocationsForSplitCount(int count)
		{
			var locs = new List<PlacementLocationTag>();
			// Only split counts of 2 and 4 map to placements; any other count, including 0 and 3,
			// gives just Base.
			switch (count)
			{
				case 2:
					locs.Add(PlacementLocationTag.Left);
					locs.Add(PlacementLocationTag.Right);
					break;
				case 4:
					locs.Add(PlacementLocationTag.TopLeft);
					locs.Add(PlacementLocationTag.BottomLeft);
					locs.Add(PlacementLocationTag.TopRight);
					locs.Add(PlacementLocationTag.BottomRight);
					break;
				default:
					locs.Add(PlacementLocationTag.Base);
					break;
			}
			return locs;
		}

		private List<OrderItemComponent> GetRecipeComponents(Guid menuItemId, int splitCount)
		{
			var results = new List<OrderItemComponent>();
			// Throws KeyNotFoundException if the menu item has no component list; default
			// components missing from the component table are skipped.
			var defaultComponents = _configuration.Menu.MenuItemComponentsByMenuItemId[menuItemId].Where(mic => mic.IsDefault);

			foreach (var component in defaultComponents)
			{
				Component menuComponent;
				if (!_configuration.Menu.Components.TryGetValue(component.ComponentId, out menuComponent)) continue;
				var item = new OrderItemComponent
				{
					ComponentId = menuComponent.ComponentId,
					Name = menuComponent.Name
				};
				
				// A split item gets one recipe entry per placement; a 4-way split with 2 defaults
				// gives 8 entries.
				if (splitCount > 0)
				{
					var locations = GetLocationsForSplitCount(splitCount);
					foreach (var l in locations)
					{
						var oic = (OrderItemComponent)item.Clone();
						oic.PlacementLocation = l;
						results.Add(oic);
					}
					continue;
				}
				item.PlacementLocation = PlacementLocationTag.Base;
				results.Add(item);
			}
			return results;
		}

		private bool IsDefaultComponent(Guid id)
		{
			// Matches by id only, so a component in the recipe at any placement counts as default.
			return recipeComponents.Where(c => c.ComponentId == id).Any();
		}
	}
}
