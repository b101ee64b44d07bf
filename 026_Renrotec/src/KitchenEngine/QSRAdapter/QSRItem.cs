/*
 * Compares an ordered menu item against its default recipe and sorts the differences into removed,
 * added, extra, serving-option and build-your-own (BYO) component lists for kitchen and print
 * output. The constructor builds two lists that every later query reads: the recipe components
 * from the menu configuration, and the ordered components. Both lists are spread across placement
 * locations when the item is split. Components are matched on the pair of ComponentId and
 * PlacementLocation. GetExtraComponents and ProcessExtraComponents together decide which matches
 * count as changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.KitchenEngine.QSRAdapter
{
    internal sealed class QSRItem
    {
        // Ordered items data
        private readonly OrderItem orderedItem;
        /// <summary>
        /// Menu configuration that GetRecipeComponents reads for components, their serving options
        /// and active flags.
        /// </summary>
        private readonly OrderEntryConfiguration _configuration;
        /// <summary>
        /// Default recipe for the ordered menu item, with one entry per placement location when the
        /// item is split. The constructor replaces this initial empty list.
        /// </summary>
        private readonly List<OrderItemComponent> recipeComponents = new List<OrderItemComponent>();
        /// <summary>
        /// Ordered components, possibly cloned per placement location. The constructor replaces
        /// this initial empty list.
        /// </summary>
        private readonly List<OrderItemComponent> components = new List<OrderItemComponent>();

        public QSRItem(OrderEntryConfiguration configuration, OrderItem oi, bool distribute)
        {
            // orderedItem has to be assigned before GetRecipeComponents runs, because that method
            // reads orderedItem.NumberOfPlacements.
            _configuration = configuration;
            orderedItem = oi;
            recipeComponents = GetRecipeComponents(oi.MenuItemId);
            components = GetOrderItemComponents(oi, distribute);
        }

        /// <summary>
        /// Lists removed components first, then extras, then added ones, and finally components
        /// with serving options. Those last ones are left out when any earlier entry has the same
        /// ComponentId, whatever its location.
        /// </summary>
        public List<QSRItemComponent> GetNonStandardComponents()
        {
            var nonStandardComponents = new List<QSRItemComponent>();

            foreach (OrderItemComponent s in GetRemovedComponents())
            {
                nonStandardComponents.Add(new QSRItemComponent { Action = QSRItemComponent.ComponentAction.Removed, Component = s, Count = 1 });
            }

            ProcessExtraComponents(nonStandardComponents);
            
            foreach (OrderItemComponent s in GetAddedComponents())
            {
                nonStandardComponents.Add(new QSRItemComponent { Action = QSRItemComponent.ComponentAction.Added, Component = s, Count = 1 });
            }

            foreach (OrderItemComponent s in GetComponentsWithServingOption(orderedItem))
            {
                // The duplicate check compares ComponentId only, so a serving-option component
                // already listed at another placement location is not added again.
                if (!nonStandardComponents.Exists(c => c.Component.ComponentId == s.ComponentId))
                {
                    nonStandardComponents.Add(new QSRItemComponent { Action = QSRItemComponent.ComponentAction.HasServingOption, Component = s, Count = 1 });
                }
            }

            return nonStandardComponents;
        }

        /// <summary>
        /// Builds the same list, in the same order, as GetNonStandardComponents.
        /// </summary>
        public List<QSRItemComponent> GetPrintableComponents()
        {
            var nonStandardComponents = new List<QSRItemComponent>();

            foreach (OrderItemComponent s in GetRemovedComponents())
            {
                nonStandardComponents.Add(new QSRItemComponent { Action = QSRItemComponent.ComponentAction.Removed, Component = s, Count = 1 });
            }

            ProcessExtraComponents(nonStandardComponents);

            foreach (OrderItemComponent s in GetAddedComponents())
            {
                nonStandardComponents.Add(new QSRItemComponent { Action = QSRItemComponent.ComponentAction.Added, Component = s, Count = 1 });
            }

            foreach (OrderItemComponent s in GetComponentsWithServingOption(orderedItem))
            {
                if (!nonStandardComponents.Exists(c => c.Component.ComponentId == s.ComponentId))
                {
                    nonStandardComponents.Add(new QSRItemComponent { Action = QSRItemComponent.ComponentAction.HasServingOption, Component = s, Count = 1 });
                }
            }

            return nonStandardComponents;
        }

        /// <summary>
        /// Extras are judged with ProcessExtraComponents, so ordered components that only make up
        /// the standard recipe portion do not count as changes.
        /// </summary>
        public bool HasNonStandardComponents()
        {
            // Extras go through ProcessExtraComponents, so ordered copies that only cover the
            // recipe count are not treated as changes. Serving-option components are not checked
            // here, so an item whose only difference is a serving option returns false.
            var extras = new List<QSRItemComponent>();
            ProcessExtraComponents(extras);
            return GetRemovedComponents().Any() ||
                   extras.Any() ||
                   GetAddedComponents().Any();
        }

        /// <summary>
        /// Returns only the components that carry serving options, at most one per ComponentId.
        /// </summary>
        public List<QSRItemComponent> GetKitchenComponents()
        {
            var kitchenComponents = new List<QSRItemComponent>();

            // Reads the raw orderedItem.Components, not the distributed list, so the placement
            // spread done by the constructor does not apply here.
            foreach (OrderItemComponent s in GetComponentsWithServingOption(orderedItem))
            {
                if (!kitchenComponents.Exists(c => c.Component.ComponentId == s.ComponentId))
                {
                    kitchenComponents.Add(new QSRItemComponent { Action = QSRItemComponent.ComponentAction.HasServingOption, Component = s, Count = 1 });
                }
            }

            return kitchenComponents;
        }

        /// <summary>
        /// Returns clones of the ordered components placed at the given location, each tagged BYO,
        /// so callers can change them without touching this item's lists. The input is the
        /// distributed list, so a component with location None reaches every split location when
        /// the constructor was called with distribute set.
        /// </summary>
        public List<QSRItemComponent> GetItemComponentsForLocation(PlacementLocationTag location)
        {
            var components = new List<QSRItemComponent>();

            foreach (OrderItemComponent component in this.components.Where(c => c.PlacementLocation == location))
            {
                var newComponent = new QSRItemComponent() { Action = QSRItemComponent.ComponentAction.BYO, Component = (OrderItemComponent)component.Clone(), Count = 1 };
                components.Add(newComponent);
            }

            return components;
        }

        /// <summary>
        /// Since extra components can have 0 - N serving options we have to make sure to handle differences
        /// between the recipe (i.e. modifier) and the items extra modified.
        /// </summary>
        private void ProcessExtraComponents(List<QSRItemComponent> list)
        {
            // Each entry in extras is an ordered component whose ComponentId and location match
            // some recipe entry.
            var extras = GetExtraComponents();
            // Holds how many times each ComponentId and location pair appears in the recipe. It is
            // rebuilt on each call, so DisplayCount only counts ordered copies seen during this
            // call.
            List<ComponentGroupingInfo> grouping = GetComponentGroupInfoListFromRecipe();

            // Candidates are gathered here first, so their actions can be adjusted against the
            // recipe before anything is appended to the caller's list.
            var tempAdded = new List<QSRItemComponent>();
            
            foreach (OrderItemComponent extra in extras)
            {
                // An ordered copy that carries serving options is always a candidate and does not
                // advance DisplayCount.
                if (extra.MenuItemComponentServingOptions.Count > 0)
                {
                    var extraItem = new QSRItemComponent { Action = QSRItemComponent.ComponentAction.HasServingOption, Component = extra, Count = 1 };
                    tempAdded.Add(extraItem);
                    continue;
                }

                // Find what the group is
                var gi = grouping.Find(c =>
                    c.ComponentId == extra.ComponentId && c.PlacementLocation == extra.PlacementLocation);

                // Once as many ordered copies have been seen as the recipe holds, each further
                // copy is an extra. For example, with cheese listed twice in the recipe at one
                // location and three plain cheese entries ordered, counting DisplayCount from 0:
                // the first two copies only raise it to 1 and 2, and the third is tagged Extra.
                if (gi.DisplayCount >= gi.Count)
                {
                    var qc = new QSRItemComponent { Action = QSRItemComponent.ComponentAction.Extra, Component = extra, Count = 1 };
                    tempAdded.Add(qc);
                    ++gi.DisplayCount;
                    continue;
                }

                // For copies still inside the recipe count, there is one case to catch: the recipe
                // gives the component serving options but the ordered copy has none. That copy is
                // recorded as BYO.
                var baseComponents = recipeComponents.FindAll(
                    r => r.ComponentId == extra.ComponentId && r.PlacementLocation == extra.PlacementLocation);
                
                if (baseComponents.Any())
                {
                    var baseComponent = baseComponents.FirstOrDefault();

                    if (baseComponent.MenuItemComponentServingOptions != null && baseComponent.MenuItemComponentServingOptions.Count > 0)
                    {
                        if (extra.MenuItemComponentServingOptions == null || extra.MenuItemComponentServingOptions.Count == 0)
                        {
                            var extraItem = new QSRItemComponent { Action = QSRItemComponent.ComponentAction.BYO, Component = extra, Count = 1 };
                            tempAdded.Add(extraItem);
                        }
                    }
                }


                // Counts this copy toward the recipe quantity, whether or not it became a
                // candidate.
                ++gi.DisplayCount;
            }

            // Now we go through the extra components and make modifications where needed
            foreach (var item in tempAdded)
            {
                // Every candidate came from GetExtraComponents, so a recipe entry with the same
                // key exists. The first such entry decides the adjustments below.
                var rc = recipeComponents.FindAll(r => r.ComponentId == item.Component.ComponentId && r.PlacementLocation == item.Component.PlacementLocation);

                if (rc.Any())
                {
                    var myRc = rc.FirstOrDefault();
                    // If the recipe entry has no serving options but the ordered copy has some,
                    // the candidate becomes HasServingOption.
                    if ((myRc.MenuItemComponentServingOptions == null) ||
                        (myRc.MenuItemComponentServingOptions != null && myRc.MenuItemComponentServingOptions.Count == 0))
                    {
                        if (item.Component.MenuItemComponentServingOptions != null && item.Component.MenuItemComponentServingOptions.Count > 0)
                        {
                            item.Action = QSRItemComponent.ComponentAction.HasServingOption;
                        }
                    }

                    // If the recipe entry has serving options but the ordered copy has none, the
                    // candidate becomes BYO. This also overrides a candidate first tagged Extra.
                    if (myRc.MenuItemComponentServingOptions != null && myRc.MenuItemComponentServingOptions.Count > 0)
                    {
                        if (item.Component.MenuItemComponentServingOptions == null || item.Component.MenuItemComponentServingOptions.Count == 0)
                        {
                            item.Action = QSRItemComponent.ComponentAction.BYO;
                        }
                    }
                }
            }
            list.AddRange(tempAdded);
        }
        
        /// <summary>
        /// Picks components whose serving-option list is non-empty. The result is empty when the
        /// item has no component list.
        /// </summary>
        private static IEnumerable<OrderItemComponent> GetComponentsWithServingOption(OrderItem item)
        {
            var list = new List<OrderItemComponent>();

            if (item.Components != null)
            {
                List<OrderItemComponent> temp = item.Components.FindAll(c => c.MenuItemComponentServingOptions.Count > 0);
                foreach (OrderItemComponent c in temp)
                {
                    list.Add(c);
                }
            }

            return list;
        }

        /// <summary>
        /// A recipe entry counts as removed when no ordered component shares its ComponentId and
        /// location. With a split item, dropping a topping on one side therefore shows up as a
        /// removal at that side only.
        /// </summary>
        private IEnumerable<OrderItemComponent> GetRemovedComponents()
        {
            var list = new List<OrderItemComponent>();

            foreach (OrderItemComponent recipeComponent in recipeComponents)
            {
                if (!components.Exists(p => p.ComponentId == recipeComponent.ComponentId && p.PlacementLocation == recipeComponent.PlacementLocation))
                {
                    list.Add(recipeComponent);
                }
            }

            return list;
        }

        /// <summary>
        /// An ordered component counts as added when no recipe entry shares its ComponentId and
        /// location. These are the components outside the recipe, as opposed to the surplus copies
        /// handled by ProcessExtraComponents.
        /// </summary>
        private IEnumerable<OrderItemComponent> GetAddedComponents()
        {
            var list = new List<OrderItemComponent>();

            foreach (OrderItemComponent component in components)
            {
                if (!recipeComponents.Exists(p => p.ComponentId == component.ComponentId && p.PlacementLocation == component.PlacementLocation))
                {
                    list.Add(component);
                }
            }

            return list;
        }

        private IEnumerable<OrderItemComponent> GetExtraComponents()
        {
            var list = new List<OrderItemComponent>();

            // The loop runs once per distinct ComponentId and location in the recipe, so each
            // matching ordered component is added once even when the recipe lists it twice.
            foreach (OrderItemComponent recipeComponent in recipeComponents.GroupBy(r => new { r.ComponentId, r.PlacementLocation }).Select(g => g.First()))
            {
                // Takes every ordered copy with this key, so three ordered cheese entries yield
                // three extras for ProcessExtraComponents to weigh against the recipe count.
                List<OrderItemComponent> l = components.FindAll(
                    r => r.ComponentId == recipeComponent.ComponentId && r.PlacementLocation == recipeComponent.PlacementLocation).ToList();
                if (l.Count >= 1)
                {
                    foreach (OrderItemComponent orderItemComponent in l)
                    {
                        list.Add(orderItemComponent);
                    }
                }
            }

            return list;
        }

        private List<ComponentGroupingInfo> GetComponentGroupInfoListFromRecipe()
        {
            var list = new List<ComponentGroupingInfo>();
            
            // Groups recipe entries by ComponentId and location. A recipe listing one component
            // twice at one location produces Count 2 for that pair.
            var groups = from x in recipeComponents group x by new { x.ComponentId, x.PlacementLocation } into g select new { g.Key.ComponentId, g.Key.PlacementLocation, Count = g.Count() };

            foreach (var group in groups)
            {
                list.Add(new ComponentGroupingInfo { ComponentId = group.ComponentId, PlacementLocation = group.PlacementLocation, Count = group.Count });
            }

            return list;
        }

        /// <summary>
        /// Builds the default recipe from the menu configuration. It uses only components that
        /// exist in the component table, are active, are marked default for this menu item and fall
        /// inside their date window. Each one carries its default serving options.
        /// </summary>
        private List<OrderItemComponent> GetRecipeComponents(Guid menuItemId)
        {
            var componentsToReturn = new List<OrderItemComponent>();

            foreach (MenuItemComponentData mic in _configuration.Menu.MenuItemComponentsByMenuItemId[menuItemId])
            {
                Component component;
                // Component ids missing from the component table are skipped without error.
                if (!_configuration.Menu.Components.TryGetValue(mic.ComponentId, out component))
                {
                    continue;
                }

                if (component.IsActive && mic.IsDefault)
                {
                    // A missing start or end time leaves that side of the window open. A component
                    // whose start is at or after now, or whose end is at or before now, is
                    // skipped.
                    if ((component.StartDateTime ?? DateTime.MinValue) >= DateTime.Now || (component.EndDateTime ?? DateTime.MaxValue) <= DateTime.Now)
                    {
                        continue;
                    }

                    var orderItemComponent = new OrderItemComponent()
                    {
                        ComponentId = component.ComponentId,
                        Name = component.Name
                    };

                    var sos = _configuration.Menu.MenuItemComponentServingOptionsByComponentId[component.ComponentId].ToList();
                    foreach (MenuItemComponentServingOptionData micSo in sos)
                    {
                        ServingOption servingOption;
                        // A default serving option is kept when it is active, and also when its id
                        // is not found in the serving option table at all.
                        if (!_configuration.Menu.ServingOptions.TryGetValue(micSo.ServingOptionId, out servingOption) || servingOption.IsActive)
                        {
                            if (micSo.IsDefault)
                            {
                                orderItemComponent.MenuItemComponentServingOptions.Add(new OrderItemServingOption() { ServingOptionId = micSo.ServingOptionId });
                            }
                        }
                    }

                    // For a split item, each recipe component is cloned once per placement
                    // location, so 2 placements give a Left and a Right copy. A count that
                    // GetLocationsForSplitCount does not handle still yields a single copy at
                    // None.
                    if (orderedItem.NumberOfPlacements > 0)
                    {
                        foreach (PlacementLocationTag location in GetLocationsForSplitCount(orderedItem.NumberOfPlacements))
                        {
                            var temp = (OrderItemComponent)orderItemComponent.Clone();
                            temp.PlacementLocation = location;
                            componentsToReturn.Add(temp);
                        }
                    }
                    else
                    {
                        orderItemComponent.PlacementLocation = PlacementLocationTag.None;
                        componentsToReturn.Add(orderItemComponent);
                    }
                }
            }

            return componentsToReturn;
        }

        private List<OrderItemComponent> GetOrderItemComponents(OrderItem item, bool distribute)
        {
            var componentsToReturn = new List<OrderItemComponent>();
            
            if (item.Components != null)
            {
                foreach (OrderItemComponent orderItemComponent in item.Components)
                {
                    // A component with no placement location is spread across every location only
                    // when distribution is requested. Components that already have a location are
                    // kept as they are, so they match recipe entries that GetRecipeComponents
                    // cloned the same way.
                    if (distribute && orderItemComponent.PlacementLocation == PlacementLocationTag.None && item.NumberOfPlacements > 0)
                    {
                        foreach (PlacementLocationTag location in GetLocationsForSplitCount(orderedItem.NumberOfPlacements))
                        {
                            var temp = (OrderItemComponent)orderItemComponent.Clone();
                            temp.PlacementLocation = location;
                            componentsToReturn.Add(temp);
                        }
                    }
                    else
                    {
                        componentsToReturn.Add(orderItemComponent);
                    }
                }
            }
            return componentsToReturn;
        }

        /// <summary>
        /// Maps a placement count to its locations: 2 gives left and right, 4 gives the four
        /// corners. Any other count, including 1 or 3, gives the single location None.
        /// </summary>
        private static List<PlacementLocationTag> GetLocationsForSplitCount(int count)
        {
            var locations = new List<PlacementLocationTag>();
            switch (count)
            {
                case 2:
                    locations.Add(PlacementLocationTag.Left);
                    locations.Add(PlacementLocationTag.Right);
                    break;
                case 4:
                    locations.Add(PlacementLocationTag.FarUpperLeft);
                    locations.Add(PlacementLocationTag.FarUpperRight);
                    locations.Add(PlacementLocationTag.FarLowerRight);
                    locations.Add(PlacementLocationTag.FarLowerLeft);
                    break;
                default:
                    locations.Add(PlacementLocationTag.None);
                    break;
            }
            return locations;
        }
    }
}
