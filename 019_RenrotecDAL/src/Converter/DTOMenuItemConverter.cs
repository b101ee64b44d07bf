/*
 * Converts a menu item DTO back into its entity as an AutoMapper type converter. Scalars are
 * copied directly, nullable flags are reduced to plain bools, and a null source yields null. Four
 * child collections are copied element by element through DTOtoDAL.CollectionCopy, each only when
 * non-empty. This direction makes no data-layer queries, so components travel only as junction
 * rows.
 */
using System;
using System.Reflection;
using AutoMapper;
using Renrotec.DAL.Mapper.MenuItem;
using Dto = Renrotec.DAL.DTO.MenuItems;
using Entity = Renrotec.DAL.MenuItem;

namespace Renrotec.DAL.Converter
{
    public class DTOMenuItemConverter : DTOtoDAL, ITypeConverter<Dto.MenuItem,Entity>
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Entity Convert(ResolutionContext context)
        {
            var source = (Dto.MenuItem) context.SourceValue;

            if (source != null)
            {
                var dest = new Entity();

                dest.MenuItemId = source.MenuItemId;
                dest.Name = source.Name;
                dest.ButtonLabel = source.ButtonLabel;
                dest.Description = source.Description;
                dest.StartDate = source.StartDate;
                dest.EndDate = source.EndDate;
                dest.IsTaxable = source.IsTaxable;
                // A missing flag becomes false: null gives false, and true stays true. This way
                // the entity never receives null.
                dest.IsBYO = source.IsBYO.HasValue ? source.IsBYO.GetValueOrDefault() : false;
                dest.IsRefillable = source.IsRefillable.HasValue ? source.IsRefillable.GetValueOrDefault() : false;
                dest.DisplayOrder = source.DisplayOrder;
                dest.AgeVerificationRequired = source.AgeVerificationRequired;
                dest.AllowSaveToFavorite = source.AllowSaveToFavorite;
                dest.ExternalCode = source.ExternalCode;
                dest.Barcode = source.Barcode;
                dest.CoverCount = source.CoverCount;
                dest.IsSystemGenerated = source.IsSystemGenerated;
                dest.ExternalTaxCodes = source.ExternalTaxCodes;

                // Each non-empty collection gets a fresh list, filled by mapping every element
                // into a new entity object.
                if (source.PricingLevelJunctions != null && source.PricingLevelJunctions.Count > 0)
                {
                    dest.PricingLevelJunctions = new System.Collections.Generic.List<PricingLevelJunction>();
                    CollectionCopy(source.PricingLevelJunctions, dest.PricingLevelJunctions);
                }

                if (source.MenuItemComponentServingOptions != null && source.MenuItemComponentServingOptions.Count > 0)
                {
                    dest.MenuItemComponentServingOptions = new System.Collections.Generic.List<MenuItemComponentServingOption>();
                    CollectionCopy(source.MenuItemComponentServingOptions, dest.MenuItemComponentServingOptions);
                }

                // Only the junction rows are copied. The Components list that the entity-to-DTO
                // direction fills is not read here.
                if (source.MenuItemComponents != null && source.MenuItemComponents.Count > 0)
                {
                    dest.MenuItemComponents = new System.Collections.Generic.List<MenuItemComponent>();
                    CollectionCopy(source.MenuItemComponents, dest.MenuItemComponents);
                }

                // Site routes are copied in this direction whenever the DTO carries any.
                if (source.SiteMenuItemLocationRoutes != null && source.SiteMenuItemLocationRoutes.Count > 0)
                {
                    dest.SiteMenuItemLocationRoutes = new System.Collections.Generic.List<SiteMenuItemLocationRoute>();
                    CollectionCopy(source.SiteMenuItemLocationRoutes, dest.SiteMenuItemLocationRoutes);
                }

                return dest;

            }
            else
            {
                return null;
            }
        }
    }
}
