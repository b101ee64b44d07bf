/*
 * Builds a menu item DTO from its entity as an AutoMapper type converter. It copies scalar fields,
 * resolves the type enum, and copies child collections through DALtoDTO.CollectionCopy. Pricing
 * levels are also gathered out of the pricing-level junctions into their own list. Beyond what the
 * entity carries, it queries the data layer. For each component row it loads the Component record
 * and its category's rules for this menu item, so one conversion makes database calls in
 * proportion to the number of components.
 */
using System;
using System.Reflection;
using AutoMapper;
using Renrotec.DAL.Mapper.MenuItem;
using Dto = Renrotec.DAL.DTO.MenuItems;
using Entity = Renrotec.DAL.MenuItem;
using Renrotec.DAL.DTO;

namespace Renrotec.DAL.Converter
{
    public class DALMenuItemConverter : DALtoDTO, ITypeConverter<Entity, Dto.MenuItem>
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Dto.MenuItem Convert(ResolutionContext context)
        {
            // Another source type fails the cast. A null source is logged and mapped to null
            // below.
            var source = (Entity)context.SourceValue;
            var dest = new Dto.MenuItem();

            if (source == null)
            {
                Log.InfoFormat("Menuitem source is null for {0}", context.ToString());
                return null;
            }

            dest.MenuItemId = source.MenuItemId;
            dest.Name = source.Name;
            dest.ButtonLabel = source.ButtonLabel;
            dest.Barcode = source.Barcode;
            dest.Description = source.Description;
            dest.StartDate = source.StartDate;
            dest.EndDate = source.EndDate;
            dest.IsTaxable = source.IsTaxable;
            dest.IsPrepared = source.IsPrepared;
            // The entity flags are plain bools, so after this conversion the nullable DTO values
            // always have a value.
            dest.IsBYO = new Nullable<Boolean>(source.IsBYO);
            dest.IsRefillable = new Nullable<Boolean>(source.IsRefillable);
            dest.IsActive = source.IsActive;
            dest.DisplayOrder = source.DisplayOrder;
            dest.AgeVerificationRequired = source.AgeVerificationRequired;
            dest.NumberOfPlacements = source.NumberOfPlacements;
            dest.AllowSaveToFavorite = source.AllowSaveToFavorite;
            // The conditional yields a Guid?, and the cast unwraps it. A null id becomes
            // Guid.Empty, so the DTO never receives null.
            dest.MenuItemTypeId = (Guid)(source.MenuItemTypeId == null ? Guid.Empty : source.MenuItemTypeId);
            dest.BackgroundColor = source.BackgroundColor;
            dest.Barcode = source.Barcode;
            dest.CoverCount = source.CoverCount;
            dest.IsSystemGenerated = source.IsSystemGenerated;
            dest.ExternalTaxCodes = source.ExternalTaxCodes;

            // Type is left unassigned when the entity has no MenuItemType. Otherwise Sales stands
            // when EnumName is null or empty, and a name is matched ignoring case, so "sales"
            // gives Sales.
            if (source.MenuItemType != null)
            {
                DTO.MenuItemType menuItemTypeValue = DTO.MenuItemType.Sales;
                if (!String.IsNullOrEmpty(source.MenuItemType.EnumName))
                {
                    Enum.TryParse<DTO.MenuItemType>(source.MenuItemType.EnumName, true, out menuItemTypeValue);
                }

                dest.Type = menuItemTypeValue;
            }

            // Junctions are copied as rows, and then each junction's PricingLevel is also mapped
            // into PricingLevels.
            if (source.PricingLevelJunctions != null && source.PricingLevelJunctions.Count > 0)
            {
                dest.PricingLevelJunctions = new System.Collections.Generic.List<Dto.PricingLevelJunction>();
                CollectionCopy(source.PricingLevelJunctions, dest.PricingLevelJunctions);

                // for each dest PLJ add the PricingLevel
                dest.PricingLevels = new System.Collections.Generic.List<Dto.PricingLevel>();
                // Each PricingLevel is mapped to a new DTO, and Contains applies
                // Dto.PricingLevel's equality. A level shared by several junctions is listed once
                // only as far as that equality recognises the copies as equal.
                foreach (var item in source.PricingLevelJunctions)
                {
                    var tmp = AutoMapper.Mapper.Map<PricingLevel, Dto.PricingLevel>(item.PricingLevel);
                    if (!dest.PricingLevels.Contains(tmp))
                    {
                        dest.PricingLevels.Add(tmp);
                    }
                }
            }

            if (source.MenuItemComponentServingOptions != null && source.MenuItemComponentServingOptions.Count > 0)
            {
                dest.MenuItemComponentServingOptions = new System.Collections.Generic.List<Dto.MenuItemComponentServingOption>();
                CollectionCopy(source.MenuItemComponentServingOptions, dest.MenuItemComponentServingOptions);
            }

            // Both data-access objects are created once and reused for every component in the
            // loop.
            if (source.MenuItemComponents != null && source.MenuItemComponents.Count > 0)
            {
                var cDal = new ComponentDal();
                var cRDal = new MenuItemComponentCategoryRuleDal();
                dest.MenuItemComponents = new System.Collections.Generic.List<Dto.MenuItemComponent>();
                dest.Components = new System.Collections.Generic.List<Dto.Component>();
                foreach (var item in source.MenuItemComponents)
                {
                    var menuItemComponent = new Dto.MenuItemComponent();
                    AutoMapper.Mapper.Map(item, menuItemComponent);
                    // Every junction row is added. A Component is added only when its lookup finds
                    // a record, so Components can be shorter than MenuItemComponents.
                    dest.MenuItemComponents.Add(menuItemComponent);

                    // Get Component for MenuItemComponent
                    var component = cDal.SelectRecordById(item.ComponentId);
                    if (component != null)
                    {
                        var c = AutoMapper.Mapper.Map<Component, Dto.Component>(component);
                        // IsDefault is taken from the junction row item, not from the component
                        // record.
                        c.IsDefault = item.IsDefault;

                        // Get Rules for Component
                        c.Rules = new System.Collections.Generic.List<Dto.Rule>();
                        // Rules are selected by the component's category and this menu item.
                        // Components in the same category therefore get the same rule set, each
                        // through a separate query.
                        foreach (var rule in cRDal.SelectComponentRules(component.ComponentCategoryId, source.MenuItemId))
                        {
                            var r = AutoMapper.Mapper.Map<Rule, Dto.Rule>(rule);
                            c.Rules.Add(r);
                        }

                        dest.Components.Add(c);
                    }
                }
            }

            if (source.MenuItemComponentCategoryRules != null && source.MenuItemComponentCategoryRules.Count > 0)
            {
                dest.MenuItemComponentCategoryRules = new System.Collections.Generic.List<Dto.MenuItemComponentCategoryRule>();
                CollectionCopy(source.MenuItemComponentCategoryRules, dest.MenuItemComponentCategoryRules);
            }

            if (source.MenuItemMediaItems != null && source.MenuItemMediaItems.Count > 0)
            {
                dest.MenuItemMediaItems = new System.Collections.Generic.List<DTO.MediaLibrary.MenuItemMediaItem>();
                CollectionCopy(source.MenuItemMediaItems, dest.MenuItemMediaItems);
            }

            return dest;
        }

        /// <summary>
        /// Creates a new MenuItemDal for each check and delegates the membership test to it.
        /// </summary>
        private static bool IsMenuItemMemberOfMenu(Guid menuId, Guid menuItemId)
        {
            var dataMgr = new MenuItemDal();
            return dataMgr.IsMenuItemMemberOfMenu(menuId, menuItemId);
        }
    }
}
