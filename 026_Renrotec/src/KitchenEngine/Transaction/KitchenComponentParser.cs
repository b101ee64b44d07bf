using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using AutoMapper;
using CyvoFen.Core.DTO.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.Configuration;
using Component = CyvoFen.Core.DTO.Data.Component;

namespace Renrotec.KitchenEngine.Transaction
{
    /// <summary>
    /// This code determines the non standard components for an orderitem.
    /// 
    /// Some key definitions.
    /// Components -    Menu controls what the components are and their sides.
    ///                In MIXR this is of the format 
    ///                BURG01 L LTVEG01 L KTCHP01 L SAU01 F
    ///                Burg01 Burger - All for 1 item - Goes to Left Placement
    ///                Ltveg01 Lettuce, Veg Etc - All to have side left
    ///                Ktchp01 - Burger - All to have side left
    ///                Sau01 Sauce - To Have Front
    /// 
    /// Recipe -       Takes the components above and expands them to determine what components have
    ///                been defined and what the sides are. As a product this expands to sides
    ///                in multiple quantities. This is used to determining what the added &
    ///                removal components are to display.
    ///                
    ///                Quad Burg01, 1L
    ///                Quad Lettuce Veg Etc can be L R L R
    ///                Quad Ketchup R L R L
    ///                Double Sau 1 F 2 B
    /// 
    /// Non-Standard -  Is the difference between recipe and the actual components after they
    ///                 have been modified by KES after scanning the item. This type of boolean
    ///                 controls the formatting as well as the display on MetaRefresh.
    ///                 
    ///                 For example the difference between Quad Burger 1L and the recipe Quad
    ///                 Burg01 1L is nothing so it is standard however
    ///                                 
    ///                 Quad Burger 1LR2L
    ///                 
    ///                 Is different so therefore this object would be displayed to the kitchen
    ///                 CDS.
    ///                 
    ///                 Removed -      These are components the customer has removed, either
    ///                                removal leaving one placement or removing completely.
    ///                                
    ///                 Added -        These are components that were defined on the recipe and
    ///                                were later added to that product.
    ///                                
    ///                 Extra -        Customer has added additional quantities of the component.
    /// </summary>
    /// 
    public class KitchenComponentParser : IDisposable
    {

        private readonly OrderItem orderItem;

        /// <summary>
        /// Cached lists, where null means not yet built; each is built once per instance unless
        /// reset.
        /// </summary>
        private List<OrderItemComponent> recipeComponents;
        private List<OrderItemComponent> fixedOrderItemComponents;


        private List<Component> removed;
        private List<Component> added;
        private List<Component> extra;
        private List<Component> changedServingOption;

        private readonly OrderEntryConfiguration _configuration;

        #region Constructors

        public KitchenComponentParser(OrderItem oi, OrderEntryConfiguration configuration)
        {
            orderItem = oi;
            // The configuration must be set before ParseComponents, because RecipeComponents reads
            // the menu from it.
            _configuration = configuration;

            // Processes the Removed / Added.
            ParseComponents();
        }

        /// <summary>
        /// Clears only the derived lists; the recipe and exploded lists stay cached. After a reset,
        /// removed and added are rebuilt by their getters alone, without the pairing done in
        /// ParseComponents.
        /// </summary>
        public void ResetParser()
        {
            removed = null;
            added = null;
            extra = null;
            changedServingOption = null;
        }

        /// <summary>
        /// The brains of the whole operation determines the added and remove.
        /// </summary>
        private void ParseComponents()
        {

            // Reading both getters fills the removed and added caches. The assignments at the end
            // overwrite them, so later reads return the lists trimmed here.
            List<Component> removedComps = RemovedComponents.ToList();
            List<Component> addedComps = AddedComponents.ToList();
            List<Component> rc = new List<Component>();
            // An added entry with the same Id and Placement as a removed one is gathered, then
            // passed to Remove on both lists.
            foreach (var removedItem in removedComps)
            {
                Component c = addedComps.FirstOrDefault(oi => oi.Id == removedItem.Id && oi.Placement == removedItem.Placement);
                if (c != null)
                    rc.Add(c);
            }

            foreach (var removedAndAdded in rc)
            {
                removedComps.Remove(removedAndAdded);
                addedComps.Remove(removedAndAdded);
            }

            removed = removedComps;
            added = addedComps;
        }

