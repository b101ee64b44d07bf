/*
 * Computes menu item and order item prices from pricing levels loaded through the injected menu
 * item, component and serving option data access objects. TotalPriceByMenuItemId prices a menu
 * item with only its default components and serving options, while PriceByOrderItem and
 * PriceByOrderItems price what was actually ordered and write the results back onto the order
 * objects. Components are priced by layer: the number of components sharing a category, split into
 * left and right halves for orders, selects the pricing level. Serving options either add a summed
 * junction price or add a percentage that is applied to the subtotal after every other amount.
 * Most methods log and rethrow any exception, so one failure may be logged at several levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL;
using Renrotec.DAL.DTO.OrderItems;
using log4net;

namespace Renrotec.PricingEngine
{
    /// <summary>
    /// Holds no state beyond the three data access objects fixed at construction; serving option
    /// junction prices are read through a PricingLevelJunctionDal created inside each call rather
    /// than through these fields.
    /// </summary>
    public class PricingManager : IPricingManager
    {
        /// <summary>
        /// One logger named after the declaring type, shared by all instances.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
        private IMenuItemDal _menuItemDal;
        private IComponentDal _componentDal;
        private IServingOptionDal _servingOptionDal;
        /// <summary>
        /// Half of an item that a component can cover; a whole placement counts toward both halves,
        /// and each half is charged half the component price.
        /// </summary>
        private enum Placement {Left, Right};

        /// <summary>
        /// No null checks are made here, so a null data access object only fails when it is first
        /// used.
        /// </summary>
        public PricingManager( IMenuItemDal menuItemDal, IComponentDal componentDal, IServingOptionDal servingOptionDal )
        {
            _menuItemDal = menuItemDal;
            _componentDal = componentDal;
            _servingOptionDal = servingOptionDal;
        }

        /// <summary>
        /// Prices the menu item as configured by default: base price, each default component at the
        /// layer given by how many default components share its category, and each default serving
        /// option, then any percentage change. menuId is only checked and logged, not used to pick
        /// prices, and unlike PriceByOrderItem no rounding is applied.
        /// </summary>
        public decimal TotalPriceByMenuItemId( Guid menuId, Guid menuItemId )
        {
            decimal returnTotal = 0;

            // Loaded outside the try, so a failing lookup is not logged here; a null result is
            // turned into a FaultException by MenuItemBasePrice.
            MenuItem item = _menuItemDal.SelectRecordById( menuItemId );

            try
            {
                //MenuItem base price
                returnTotal += MenuItemBasePrice( item, menuId );

                // find the default numbers of layers for this menu item keyed by componentCategoryId
                var defaultLayerCountsDictionary = LayersByComponentCategoryId( item );

                //Component Prices

                if( item.MenuItemComponents != null )
                {
                    // The dictionary indexer always finds a key here because
                    // LayersByComponentCategoryId counted exactly these default components.
                    // Example: two default components in one category are each priced at layer 2,
                    // while a component alone in its category is priced at layer 1.
                    foreach( var component in item.MenuItemComponents.Where( c => c.IsDefault ) )
                    {
                        // find the layercount for current component's componentCategoryId based on the defaultLayerCountsDictionary
                        returnTotal += PriceByComponent( component.Component, menuId, defaultLayerCountsDictionary[component.Component.ComponentCategoryId] );
                    }
                }

                //Serving Options Prices
                //////////////////////////////////////////
                // Calculation order of operations:
                //      1. add price of component and serving options like normal
                //      2. do percentage modifications on sub-total to come up with the final modified total price and return that
                /////////////////////////////////////////
                double servingOptionsChangeMenuItemTotalPriceByPctIncreaseTotal = 0;
                // Percentages from all default serving options are added together before use, so
                // 0.10 and 0.05 give a single 0.15 increase rather than compounding.
                if( item.MenuItemComponentServingOptions != null )
                {

                    foreach( var mso in item.MenuItemComponentServingOptions.Where( mso => mso.IsDefault ) )
                    {
                        //Serving Option Change Menu Item Price By Percentage
                        if( mso.ServingOption != null )
                        {
                            // A null or zero percentage means the option is priced by its
                            // junctions instead; an option whose ServingOption is not loaded is
                            // priced that way too.
                            if( mso.ServingOption.ChangeMenuItemTotalPriceByPct != null && mso.ServingOption.ChangeMenuItemTotalPriceByPct != 0d )
                            {
                                //skip adding the price here because the change menu item price by a percentage is applied to the total so need to calculate to sub-total before applying the pct.
                                servingOptionsChangeMenuItemTotalPriceByPctIncreaseTotal += mso.ServingOption.ChangeMenuItemTotalPriceByPct.Value;
                                // Skips the junction price, so a percentage option never also adds
                                // a fixed amount.
                                continue;
                            }
                        }

                        // Add to the returnTotal like normal
                        returnTotal += MenuItemServingOptionPrice( menuId, menuItemId, mso.ServingOptionId );
                    }
                    
                }

                //Do percent increase/decrease on serving options values (if exists) and return the total
                if( servingOptionsChangeMenuItemTotalPriceByPctIncreaseTotal != 0 )
                {
                    // The summed percentage is a fraction of the subtotal: a subtotal of 8.00 with
                    // a total of 0.25 becomes 10.00, and a negative total lowers the price.
                    returnTotal += ( returnTotal * Convert.ToDecimal( servingOptionsChangeMenuItemTotalPriceByPctIncreaseTotal ) );
                }
            }
            catch( Exception ex )
            {
                // throw without an argument rethrows the same exception with its stack trace, so
                // logging here does not change what the caller sees.
                Log.Error( ex );
                throw;
            }

            return returnTotal;

        }

        /// <summary>
        /// Chooses one price for the requested layer count: an exact Layer match returns at once,
        /// otherwise the price of the highest layer above zero with a non-zero price is used, and 0
        /// when neither exists. Example with levels 1→2.00, 2→3.00, 3→0: layer 2 gives 3.00, layer
        /// 5 gives 3.00 because layer 3 is skipped for its zero price, and layer 0 also falls back
        /// to 3.00.
        /// </summary>
        private decimal PriceByComponent( Component component, Guid menuId, int layer )
        {
            decimal component_price = 0;
            try
            {
                // A null component is rejected as a fault rather than priced as zero; each calling
                // method logs it again as it propagates.
                if( component == null )
                {
                    //raise exception - do not allow component entity to be empty
                    throw new FaultException<RenrotecInvalidComponentException>( new RenrotecInvalidComponentException( CommonResource.PassingNullsExceptionMessage ) );
                }

                Log.DebugFormat( "PriceByComponent called componentId={0} menuId={1} layer={2}", component.ComponentId, menuId, layer );

                // Starts at 0, so only layers numbered above 0 can become the fallback price.
                int highestPricingLayerJunction = 0;

                if( component.PricingLevelJunctions != null )
                {
                    foreach( PricingLevelJunction level in component.PricingLevelJunctions )
                    {
                        if( level.PricingLevel != null )
                        {
                            // An exact match wins even when its price is zero and even if a
                            // fallback was already recorded earlier in the loop.
                            if( level.PricingLevel.Layer == layer )
                            {
                                component_price = Convert.ToDecimal( level.PricingLevel.Price );
                                return component_price;
                            }
                            else if( level.PricingLevel.Layer > highestPricingLayerJunction && Convert.ToDecimal( level.PricingLevel.Price ) != decimal.Zero )
                            {
                                component_price = Convert.ToDecimal( level.PricingLevel.Price );
                                highestPricingLayerJunction = level.PricingLevel.Layer;
                            }
                        }

                    }
                }
            }
            catch( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
            // Reached only without an exact match; holds the fallback price or 0.
            return component_price;
        }


        /// <summary>
        /// <para> Returns a <see cref="Dictionary{T,U}"/> with the key the <see cref="Guid"/> of the
        /// component category and with value indicating the number of layers for that component category</para>
        /// </summary>
        /// <param name="orderItem">
        /// <para>OrderItem containing components with category IDs</para>
        /// </param>
        /// <returns>
        /// <para>A <see cref="Dictionary{T,U}"/> with the key the <see cref="Guid"/> of the
        /// component category and with value indicating the number of layers for that component
        /// category</para>
        /// </returns>
        private Dictionary<KeyValuePair<Guid, Placement>, int> GetComponentCategoryLayersByPlacement( OrderItem orderItem )
        {
            // Each key pairs a component category with a half, so every category is counted
            // separately on the left and the right. Example: a whole cheese and a left-only cheese
            // in one category give Left=2 and Right=1.
            var returnDictionary =
                new Dictionary<KeyValuePair<Guid, Placement>, int>();

            try
            {
                // A null or empty component list yields an empty dictionary.
                if( orderItem.Components != null && orderItem.Components.Count > 0 )
                {
                    foreach( OrderItemComponent orderItemComponent in orderItem.Components )
                    {
                        // Each ordered component is looked up to read its category; a null lookup
                        // result makes the ComponentCategoryId read throw, which is logged and
                        // rethrown below.
                        Component component = _componentDal.SelectRecordById( orderItemComponent.ComponentId );

                        switch( orderItemComponent.PlacementLocation )
                        {
                            // A whole component adds one layer to both halves of its category.
                            case PlacementLocationTag.Whole:
                                IncrementDictionaryValue( returnDictionary,
                                                          new KeyValuePair<Guid, Placement>(
                                                              component.ComponentCategoryId,
                                                              Placement.Left ) );
                                IncrementDictionaryValue( returnDictionary,
                                                          new KeyValuePair<Guid, Placement>(
                                                              component.ComponentCategoryId,
                                                              Placement.Right ) );
                                break;
                            case PlacementLocationTag.Left:
                                IncrementDictionaryValue( returnDictionary,
                                                          new KeyValuePair<Guid, Placement>(
                                                              component.ComponentCategoryId,
                                                              Placement.Left ) );
                                break;
                            case PlacementLocationTag.Right:
                                IncrementDictionaryValue( returnDictionary,
                                                          new KeyValuePair<Guid, Placement>(
                                                              component.ComponentCategoryId,
                                                              Placement.Right ) );
                                break;

                            // Any other placement value is counted like Whole, matching the
                            // default branch in PriceByOrderItemComponent that charges both
                            // halves.
                            default:
                                IncrementDictionaryValue( returnDictionary,
                                                          new KeyValuePair<Guid, Placement>(
                                                              component.ComponentCategoryId,
                                                              Placement.Left ) );
                                IncrementDictionaryValue( returnDictionary,
                                                          new KeyValuePair<Guid, Placement>(
                                                              component.ComponentCategoryId,
                                                              Placement.Right ) );
                                break;
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                Log.Error( ex );
                throw;
            }


            return returnDictionary;
        }

        /// <summary>
        /// Adds one to the key's count, inserting it at 1 the first time; changes the caller's
        /// dictionary in place and returns nothing.
        /// </summary>
        private void IncrementDictionaryValue(
            Dictionary<KeyValuePair<Guid, Placement>, int> dictionary,
            KeyValuePair<Guid, Placement> key )
        {
            if( dictionary.ContainsKey( key ) )
            {
                dictionary[key]++;
            }
            else
            {
                dictionary.Add( key, 1 );
            }
        }

        /// <summary>
        /// <para> Returns the number of layers by default for each componentCategory in the menu item</para>
        /// </summary>
        /// <param name="menuItem">
        /// <para>The menu item with the components of component categories</para>
        /// </param>
        /// <returns>
        /// <para>Dictionary with the componentCategoryId as the key and the number of layers based
        /// on number of default components for that component category</para>
        /// </returns>
        private Dictionary<Guid, int> LayersByComponentCategoryId( MenuItem menuItem )
        {
            // No left and right split is made here: every default component counts once toward its
            // category.
            var returnDictionary =
                new Dictionary<Guid, int>();

            try
            {
                if( menuItem.MenuItemComponents != null )
                {
                    foreach( MenuItemComponent component in menuItem.MenuItemComponents.Where( c => c.IsDefault ) )
                    {
                        // Each default MenuItemComponent must have its Component loaded, since its
                        // category is read directly.
                        if( returnDictionary.ContainsKey( component.Component.ComponentCategoryId ) )
                        {
                            returnDictionary[component.Component.ComponentCategoryId] += 1;
                        }
                        else
                        {
                            returnDictionary.Add( component.Component.ComponentCategoryId, 1 );
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                Log.Error( ex );
                throw;
            }


            return returnDictionary;
        }


        /// <summary>
        /// Prices one ordered item: base price, each component by half and layer, fixed-price
        /// serving options, then any percentage change, rounded to two places. The computed prices
        /// are written onto each component, each fixed-price serving option and the order item
        /// itself, and the same instance is returned.
        /// </summary>
        public OrderItem PriceByOrderItem( OrderItem orderItem )
        {
            try
            {
                decimal totalPrice = 0;
                // A missing menu id is treated like a null order item.
                if( orderItem == null || orderItem.MenuId == Guid.Empty )
                {
                    //raise exception
                    throw new FaultException<RenrotecInvalidOrderItemsException>( new RenrotecInvalidOrderItemsException( CommonResource.PassingNullsExceptionMessage ) );
                }

                Log.DebugFormat( "PriceForNonDefaults called menuItemId={0} menuId={1}", orderItem.MenuItemId, orderItem.MenuId );

                ////////////////////////////
                // Base Menu Item Price
                ////////////////////////////
                totalPrice += MenuItemBasePrice( orderItem.MenuItemId, orderItem.MenuId );

                ////////////////////////////
                // Components
                ////////////////////////////
                if( orderItem.Components != null )
                {
                    // Built once from all components before any is priced, because each
                    // component's layer depends on how many others in its category cover the same
                    // half.
                    Dictionary<KeyValuePair<Guid, Placement>, int> componentCategoryLayersDictionary =
                        GetComponentCategoryLayersByPlacement( orderItem );

                    foreach( var orderItemComponent in orderItem.Components )
                    {
                        // Stored on the component so each line carries its own price; the total
                        // then adds that stored value.
                        orderItemComponent.Price = PriceByOrderItemComponent( orderItemComponent, orderItem.MenuId,
                                                           componentCategoryLayersDictionary );
                        totalPrice += orderItemComponent.Price;
                    }
                }

                ////////////////////////////
                // Serving Options
                ////////////////////////////
                //////////////////////////////////////////
                // Calculation order of operations:
                //      1. add price of component and serving options like normal
                //      2. do percentage modifications on sub-total to come up with the final modified total price and return that
                /////////////////////////////////////////
                if( orderItem.ServingOptions != null )
                {
                    Log.DebugFormat("Serving Option Count={0}", orderItem.ServingOptions.Count);
                    // Only item-level option percentages are summed here; component-level serving
                    // options were already priced inside PriceByOrderItemComponent.
                    double servingOptionsPriceMultiplierPctIncreaseTotal = 0;
                    foreach( var orderItemServingOption in orderItem.ServingOptions )
                    {
                        Log.DebugFormat("Serving OptionId={0}", orderItemServingOption.ServingOptionId);
                        // Fetched by id to read its percentage setting; a null result is not an
                        // error and falls through to the junction price.
                        ServingOption servingOption = _servingOptionDal.SelectRecordById( orderItemServingOption.ServingOptionId );

                        //Serving Option Change Total Price By Increase/Decrease Percentage
                        if( servingOption != null )
                        {
                            if( servingOption.ChangeMenuItemTotalPriceByPct != null && servingOption.ChangeMenuItemTotalPriceByPct != 0d )
                            {
                                    //skip adding the price here because the change menu item price by a percentage is applied to the total so need to calculate to sub-total before applying the pct.
                                servingOptionsPriceMultiplierPctIncreaseTotal += servingOption.ChangeMenuItemTotalPriceByPct.Value;
                                Log.DebugFormat("Serving Option Price Multiplier Hit for servingOptionId={0}", servingOption.ServingOptionId);
                                // The Price of a percentage option is left as it came in, since
                                // the percentage only changes the item total.
                                continue;
                            }
                        }

                        // Junction prices are looked up by menu item and serving option, so one
                        // option can cost differently on different items.
                        orderItemServingOption.Price = MenuItemServingOptionPrice( orderItem.MenuId, orderItem.MenuItemId, orderItemServingOption.ServingOptionId );
                        totalPrice += orderItemServingOption.Price;
                            Log.DebugFormat("Serving Option Price of {0} used for servingOptionId={1}", orderItemServingOption.Price, orderItemServingOption.ServingOptionId);
                    }

                    //Do percent increase and decrease on the serving options price value
                    if( servingOptionsPriceMultiplierPctIncreaseTotal != 0 )
                    {
                        // Applied after the base, component and fixed option prices, so the
                        // percentage scales all of them. Example: subtotal 12.00 with percentages
                        // 0.10 and 0.05 adds 1.80, giving 13.80.
                        totalPrice += ( totalPrice * Convert.ToDecimal( servingOptionsPriceMultiplierPctIncreaseTotal ) );
                    }
                }

                //final pass on rounding price to 2 decimal points
                totalPrice = Math.Round( totalPrice, 2 );

                // Math.Round on a decimal uses banker's rounding by default, so 2.345 becomes 2.34
                // and 2.355 becomes 2.36; this rounded value is what gets logged, compared and
                // stored.
                Log.DebugFormat( "PriceForNonDefaults return menuItemId={0} menuId={1} price={2}", orderItem.MenuItemId, orderItem.MenuId, totalPrice );
                // A differing incoming price is only logged; the server value replaces it below
                // and no exception is raised.
                if (orderItem.Price != totalPrice)
                {
                    Log.ErrorFormat("Price Mismatch - Incoming Price is different than Server Calculated Price menuItemId={0} inPrice={1} outPrice={2}",
                                    orderItem.MenuItemId.ToString(), orderItem.Price.ToString(), totalPrice.ToString());
                }
                orderItem.Price = totalPrice;

            }
            catch( Exception ex )
            {
                Log.Error( ex );
                throw;
            }

            return orderItem;
        }

        /// <summary>
        /// Gets the total price for all the components and serving options in the orderItem except for defaults
        /// </summary>
        /// <param name="orderItem">Orderitem that includes menuId, menuItemId components and serving options to include</param>
        /// <param name="includeComponents">Boolean indicating whether to include components or not</param>
        /// <param name="includeServingOptions">Boolean indicating whether to include serving options or not</param>
        public decimal PriceForNonDefaults( OrderItem orderItem, bool includeComponents, bool includeServingOptions )
        {
            // Adds up only what was ordered beyond the menu item's defaults, with no base price
            // and no percentage step; every non-default serving option is priced by its junction
            // sum.
            decimal returnValue = 0;

            try
            {
                if( orderItem == null || orderItem.MenuId == Guid.Empty )
                {
                    //raise exception
                    throw new FaultException<RenrotecInvalidOrderItemsException>( new RenrotecInvalidOrderItemsException( CommonResource.PassingNullsExceptionMessage ) );
                }

                Log.DebugFormat( "PriceForNonDefaults called menuItemId={0} menuId={1} includeComponents={2}, includeServingOptions={3}", orderItem.MenuItemId, orderItem.MenuId, includeComponents, includeServingOptions);

                // Loaded only to learn which components and serving options are defaults.
                MenuItem item = _menuItemDal.SelectRecordById( orderItem.MenuItemId );

                // make sure we can find the menuItem, if not raise exception
                if( item == null )
                {
                    throw new FaultException<RenrotecInvalidMenuItemException>( new RenrotecInvalidMenuItemException( CommonResource.menuitem_invalid_menuitem ) );
                }

                // Components
                if( includeComponents && orderItem.Components != null )
                {
                    // Layers come from every ordered component, defaults included, so a default
                    // sharing a category still raises the layer used for an extra.
                    Dictionary<KeyValuePair<Guid, Placement>, int> componentCategoryLayersDictionary =
                        GetComponentCategoryLayersByPlacement( orderItem );

                    // A component counts as an extra when no default MenuItemComponent has its
                    // ComponentId; if the menu item has no component list, every ordered component
                    // is an extra.
                    foreach( var orderItemComponent in orderItem.Components )
                    {
                        //get the orderItemComponent that isn't a default
                        if( item.MenuItemComponents == null || !item.MenuItemComponents.Any( o => o.IsDefault && o.ComponentId == orderItemComponent.ComponentId ) )
                        {
                            // Priced exactly as in PriceByOrderItem, halving and component-level
                            // serving options included.
                            returnValue += PriceByOrderItemComponent( orderItemComponent, orderItem.MenuId,
                                                                      componentCategoryLayersDictionary );
                            Log.DebugFormat("Non default component found, new upcharge = {0}", returnValue);
                        }
                    }

                }

                //Serving Options
                if( includeServingOptions && orderItem.ServingOptions != null )
                {
                    // Serving options are matched against the defaults by ServingOptionId, the
                    // same way components are matched.
                    foreach( var orderItemServingOption in orderItem.ServingOptions )
                    {
                        //get the orderItemServingOption that isn't a default
                        if( item.MenuItemComponentServingOptions == null || !item.MenuItemComponentServingOptions.Any( o => o.IsDefault &&
                                                                            o.ServingOptionId == orderItemServingOption.ServingOptionId ) )
                        {
                            returnValue += MenuItemServingOptionPrice( orderItem.MenuId, orderItem.MenuItemId, orderItemServingOption.ServingOptionId );
                                Log.DebugFormat("Non default serving option found, new upcharge = {0}", returnValue);
                        }
                    }
                }

                //final pass on rounding price to 2 decimal points
                returnValue = Math.Round( returnValue, 2 );

                Log.DebugFormat("PriceForNonDefaults return menuItemId={0} menuId={1} price={2}", orderItem.MenuItemId, orderItem.MenuId, returnValue);

            }
            catch( Exception ex )
            {
                Log.Error( ex );
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// Selects only the component part of PriceForNonDefaults.
        /// </summary>
        public decimal GetNonDefaultComponentsPrice( OrderItem orderItem )
        {
            return PriceForNonDefaults( orderItem, true, false );
        }

        /// <summary>
        /// Selects only the serving option part of PriceForNonDefaults.
        /// </summary>
        public decimal GetNonDefaultServingOptionsPrice( OrderItem orderItem )
        {
            return PriceForNonDefaults( orderItem, false, true );
        }

        /// <summary>
        /// Prices each order item in sequence; a null list gives an empty list, and one failing
        /// item aborts the whole call. The returned list holds the same instances passed in, now
        /// with prices set.
        /// </summary>
        public List<OrderItem> PriceByOrderItems( List<OrderItem> orderItems )
        {
            var returnOrderItems = new List<OrderItem>();
            try
            {
                if( orderItems != null )
                {
                    foreach( OrderItem orderItem in orderItems )
                    {
                        returnOrderItems.Add( PriceByOrderItem( orderItem ) );
                    }
                }
            }
            catch( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
            return returnOrderItems;
        }


        /// <summary>
        /// Sums the prices of every pricing level joined to this menu item and serving option,
        /// giving 0 when there are no junctions; menuId is only logged.
        /// </summary>
        public decimal MenuItemServingOptionPrice( Guid menuId, Guid menuItemId, Guid servingOptionId )
        {
            decimal returnVal = 0;
            try
            {
                Log.DebugFormat( "MenuItemServingOptionPrice called menuId={0} menuItemId={1} servingOptionId={2}", menuId, menuItemId, servingOptionId );
                // Unlike the other lookups, this one goes through a PricingLevelJunctionDal
                // created here rather than a constructor-injected object.
                var junctions = new PricingLevelJunctionDal().GetPricingLevelJunctionsForMenuItemServingOption( menuItemId, servingOptionId );

                foreach( PricingLevelJunction junction in junctions )
                {
                    // Each junction must have its PricingLevel loaded, since Price is read from it
                    // directly.
                    returnVal += Convert.ToDecimal( junction.PricingLevel.Price );
                }
            }
            catch( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
            return returnVal;
        }

        /// <summary>
        /// Same summing as MenuItemServingOptionPrice but keyed by component;
        /// PriceByOrderItemComponent halves the result for left or right placements.
        /// </summary>
        public decimal ComponentServingOptionPrice( Guid menuId, Guid componentId, Guid servingOptionId )
        {
            decimal returnVal = 0;
            try
            {
                Log.DebugFormat( "ComponentServingOptionPrice called menuId={0} componentId={1} servingOptionId={2}", menuId, componentId, servingOptionId );
                var junctions = new PricingLevelJunctionDal().GetPricingLevelJunctionsForComponentServingOptions( componentId, servingOptionId );

                foreach( PricingLevelJunction junction in junctions )
                {
                    returnVal += Convert.ToDecimal( junction.PricingLevel.Price );
                }

            }
            catch( Exception ex )
            {
                Log.Error( ex );
                throw;
            }

            return returnVal;
        }

        /// <summary>
        /// Resolves the id through the menu item data access object and delegates; a missing item
        /// becomes a FaultException instead of a null reference.
        /// </summary>
        private decimal MenuItemBasePrice( Guid menuItemId, Guid menuId )
        {
            try
            {
                Log.DebugFormat( "MenuItemBasePrice called menuItemId={0} menuId={1}", menuItemId, menuId );

                MenuItem item = _menuItemDal.SelectRecordById( menuItemId );
                if( item == null )
                {
                    throw new FaultException<RenrotecInvalidMenuItemException>( new RenrotecInvalidMenuItemException( CommonResource.menuitem_invalid_menuitem ) );
                }

                return MenuItemBasePrice( item, menuId );

            }
            catch( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }

        /// <summary>
        /// Returns the price of the first junction whose PricingLevel is loaded, so with several
        /// junctions only one counts; with none the base price is 0. An empty menuId is rejected
        /// even though it does not choose the junction.
        /// </summary>
        private decimal MenuItemBasePrice( MenuItem menuItem, Guid menuId )
        {
            try
            {
                if( menuItem == null || menuId.Equals( Guid.Empty ) )
                {
                    throw new FaultException<RenrotecInvalidMenuItemException>( new RenrotecInvalidMenuItemException( CommonResource.menuitem_invalid_menuitem ) );
                }

                Log.DebugFormat( "MenuItemBasePrice called menuItemId={0} menuId={1}", menuItem.MenuItemId, menuId );

                // The junction collection itself must not be null, since Count is read directly.
                if( menuItem.PricingLevelJunctions.Count > 0 )
                {
                    foreach( PricingLevelJunction junction in menuItem.PricingLevelJunctions )
                    {
                        if( junction.PricingLevel != null )
                        {
                            return Convert.ToDecimal( junction.PricingLevel.Price );
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                Log.Error( ex );
                throw;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Charges a component by placement: a left or right component pays half its price at that
        /// half's layer count, and a whole one pays half at the left count plus half at the right
        /// count. Example: with levels 1→2.00 and 2→3.00 and Left=2, Right=1, a whole component
        /// costs 1.50 + 1.00 = 2.50 and a left one costs 1.50.
        /// </summary>
        private decimal PriceByOrderItemComponent( OrderItemComponent orderItemComponent, Guid menuId,
                                                   Dictionary<KeyValuePair<Guid, Placement>, int> componentCategoryLayers )
        {
            decimal price = 0;

            try
            {

                if( orderItemComponent == null )
                {
                    //raise exception - do not allow component entity to be empty
                    throw new FaultException<RenrotecInvalidOrderItemComponentException>( new RenrotecInvalidOrderItemComponentException( CommonResource.PassingNullsExceptionMessage ) );
                }

                Log.DebugFormat( "PriceByOrderItemComponent called componentId={0} menuId={1}", orderItemComponent.ComponentId, menuId );

                // Looked up again here because the layer dictionary carries only counts, not
                // components.
                Component component = _componentDal.SelectRecordById( orderItemComponent.ComponentId );

                switch( orderItemComponent.PlacementLocation )
                {
                    case PlacementLocationTag.Left:
                        price += ( PriceByComponent( component, menuId,
                                                     GetLayerNumberByComponentCategoryPlacementKey(
                                                         componentCategoryLayers,
                                                         new KeyValuePair<Guid, Placement>(
                                                             component.ComponentCategoryId,
                                                             Placement.Left ) ) ) / 2 );
                        break;
                    case PlacementLocationTag.Right:
                        price += ( PriceByComponent( component, menuId,
                                                     GetLayerNumberByComponentCategoryPlacementKey(
                                                         componentCategoryLayers,
                                                         new KeyValuePair<Guid, Placement>(
                                                             component.ComponentCategoryId,
                                                             Placement.Right ) ) ) / 2 );
                        break;

                    // Whole and any other placement take this branch, matching how
                    // GetComponentCategoryLayersByPlacement counts them.
                    default:
                        price += ( PriceByComponent( component, menuId,
                                                     GetLayerNumberByComponentCategoryPlacementKey(
                                                         componentCategoryLayers,
                                                         new KeyValuePair<Guid, Placement>(
                                                             component.ComponentCategoryId,
                                                             Placement.Left ) ) ) / 2 );
                        price += ( PriceByComponent( component, menuId,
                                                     GetLayerNumberByComponentCategoryPlacementKey(
                                                         componentCategoryLayers,
                                                         new KeyValuePair<Guid, Placement>(
                                                             component.ComponentCategoryId,
                                                             Placement.Right ) ) ) / 2 );
                        break;
                }

                // add price for serving options under the component
                if( orderItemComponent.MenuItemComponentServingOptions != null )
                {
                    // Component-level serving options follow the component's coverage: half price
                    // on one half, full price otherwise.
                    foreach( OrderItemServingOption servingOption in orderItemComponent.MenuItemComponentServingOptions )
                    {
                        switch( orderItemComponent.PlacementLocation )
                        {
                            case PlacementLocationTag.Left:
                            case PlacementLocationTag.Right:
                                price += ( ComponentServingOptionPrice( menuId, orderItemComponent.ComponentId,
                                                                        servingOption.ServingOptionId ) / 2 );
                                break;
                            default:
                                price += ComponentServingOptionPrice( menuId, orderItemComponent.ComponentId,
                                                                      servingOption.ServingOptionId );
                                break;
                        }
                    }
                }

                Log.DebugFormat( "PriceByOrderItemComponent price={0} component={1} placement={2}", price,
                                 component.Name, orderItemComponent.PlacementLocation );
            }
            catch( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
            return price;
        }

        /// <summary>
        /// Returns 0 for an absent key, which PriceByComponent treats as a request for layer 0 and
        /// so normally falls back to its highest priced layer.
        /// </summary>
        private int GetLayerNumberByComponentCategoryPlacementKey(
            Dictionary<KeyValuePair<Guid, Placement>, int> componentCategoryLayersDictionary,
            KeyValuePair<Guid, Placement> key )
        {
            if( componentCategoryLayersDictionary.ContainsKey( key ) )
            {
                return componentCategoryLayersDictionary[key];
            }
            return 0;
        }
    }
}
