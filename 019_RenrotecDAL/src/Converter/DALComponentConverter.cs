/*
 * Converts a data-layer Component into the menu Component DTO. Convert copies the scalar fields
 * and maps the category through the static AutoMapper configuration. For each non-empty collection
 * it copies serving options and pricing junctions, then gathers the pricing levels those junctions
 * point to into a separate list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using log4net;

namespace Renrotec.DAL.Converter
{
	public class DALComponentConverter : DALtoDTO, ITypeConverter<Component, DTO.MenuItems.Component>
	{
		private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public DTO.MenuItems.Component Convert(ResolutionContext context)
		{
		    var dalSource = (Component) context.SourceValue;
			var dtoDestination = new DTO.MenuItems.Component();

		    if (dalSource == null)
		    {
                Log.InfoFormat("Component source is null for {0}", context);
                return null;
		    }

			dtoDestination.ComponentId = dalSource.ComponentId;
			dtoDestination.Name = dalSource.Name;
			dtoDestination.Description = dalSource.Description;
			dtoDestination.DisplayOrder = dalSource.DisplayOrder;
			dtoDestination.KitchenDisplayOrder = dalSource.KitchenDisplayOrder;
			dtoDestination.IsActive = dalSource.IsActive;

			if (dalSource.ComponentCategory != null)
			{
				// Nested entities go through Mapper.Map, so the category's shape follows the map
				// registered for ComponentCategory.
				dtoDestination.ComponentCategory = AutoMapper.Mapper.Map<ComponentCategory, DTO.MenuItems.ComponentCategory>(dalSource.ComponentCategory);
			}

			// A null collection and an empty one are handled alike: in both cases the DTO list is
			// left unassigned.
			if (dalSource.MenuItemComponentServingOptions != null && dalSource.MenuItemComponentServingOptions.Any())
			{
				dtoDestination.MenuItemComponentServingOptions = new List<DTO.MenuItems.MenuItemComponentServingOption>();
				CollectionCopy(dalSource.MenuItemComponentServingOptions, dtoDestination.MenuItemComponentServingOptions);
			}

            if (dalSource.PricingLevelJunctions != null && dalSource.PricingLevelJunctions.Any())
            {
                dtoDestination.PricingLevelJunctions = new List<DTO.MenuItems.PricingLevelJunction>();
                CollectionCopy(dalSource.PricingLevelJunctions, dtoDestination.PricingLevelJunctions);

                dtoDestination.PricingLevels = new List<DTO.MenuItems.PricingLevel>();

                // Every junction contributes its PricingLevel. The Contains check skips a mapped
                // level that compares equal, under the DTO type's equality, to one already added.
                foreach (var pld in dalSource.PricingLevelJunctions)
                {
                    var mapped = AutoMapper.Mapper.Map<PricingLevel, DTO.MenuItems.PricingLevel>(pld.PricingLevel);

                    if (!dtoDestination.PricingLevels.Contains(mapped))
                    {
                        dtoDestination.PricingLevels.Add(mapped);
                    }
                }
            }

			return dtoDestination;
		}
	}
}