        #endregion Constructors

        /// <summary>
        /// Each getter builds and caches its list on first read, so the first call does the full
        /// comparison.
        /// </summary>
        public bool HasNonStandardComponents
        {
            get
            {
                return (RemovedComponents.Count() > 0 ||
                    ExtraComponents.Count() > 0 ||
                    AddedComponents.Count() > 0 ||
                    ComponentsWithDifferentServingOptions.Count() > 0);
            }
        }

        public List<Component> ComponentsWithDifferentServingOptions
        {
            get
            {
                if (changedServingOption != null) return changedServingOption;

                List<Component> cs = new List<Component>();
                foreach (var item in ExplodedOrderItemComponents)
                {
                    bool badV = false;
                    OrderItemComponent component = RecipeComponents.Where((p) => item.ComponentId == p.ComponentId && item.PlacementLocation == p.PlacementLocation).FirstOrDefault();
                    List<OrderItemServingOption> removedServingOptions = new List<OrderItemServingOption>();

                    // With no recipe entry at this id and placement, the component is flagged and
                    // keeps every serving option it carries.
                    if (component == null)
                        badV = true;
                    else
                    {
                        // Options that are also in the recipe are set aside, and any option the
                        // recipe lacks flags the component. A recipe default that the order
                        // dropped does not flag it.
                        foreach (var items in item.MenuItemComponentServingOptions)
                        {
                            if (component.MenuItemComponentServingOptions.Where((s) => s.ServingOptionId == items.ServingOptionId).Count() > 0)
                            {
                                removedServingOptions.Add(items);
                            }
                            else
                            {
                                badV = true;
                            }
                        }
                    }

                    if (badV)
                    {
                        // Options are removed from a clone rather than from item, which stays in
                        // the cached exploded list. What remains is only the options the recipe
                        // lacks.
                        OrderItemComponent clone = item.Clone();
                        foreach (var s in removedServingOptions)
                        {
                            clone.MenuItemComponentServingOptions.Remove(s);
                        }
                        cs.Add(MapComponent(clone));
                    }
                }

                changedServingOption = CollapseComponentList(cs, orderItem.NumberOfPlacements);
                return changedServingOption;
            }
        }

        /// <summary>
        /// Removed components are identified by fails to match the recipe with the ordered component.
        /// if the ordering side already is Placement.None then we should have already blocked them from
        /// removing by this point. So therefore anything not having the exact same side and componentid is
        /// defined as removed. 
        /// </summary>
        public List<Component> RemovedComponents
        {
            get
            {
                if (removed != null) return removed;
                List<Component> cs = new List<Component>();
                foreach (var x in RecipeComponents)
                {
                    // Matching is per placement. A recipe with lettuce at Left and Right, against
                    // ordered lettuce at Left only, gives lettuce Right as removed.
                    if (!ExplodedOrderItemComponents.Exists((p) => p.ComponentId == x.ComponentId && p.PlacementLocation == x.PlacementLocation))
                        cs.Add(MapComponent(x));
                }

                removed = CollapseComponentList(cs, orderItem.NumberOfPlacements);
                return removed;
            }
        }

        /// <summary>
        /// Added components are identified by fails to match the recipe with the ordered component.
        /// If the orderincomponents does not contain ID & Side it is by defintion an added which 
        /// over-rides the recipe.
        /// </summary>
        public List<Component> AddedComponents
        {
            get
            {
                if (added != null) return added;
                List<Component> cs = new List<Component>();
                foreach (var y in ExplodedOrderItemComponents)
                {
                    // Any ordered entry with no recipe entry at the same id and placement is
                    // added, including a recipe component moved to a placement the recipe does not
                    // have.
                    if (!RecipeComponents.Exists((p) => p.ComponentId == y.ComponentId && p.PlacementLocation == y.PlacementLocation))
                        cs.Add(MapComponent(y));
                }

                added = CollapseComponentList(cs, orderItem.NumberOfPlacements);
                return added;
            }
        }

        /// <summary>
        /// Extra components are identified by quantities > 1 where in the recipe
        /// and placement matches.
        /// </summary>
        public List<Component> ExtraComponents
        {
            get
            {
                if (extra != null) return extra;
                List<Component> cs = new List<Component>();
                foreach (var x in RecipeComponents)
                {
                    List<OrderItemComponent> comps = ExplodedOrderItemComponents.FindAll(
                        r => r.ComponentId == x.ComponentId && r.PlacementLocation == x.PlacementLocation).ToList();

                    // Quantity is the total number of ordered entries at that placement, not the
                    // count above the recipe. Two ketchup entries at Left give extra ketchup Left
                    // 2. A recipe entry matched once is not extra.
                    if (comps.Count > 1)
                    {
                        Component c = MapComponent(comps[0]);
                        c.Quantity = comps.Count;
                        cs.Add(c);
                    }
                }

                extra = CollapseComponentList(cs, orderItem.NumberOfPlacements);
                return extra;
            }
        }

        /// <summary>
        /// Quantity is not set here, and UnitPrice and ExtendedPrice both take the single price.
        /// </summary>
        public static Component MapComponent(OrderItemComponent c)
        {
            Component component = new Component();
            component.Id = c.ComponentId;
            component.Name = c.Name;
            component.Placement = (Component.PlacementLocationTag)c.PlacementLocation;
            component.UnitPrice = c.Price;
            component.ExtendedPrice = c.Price;
            component.Tax = c.Tax;
            component.ServingOptions = new List<GenericOrderedItem>();

            foreach (var so in c.MenuItemComponentServingOptions)
            {
                component.ServingOptions.Add(new GenericOrderedItem()
                {
                    Id = so.ServingOptionId,
                    Name = so.Name,
                    UnitPrice = so.Price,
                    ExtendedPrice = so.Price
                });
            }

            return component;
        }

        /// <summary>
        /// Recipe components determines what the menu defines as components, this takes
        /// the menu item component and adds it to the recipe list.
        /// 
        /// The menu defines all products that don't have default placements as left/right
        /// for fault tolerance purposes only within KCO.
        /// </summary>
        public List<OrderItemComponent> RecipeComponents
        {
            get
            {
                if (recipeComponents == null)
                {
                    List<OrderItemComponent> cs = new List<OrderItemComponent>();
                    // Only the menu item's default components form the recipe.
                    foreach (var menuItemComponentData in _configuration.Menu.MenuItemComponentsByMenuItemId[orderItem.MenuItemId].Where(i => i.IsDefault).ToList())
                    {
                        string componentName;
                        // A component missing from the menu's component table is still kept, with
                        // a null name.
                        if (_configuration.Menu.Components.TryGetValue(menuItemComponentData.ComponentId, out var component))
                        {
                            if (!component.IsActive)
                            {
                                continue;
                            }
                            else if (
                                (component.StartDateTime ?? DateTime.MinValue) >= DateTime.Now ||
                                (component.EndDateTime ?? DateTime.MaxValue) <= DateTime.Now)
                            {
                                continue;
                            }
                            else
                            {
                                componentName = component.Name;
                            }
                        }
                        else
                        {
                            componentName = null;
                        }

                        OrderItemComponent o = new OrderItemComponent
                        {
                            ComponentId = menuItemComponentData.ComponentId,
                            Name = componentName
                        };

                        foreach (MenuItemComponentServingOptionData mso in _configuration.Menu.MenuItemComponentServingOptionsByComponentId[menuItemComponentData.ComponentId].ToList())
                        {
                            // Only default serving options are recorded. One is skipped only when
                            // it is found and inactive; an unknown id is kept.
                            if (!_configuration.Menu.ServingOptions.TryGetValue(mso.ServingOptionId, out ServingOption servingOption) || servingOption.IsActive)
                            {
                                if (mso.IsDefault)
                                {
                                    o.MenuItemComponentServingOptions.Add(new OrderItemServingOption()
                                    {
                                        ServingOptionId = mso.ServingOptionId
                                    });
                                }
                            }
                        }

                        // With 2 or 4 placements the component is cloned per location. Any other
                        // positive count yields one copy at None, as does a count of zero or less.
                        if (orderItem.NumberOfPlacements > 0)
                        {
                            foreach (PlacementLocationTag p in GetLocationsForSplitCount(orderItem.NumberOfPlacements))
                            {
                                OrderItemComponent co = o.Clone();
                                co.PlacementLocation = p;
                                cs.Add(co);

                            }
                        }
                        else
                        {
                            o.PlacementLocation = PlacementLocationTag.None;
                            cs.Add(o);
                        }
                    }

                    recipeComponents = cs;
                }

                return recipeComponents;
            }
        }

        /// <summary>
        /// The idea behind this is to fragment the the OrderItemComponents so that they no longer have the quantity property.
        /// This makes determining added/removed/extra/side down postive much easier. Not the nicest implentation but OrderItemComponent
        /// is quite bloated and I don't have the time to refactor at present!
        /// </summary>
        public List<OrderItemComponent> ExplodedOrderItemComponents
        {
            get
            {
                if (fixedOrderItemComponents == null)
                {
                    List<OrderItemComponent> cs = new List<OrderItemComponent>();

                    foreach (var orderItemComponent in orderItem.Components)
                    {
                        // Only id, name, serving options and placement carry over, and ordered
                        // quantity does not. Repeated ids here come only from separate entries in
                        // orderItem.Components.
                        OrderItemComponent n = new OrderItemComponent
                        {
                            ComponentId = orderItemComponent.ComponentId,
                            Name = orderItemComponent.Name
                        };

                        n.MenuItemComponentServingOptions =
                            Mapper.Map<List<OrderItemServingOption>, List<OrderItemServingOption>>(
                                orderItemComponent.MenuItemComponentServingOptions);

                        if (orderItem.NumberOfPlacements > 0)
                        {
                            // On a split item, a None placement is spread to every placement so it
                            // can match the per-placement recipe. Counts other than 2 and 4 keep
                            // None, in line with GetLocationsForSplitCount.
                            if (orderItemComponent.PlacementLocation == PlacementLocationTag.None)
                            {
                                switch (orderItem.NumberOfPlacements)
                                {
                                    case 2:

                                        OrderItemComponent l = n.Clone();
                                        l.PlacementLocation = PlacementLocationTag.Left;
                                        cs.Add(l);

                                        OrderItemComponent r = n.Clone();
                                        r.PlacementLocation = PlacementLocationTag.Right;
                                        cs.Add(r);
                                        break;

                                    // The order of adds here does not matter, since the list is
                                    // sorted by placement at the end.
                                    case 4:
                                        OrderItemComponent da = n.Clone();
                                        da.PlacementLocation = PlacementLocationTag.Back;
                                        cs.Add(da);

                                        OrderItemComponent d = n.Clone();
                                        d.PlacementLocation = PlacementLocationTag.FrontCenter;
                                        cs.Add(d);

                                        OrderItemComponent db = n.Clone();
                                        db.PlacementLocation = PlacementLocationTag.FrontRight;
                                        cs.Add(db);

                                        OrderItemComponent dc = n.Clone();
                                        dc.PlacementLocation = PlacementLocationTag.FrontLeft;
                                        cs.Add(dc);
                                        break;

                                    default:
                                        cs.Add(n);
                                        break;
                                }
                            }
                            else
                            {
                                n.PlacementLocation = orderItemComponent.PlacementLocation;
                                cs.Add(n);
                            }
                        }
                        else
                        {
                            n.PlacementLocation = PlacementLocationTag.None;
                            cs.Add(n);
                        }
                    }

                    // OrderBy is stable, so entries at the same placement keep their input order.
                    fixedOrderItemComponents = cs.OrderBy(oic => oic.PlacementLocation).ToList();

                }
                return fixedOrderItemComponents;
            }
        }


        #region Collapser

        /// <summary>
        /// This takes and collapses a list of components into matching groups so that 
        /// sides are down collapsed. this is because in the internal logic we use
        /// none named placements for default components which helps the parser logic.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="sides"></param>
        /// <returns></returns>
        private List<Component> CollapseComponentList(List<Component> data, int sides)
        {
            List<Component> returns = new List<Component>();
            // The all-placements test compares with the location count for the split. That count
            // is 2 for two placements, 4 for four, and 1 for any other count, where a single
            // placement group already counts as full.
            int max = GetLocationsForSplitCount(sides).Count;
            foreach (var comps in data.GroupBy((d) => d.Id))
            {
                IEnumerable<IGrouping<Component.PlacementLocationTag, Component>> placementQuantities = comps.GroupBy((g) => g.Placement).ToList();

                // A component present at every placement is folded into one None entry with the
                // quantity all placements share, and each placement then keeps only what it has
                // beyond that. With two sides, Left 3 and Right 2 give None 2 plus Left 1, and
                // Left 1 with Right 1 gives None 1.
                if (placementQuantities.Count() == max)          // all components belong to multiple sides.
                {
                    int min = placementQuantities.Min((gp) => gp.Sum((g) => g.Quantity));
                    int max2 = placementQuantities.Max((gp) => gp.Sum((g) => g.Quantity));
                    if (min == max2)
                    {
                        // The first Component of each group is changed in place and returned, so
                        // objects in the input list are altered.
                        Component c1 = comps.First();
                        c1.Placement = Component.PlacementLocationTag.None;
                        c1.Quantity = max2;
                        returns.Add(c1);
                    }
                    else
                    {
                        Component c = placementQuantities.First((gp) => gp.Sum((g) => g.Quantity) == min).First();

                        foreach (var p in placementQuantities)
                        {
                            int leftOver = p.Sum((g) => g.Quantity) - min;

                            if (leftOver > 0)
                            {
                                Component c1 = p.First();
                                c1.Quantity = leftOver;
                                returns.Add(c1);
                            }
                        }

                        // c is changed only after every leftover is summed, so its own side's
                        // sum is not read with the shared quantity in it.
                        c.Placement = Component.PlacementLocationTag.None;
                        c.Quantity = min;
                        returns.Add(c);
                    }
                }
                else
                {
                    // A component not on every placement gets one entry per placement, with that
                    // placement's quantities summed.
                    foreach (var p in placementQuantities)
                    {
                        Component c = p.First();
                        c.Quantity = p.Sum((g) => g.Quantity);
                        returns.Add(c);
                    }
                }

            }

            // Results are ordered by Placement.
            return returns.OrderBy((c) => c.Placement).ToList();
        }

        private List<PlacementLocationTag> GetLocationsForSplitCount(int count)
        {
            List<PlacementLocationTag> locations = new List<PlacementLocationTag>();
            switch (count)
            {
                case 2:
                    locations.Add(PlacementLocationTag.Left);
                    locations.Add(PlacementLocationTag.Right);
                    break;
                case 4:
                    locations.Add(PlacementLocationTag.FrontCenter);
                    locations.Add(PlacementLocationTag.FrontLeft);
                    locations.Add(PlacementLocationTag.FrontRight);
                    locations.Add(PlacementLocationTag.Back);
                    break;
                default:
                    locations.Add(PlacementLocationTag.None);
                    break;
            }

            return locations;
        }

        #endregion Collapser

        #region IDisposable Support

        private bool disposed = false;

        /// <summary>
        /// Nothing is released; only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }

        ~KitchenComponentParser()
        {
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
