/*
 * Registers every conversion from data-access entities and view models into the RENROTEC
 * integration DTOs, using AutoMapper's static Mapper configuration. CreateMaps must run once
 * before any Mapper.Map call that uses these pairs, because Map relies on the registrations made
 * here. The first region targets the Configuration, MenuItems and Pricing DTOs; the second region
 * targets the MenuCache Composite DTOs, where one source entity often maps to both a full type and
 * a Collapsed* type. Custom resolvers flatten join tables, wrap media lists and substitute
 * defaults for nulls; plain maps copy members with matching names.
 */
using System;
using Melvavel.RenrotecAdapter_v_1_0.ObjectRelationalMapper.Resolvers;
using AutoMapper;
using MELVAVEL.DAL.Models;
using System.Linq;
using MELVAVEL.DAL.Models.Games;
using MELVAVEL.DAL.Models.Media;
using MELVAVEL.DAL.ViewModels;
using RENROTEC = Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO;
namespace Melvavel.RenrotecAdapter_v_1_0.ObjectRelationalMapper
{
    /// <summary>
    /// Factory class used to generate and run maps on startup.
    /// </summary>
    public static class AutoMapperFactory
    {
        /// <summary>
        /// Creates the maps.
        /// </summary>
        public static void CreateMaps()
        {
            ///Mapper created to deal with TimeSpan to datetime conversion.
            Mapper.CreateMap<TimeSpan, DateTime>().ConvertUsing(new TimeSpanConverter());
            // Type converters apply to the whole configuration, so any TimeSpan source member that
            // meets a DateTime or string destination member is converted here, unless that member
            // is given its own MapFrom or resolver.
            Mapper.CreateMap<TimeSpan, string>().ConvertUsing(new TimeSpanToStringConverter());


            #region ORM to RENROTEC Integration DTO

            // A Site becomes the configuration DTO. Each CollapseJoinTableResolver takes a
            // selector for the join collection and a navigation property name as a plain string.
            // Renaming that property on the join entity (for example Device on SiteDevice) is not
            // tracked by the compiler and must be matched by hand. Missing kitchen times become an
            // empty string rather than null.
            Mapper.CreateMap<Site, RENROTEC.Configuration.Site>()
                .ForMember(t => t.SystemSettings, opt => opt.ResolveUsing(new SystemSettingsResolver()))
                .ForMember(t => t.TimeClockPrinter, opt => opt.MapFrom(t => t.TimeClockSiteSetting.PrinterId))
                .ForMember(t => t.KitchenCloseTime, opt => opt.MapFrom(t => t.KitchenCloseTime.HasValue ? t.KitchenCloseTime.Value.ToString() : String.Empty))
                .ForMember(t => t.KitchenOpenTime, opt => opt.MapFrom(t => t.KitchenOpenTime.HasValue ? t.KitchenOpenTime.Value.ToString() : String.Empty))
                .ForMember(t => t.Devices, opt => opt.ResolveUsing(new CollapseJoinTableResolver<Site, SiteDevice, Device>(t => t.SiteDevices, "Device")))
                .ForMember(t => t.Users, opt => opt.ResolveUsing(new CollapseJoinTableResolver<Site, MELVAVEL.DAL.Models.Sites.SiteUser, User>(t => t.SiteUsers, "User")))
                .ForMember(t => t.Areas, opt => opt.ResolveUsing(new CollapseJoinTableResolver<Site, AreaSite, Area>(t => t.AreaSites, "Area")));
            // This uses the Sites namespace SiteUser by full name, because the bare SiteUser name
            // would not pick out that type among the imported namespaces.
            Mapper.CreateMap<MELVAVEL.DAL.Models.Sites.SiteUser, RENROTEC.Configuration.SiteUser>();
            Mapper.CreateMap<ExpediteReason, RENROTEC.Configuration.ExpediteReason>();

            // Promo media goes through the media-specific join resolver, which reads each
            // PromoMediaItem by the string member name "MediaItem".
            Mapper.CreateMap<PromoItem, RENROTEC.Configuration.PromoItem>()
                .ForMember(t => t.MediaItems, opt => opt.ResolveUsing(new CollapseMediaJoinTableResolver<PromoItem, PromoMediaItem, PromoMediaItem>(t => t.PromoMediaItems, "MediaItem")));
            Mapper.CreateMap<PromoType, RENROTEC.Configuration.PromoType>();
            Mapper.CreateMap<PromoDisplayEventType, RENROTEC.Configuration.PromoDisplayEventType>();

            Mapper.CreateMap<PaymentOption, RENROTEC.Configuration.PaymentOption>();
            Mapper.CreateMap<PaymentOptionType, RENROTEC.Configuration.PaymentOptionType>();

            // Start and end times reach the DTO as strings built by the source value's own
            // ToString, so the text format is whatever that type produces by default.
            Mapper.CreateMap<SiteHour, RENROTEC.Configuration.SiteHour>()
                .ForMember(t => t.StartTime, opt => opt.MapFrom(f => f.StartTime.ToString()))
                .ForMember(t => t.EndTime, opt => opt.MapFrom(f => f.EndTime.ToString()));
            Mapper.CreateMap<Printer, RENROTEC.Configuration.Printer>();
            Mapper.CreateMap<PrinterModel, RENROTEC.Configuration.PrinterModel>();
            Mapper.CreateMap<LocationPrinter, RENROTEC.Configuration.LocationPrinter>();

            // Devices and order types are read through their join rows (DeviceLocations,
            // LocationOrderTypes) and flattened into direct collections on the DTO.
            Mapper.CreateMap<Location, RENROTEC.Configuration.Location>()
                .ForMember(t => t.Devices, opt => opt.ResolveUsing(new CollapseJoinTableResolver<Location, DeviceLocation, Device>(t => t.DeviceLocations, "Device")))
                .ForMember(t => t.OrderTypes, opt => opt.ResolveUsing(new CollapseJoinTableResolver<Location, LocationOrderType, OrderType>(t => t.LocationOrderTypes, "OrderType")));

            // MenuItems is ignored, so a mapped SalesCategory carries no items and leaves that
            // member at its default.
            Mapper.CreateMap<SalesCategory, RENROTEC.MenuItems.SalesCategory>()
                .ForMember(t => t.MenuItems, opt => opt.Ignore());
            Mapper.CreateMap<LocationOrderType, RENROTEC.Configuration.LocationOrderType>();
            Mapper.CreateMap<OrderType, RENROTEC.Configuration.OrderType>();

            Mapper.CreateMap<Device, RENROTEC.Configuration.Device>();
            Mapper.CreateMap<DeviceNic, RENROTEC.Configuration.DeviceNic>();
            Mapper.CreateMap<ListenerType, RENROTEC.Configuration.ListenerType>();
            Mapper.CreateMap<DeviceEventType, RENROTEC.Configuration.DeviceEventType>();
            Mapper.CreateMap<EventType, RENROTEC.Configuration.EventType>();
            Mapper.CreateMap<Topic, RENROTEC.Configuration.Topic>();

            Mapper.CreateMap<CoinDispenser, RENROTEC.Configuration.CoinDispenser>();
            Mapper.CreateMap<Scale, RENROTEC.Configuration.Scale>();
            Mapper.CreateMap<Scanner, RENROTEC.Configuration.Scanner>();
            Mapper.CreateMap<MELVAVEL.DAL.Models.Payment.PaymentDevice, RENROTEC.Configuration.PaymentDevice>();

            Mapper.CreateMap<Area, RENROTEC.Configuration.Area>();

            Mapper.CreateMap<DeviceConfiguration, RENROTEC.Configuration.DeviceConfiguration>();
            // Application messages are collapsed out of their join table by the
            // "ApplicationMessage" member name, in the same way as the Site collections.
            Mapper.CreateMap<ApplicationConfiguration, RENROTEC.Configuration.ApplicationConfiguration>()
                .ForMember(t => t.ApplicationMessages, opt => opt.ResolveUsing(new CollapseJoinTableResolver<ApplicationConfiguration, ApplicationConfigurationApplicationMessage, ApplicationMessage>(t => t.ApplicationConfigurationApplicationMessages, "ApplicationMessage")));
            Mapper.CreateMap<ApplicationType, RENROTEC.Configuration.ApplicationType>();
            Mapper.CreateMap<ApplicationMessage, RENROTEC.Configuration.ApplicationMessage>();
            Mapper.CreateMap<MessageType, RENROTEC.Configuration.MessageType>();
            // The system setting DTO is filled from a view model rather than an entity, so its
            // members match the view model's names.
            Mapper.CreateMap<SystemSettingDeployViewModel, RENROTEC.Configuration.SystemSetting>();

         
            Mapper.CreateMap<AdjustmentReason, RENROTEC.Pricing.AdjustmentReason>();
            Mapper.CreateMap<AdjustmentType, RENROTEC.Pricing.AdjustmentType>();

            // Menu media and categories come from resolvers, while AreaDayPartMenus is ignored.
            // MenuMenuCategoryResolver is passed as a type argument, so AutoMapper creates the
            // instance, while the other resolvers are passed as instances built here.
            Mapper.CreateMap<Menu, RENROTEC.MenuItems.Menu>()
                .ForMember(t => t.MediaItems, opt => opt.ResolveUsing(new CollapseMediaJoinTableResolver<Menu, MenuMediaItem, MediaItem>(t => t.MenuMediaItems, "MediaItem")))
                .ForMember(t => t.AreaDayPartMenus, opt => opt.Ignore())
                .ForMember(t => t.MenuItemCategories, m => m.ResolveUsing<MenuMenuCategoryResolver>());
            Mapper.CreateMap<MenuMenuCategory, RENROTEC.MenuItems.MenuMenuCategory>();
            // The MediaItems join resolver is given fully qualified DAL types. Menus is ignored,
            // so a category mapped here does not carry its owning menus.
            Mapper.CreateMap<MenuItemCategory, RENROTEC.MenuItems.MenuItemCategory>()
                .ForMember(t => t.MediaItems, opt => opt.ResolveUsing(new CollapseMediaJoinTableResolver<MELVAVEL.DAL.Models.MenuItemCategory, MenuItemCategoryMediaItem, MELVAVEL.DAL.Models.MediaItem>(t => t.MenuItemCategoryMediaItems, "MediaItem")))
                .ForMember(t => t.Menus, m => m.Ignore());
            Mapper.CreateMap<MenuItemCategoryTag, RENROTEC.MenuItems.MenuItemCategoryTag>()
                .ForMember(t => t.MenuItemCategories, opt => opt.Ignore());
            // Prep categories are flattened from MenuItemPrepCategories, and media is collapsed
            // with the DTO MediaItem as the item type argument. MenuCategories is left unmapped.
            Mapper.CreateMap<MenuItem, RENROTEC.MenuItems.MenuItem>()
                .ForMember(t => t.PrepCategories, opt => opt.ResolveUsing(new CollapseJoinTableResolver<MenuItem, MenuItemPrepCategory, PrepCategory>(t => t.MenuItemPrepCategories, "PrepCategory")))
                .ForMember(t => t.MediaItems, opt => opt.ResolveUsing(new CollapseMediaJoinTableResolver<MenuItem, MenuItemMediaItem, RENROTEC.MenuItems.MediaItem>(t => t.MenuItemMediaItems, "MediaItem")))
                .ForMember(t => t.MenuCategories, opt => opt.Ignore());
            Mapper.CreateMap<MenuItemComponentCategoryRule, RENROTEC.MenuItems.MenuItemComponentCategoryRule>();
            Mapper.CreateMap<MenuItemType, RENROTEC.MenuItems.MenuItemType>();
            // MenuItem is ignored on each component row, so a component mapped on its own carries
            // no item.
            Mapper.CreateMap<MenuItemComponent, RENROTEC.MenuItems.MenuItemComponent>()
                .ForMember(t => t.MenuItem, opt => opt.Ignore());
            Mapper.CreateMap<MenuItemComponentServingOption, RENROTEC.MenuItems.MenuItemComponentServingOption>();
            Mapper.CreateMap<Component, RENROTEC.MenuItems.Component>()
                .ForMember(t => t.MediaItems, opt => opt.ResolveUsing(new CollapseMediaJoinTableResolver<Component, ComponentMediaItem, RENROTEC.MenuItems.MediaItem>(t => t.ComponentMediaItems, "MediaItem")));
            Mapper.CreateMap<ComponentCategory, RENROTEC.MenuItems.ComponentCategory>()
                .ForMember(t => t.MediaItems, opt => opt.ResolveUsing(new CollapseMediaJoinTableResolver<ComponentCategory, ComponentCategoryMediaItem, RENROTEC.MenuItems.MediaItem>(t => t.ComponentCategoryMediaItems, "MediaItem")))
                .ForMember(t => t.Components, opt => opt.Ignore());
            Mapper.CreateMap<ComponentCategoryTag, RENROTEC.MenuItems.ComponentCategoryTag>()
                .ForMember(t => t.ComponentCategories, opt => opt.Ignore());

            Mapper.CreateMap<Rule, RENROTEC.MenuItems.Rule>();
            // This pair is also declared a few lines above without options; this declaration
            // ignores Component and MenuItem on the serving option DTO.
            Mapper.CreateMap<MenuItemComponentServingOption, RENROTEC.MenuItems.MenuItemComponentServingOption>()
                .ForMember(t => t.Component, opt => opt.Ignore())
                .ForMember(t => t.MenuItem, opt => opt.Ignore());
            Mapper.CreateMap<ServingOption, RENROTEC.MenuItems.ServingOption>();
            Mapper.CreateMap<ServingOptionCategory, RENROTEC.MenuItems.ServingOptionCategory>()
                .ForMember(t => t.ServingOptions, opt => opt.Ignore());
            Mapper.CreateMap<PrepCategory, RENROTEC.MenuItems.PrepCategory>()
                .ForMember(t => t.MenuItems, opt => opt.Ignore());
            Mapper.CreateMap<Course, RENROTEC.MenuItems.Course>()
                .ForMember(t => t.PrepCategories, opt => opt.Ignore());
            Mapper.CreateMap<ServingOptionCategoryTag, RENROTEC.MenuItems.ServingOptionCategoryTag>()
                .ForMember(t => t.ServingOptionCategories, opt => opt.Ignore());

            Mapper.CreateMap<DayPart, RENROTEC.Configuration.DayPart>()
                .ForMember(t => t.StartTime, opt => opt.MapFrom(f => f.StartTime.ToString()))
                .ForMember(t => t.EndTime, opt => opt.MapFrom(f => f.EndTime.ToString()))
                .ForMember(t => t.AreaDayPartMenus, opt => opt.Ignore());
            Mapper.CreateMap<AreaDayPartMenu, RENROTEC.MenuItems.AreaDayPartMenu>()
                .ForMember(t => t.Area, opt => opt.Ignore());

            // The Qualifier to composite Qualifier pair is declared here and again just below;
            // each declaration configures one resolver-backed member, MenuItemIds here and
            // IsForQualificationOnly below.
            Mapper.CreateMap<Qualifier, RENROTEC.MenuCache.Composite.Qualifier>()
                .ForMember(d => d.MenuItemIds, o => o.ResolveUsing<QualifierMenuItemIdResolver>());
            Mapper.CreateMap<Qualifier, RENROTEC.MenuCache.Composite.Qualifier>()
                .ForMember(d => d.IsForQualificationOnly, o => o.ResolveUsing<QualifierIsForQualificationOnlyResolver>());

            // Every navigation member on the junction DTO is ignored, so only its scalar members,
            // such as the ids, are copied by name.
            Mapper.CreateMap<PricingLevelJunction, RENROTEC.Pricing.PricingLevelJunction>()
                .ForMember(t => t.Component, opt => opt.Ignore())
                .ForMember(t => t.Menu, opt => opt.Ignore())
                .ForMember(t => t.MenuItemComponent, opt => opt.Ignore())
                .ForMember(t => t.MenuItem, opt => opt.Ignore())
                .ForMember(t => t.MenuItemComponentServingOption, opt => opt.Ignore());
            Mapper.CreateMap<PricingLevel, RENROTEC.Pricing.PricingLevel>();

            // Override junctions follow the same rule as pricing level junctions: all navigation
            // members are left out and only the matching scalar members carry over.
            Mapper.CreateMap<PricingOverrideJunction, RENROTEC.Pricing.PricingOverrideJunction>()
                .ForMember(t => t.Component, opt => opt.Ignore())
                .ForMember(t => t.Menu, opt => opt.Ignore())
                .ForMember(t => t.MenuItem, opt => opt.Ignore())
                .ForMember(t => t.MenuItemComponent, opt => opt.Ignore())
                .ForMember(t => t.MenuItemComponentServingOption, opt => opt.Ignore());

            // PricingOverrideJunctions is ignored, so an override DTO from this map has no
            // junction list.
            Mapper.CreateMap<PricingOverride, RENROTEC.Pricing.PricingOverride>()
                .ForMember(t => t.PricingOverrideJunctions, opt => opt.Ignore());

            Mapper.CreateMap<TaxCategory, RENROTEC.Pricing.TaxCategory>()
                .ForMember(t => t.PricingLevels, opt => opt.Ignore());
            Mapper.CreateMap<TaxRate, RENROTEC.Pricing.TaxRate>()
                .ForMember(t => t.TaxCategories, opt => opt.Ignore());

            Mapper.CreateMap<AreaRole, RENROTEC.Configuration.AreaRole>();
            // The member names are crossed over: destination UserName takes the source Nickname,
            // and the source UserName lands in UserName2. Nickname is also copied explicitly.
            // Permissions are flattened from UserPermissions by the "Permission" member name.
            Mapper.CreateMap<User, RENROTEC.Configuration.User>()
                .ForMember(t => t.UserName, opt => opt.MapFrom(s => s.Nickname))
                .ForMember(t => t.UserName2, opt => opt.MapFrom(s => s.UserName))
                .ForMember(t => t.Nickname, opt => opt.MapFrom(s => s.Nickname))
                .ForMember(t => t.Permissions, opt => opt.ResolveUsing(new CollapseJoinTableResolver<User, UserPermission, Permission>(t => t.UserPermissions, "Permission")));
            Mapper.CreateMap<Permission, RENROTEC.Configuration.Permission>()
                .ForMember(t => t.Users, opt => opt.Ignore())
                .ForMember(t => t.Roles, opt => opt.Ignore());
            Mapper.CreateMap<Role, RENROTEC.Configuration.Role>()
                .ForMember(t => t.Permissions, opt => opt.ResolveUsing(new CollapseJoinTableResolver<Role, RolePermission, Permission>(t => t.RolePermissions, "Permission")))
                .ForMember(t => t.Users, opt => opt.Ignore());
            Mapper.CreateMap<UserRole, RENROTEC.Configuration.UserRole>();
            Mapper.CreateMap<Job, RENROTEC.Configuration.Job>();
            // The single source Job is mapped into the destination Jobs member, so AutoMapper has
            // to convert a single Job into whatever type Jobs is declared as.
            Mapper.CreateMap<UserJobRate, RENROTEC.Configuration.UserJobRate>()
                .ForMember(d => d.Jobs, opt => opt.MapFrom(s => s.Job));

            // Binary content (MediaData, Thumbnail) and the MenuItems back-list are ignored.
            // MediaFileTypeId is flattened from the related MediaType, so that navigation must be
            // loaded when this map runs.
            Mapper.CreateMap<MediaItem, RENROTEC.MenuItems.MediaItem>()
                .ForMember(t => t.MediaData, opt => opt.Ignore())
                .ForMember(d => d.MediaFileTypeId, opt => opt.MapFrom(s => s.MediaType.MediaTypeId))
                .ForMember(t => t.Thumbnail, opt => opt.Ignore())
                .ForMember(t => t.MenuItems, opt => opt.Ignore());
            Mapper.CreateMap<MediaDisplayType, RENROTEC.MenuItems.MediaDisplayType>();
            // The id member is named differently on each side, so MediaShowItemId is mapped by
            // hand into MediaShowMediaItemId; every other member is matched by name.
            Mapper.CreateMap<MediaShowItem, RENROTEC.MenuItems.MediaShowMediaItem>().ForMember(d => d.MediaShowMediaItemId, opt => opt.MapFrom(s => s.MediaShowItemId));
            #endregion

            #region ORM to RENROTEC Menu Cache Composite DTO

            // KitchenDisplayMode is sent as its EnumName text, not as an object, so the composite
            // Area holds a string read from the related KitchenDisplayMode.
            Mapper.CreateMap<Area, RENROTEC.MenuCache.Composite.Area>()
                .ForMember(d => d.KitchenDisplayMode, opt => opt.MapFrom(s => s.KitchenDisplayMode.EnumName));
            Mapper.CreateMap<AreaDayPartMenu, RENROTEC.MenuCache.Composite.AreaDayPartMenu>();

            // FromMember hands the resolver the named source collection instead of the whole
            // Component. Pricing levels are collapsed from the junction rows, and media join rows
            // are wrapped into a ComponentMediaItems container of CollapsedMediaItem.
            Mapper.CreateMap<Component, RENROTEC.MenuCache.Composite.Component>()
                .ForMember(d => d.PricingLevels, opt => opt.ResolveUsing(new CollapsePricingLevelJunctions()).FromMember(s => s.PricingLevelJunctions))
                .ForMember(d => d.ComponentMediaItems, opt => opt.ResolveUsing(new MenuCacheExpandResolver<RENROTEC.MenuCache.Composite.ComponentMediaItems, ComponentMediaItem, RENROTEC.MenuCache.Composite.CollapsedMediaItem>()).FromMember(s => s.ComponentMediaItems));
            // Component has both a full and a collapsed composite map; the destination type asked
            // for in the Map call decides which one runs.
            Mapper.CreateMap<Component, RENROTEC.MenuCache.Composite.CollapsedComponent>();

            Mapper.CreateMap<ComponentMediaItem, RENROTEC.MenuCache.Composite.CollapsedMediaItem>()
                .ForMember(d => d.MediaDisplayType, opt => opt.MapFrom(s => s.MediaItemPresentationType.MediaDisplayType.Name));

            Mapper.CreateMap<ComponentCategory, RENROTEC.MenuCache.Composite.CollapsedComponentCategory>();
            // Null placement counts become 0 and a null splittable flag becomes false, so
            // consumers of the composite never see null for either. Media rows are wrapped the
            // same way as for Component.
            Mapper.CreateMap<ComponentCategory, RENROTEC.MenuCache.Composite.ComponentCategory>()
                .ForMember(d => d.NumberOfPlacements, opt => opt.NullSubstitute(0))
                .ForMember(d => d.IsSplittable, opt => opt.NullSubstitute(false))
                .ForMember(d => d.ComponentCategoryMediaItems, opt => opt.ResolveUsing(new MenuCacheExpandResolver<RENROTEC.MenuCache.Composite.ComponentCategoryMediaItems, ComponentCategoryMediaItem, RENROTEC.MenuCache.Composite.CollapsedMediaItem>()).FromMember(s => s.ComponentCategoryMediaItems));
            Mapper.CreateMap<ComponentCategoryMediaItem, RENROTEC.MenuCache.Composite.CollapsedMediaItem>()
                .ForMember(d => d.MediaDisplayType, opt => opt.MapFrom(s => s.MediaItemPresentationType.MediaDisplayType.Name));
            Mapper.CreateMap<ComponentCategoryTag, RENROTEC.MenuCache.Composite.ComponentCategoryTag>();
            Mapper.CreateMap<ComponentCategoryTag, RENROTEC.MenuCache.Composite.CollapsedComponentCategoryTag>();

            // Course is mapped to the WinApi composite namespace by its global name instead of
            // through the RENROTEC alias used elsewhere.
            Mapper.CreateMap<Course, global::Renrotec.WinApi.DTO.MenuCache.Composite.Course>();

            Mapper.CreateMap<ConvenienceCenterCategory, RENROTEC.MenuCache.Composite.ConvenienceCenterCategory>();
            Mapper.CreateMap<ConvenienceCenterCategoryMenuItem, RENROTEC.MenuCache.Composite.ConvenienceCenterCategoryMenuItem>();
            // The date resolver receives DateTime.MinValue for starts and DateTime.MaxValue for
            // ends, the widest bounds DateTime has. DaysOfWeek is produced by DOWResolver from the
            // DOW member.
            Mapper.CreateMap<DayPart, RENROTEC.MenuCache.Composite.DayPart>()
                .ForMember(d => d.StartDate, opt => opt.ResolveUsing(new NullableDateTimeResolver(DateTime.MinValue)).FromMember(s => s.StartDate))
                .ForMember(d => d.EndDate, opt => opt.ResolveUsing(new NullableDateTimeResolver(DateTime.MaxValue)).FromMember(s => s.EndDate))
                .ForMember(d => d.DaysOfWeek, opt => opt.ResolveUsing<DOWResolver>().FromMember(src => src.DOW));
            Mapper.CreateMap<DayPart, RENROTEC.MenuCache.Composite.CollapsedDayPart>();

            // ReverseMap also registers the composite Game back into the DAL Game, so the mapping
            // works in both directions.
            Mapper.CreateMap<Game, RENROTEC.MenuCache.Composite.Game>().ReverseMap();

            // Only FontName needs a hand mapping, from the view model's Font; the other Interface*
            // view model maps below match their members by name.
            Mapper.CreateMap<UIFontSettingViewModel, RENROTEC.MenuCache.Composite.InterfaceFont>().ForMember(d => d.FontName, opt => opt.MapFrom(s => s.Font));
            Mapper.CreateMap<UIColorSettingViewModel, RENROTEC.MenuCache.Composite.InterfaceColor>();
            Mapper.CreateMap<UIMediaSettingViewModel, RENROTEC.MenuCache.Composite.InterfaceMediaItem>();
            Mapper.CreateMap<UIMarginSettingViewModel, RENROTEC.MenuCache.Composite.InterfaceMargin>();
            Mapper.CreateMap<UIDimensionSettingViewModel, RENROTEC.MenuCache.Composite.InterfaceDimension>();
            Mapper.CreateMap<MediaShowItem,RENROTEC.MenuCache.Composite.MediaShowMediaItem>();

            // DefaultPrinterId is the PrinterId of the first LocationPrinters entry in enumeration
            // order, or Guid.Empty when there are none. For example, a location with no printers
            // yields Guid.Empty. Operation mode and order type are resolved from their id members,
            // and AllowedOrderTypes from the LocationOrderTypes join rows.
            Mapper.CreateMap<Location, RENROTEC.MenuCache.Composite.Location>()
                .ForMember(d => d.IsTraining, opt => opt.MapFrom(s => s.TrainingOnly))
                .ForMember(d => d.DefaultPrinterId, opt => opt.MapFrom(s => s.LocationPrinters.Any() ? s.LocationPrinters.First().PrinterId : Guid.Empty))
                .ForMember(d => d.DefaultOperationMode, opt => opt.ResolveUsing(new OperationModeResolver()).FromMember(s => s.DefaultOperationModeId))
                .ForMember(d => d.DefaultOrderType, opt => opt.ResolveUsing(new LocationOrderTypeResolver()).FromMember(s => s.DefaultOrderTypeId))
                .ForMember(d => d.AllowedOrderTypes, opt => opt.ResolveUsing(new OrderTypesResolver()).FromMember(s => s.LocationOrderTypes));

            Mapper.CreateMap<MediaItem, RENROTEC.MenuCache.Composite.CollapsedMediaItem>();

            Mapper.CreateMap<Menu, RENROTEC.MenuCache.Composite.CollapsedMediaItem>();
            // Only the media list needs a resolver. MenuMediaItems join rows are wrapped in a
            // MenuMediaItems container holding one CollapsedMediaItem per row.
            Mapper.CreateMap<Menu, RENROTEC.MenuCache.Composite.Menu>()
                .ForMember(d => d.MenuMediaItems, opt => opt.ResolveUsing(new MenuCacheExpandResolver<RENROTEC.MenuCache.Composite.MenuMediaItems, MenuMediaItem, RENROTEC.MenuCache.Composite.CollapsedMediaItem>()).FromMember(s => s.MenuMediaItems));
            Mapper.CreateMap<Menu, RENROTEC.MenuCache.Composite.CollapsedMenu>();
            // The collapsed menu definition carries its categories by wrapping each
            // MenuMenuCategory row in a MenuMenuCategoryContainer through the expand resolver.
            Mapper.CreateMap<Menu, RENROTEC.MenuCache.Composite.CollapsedMenuDefinition>()
                .ForMember(d => d.MenuMenuCategories, opt => opt.ResolveUsing(new MenuCacheExpandResolver<RENROTEC.MenuCache.Composite.MenuMenuCategories, MenuMenuCategory, RENROTEC.MenuCache.Composite.MenuMenuCategoryContainer>()).FromMember(s => s.MenuMenuCategories));
            
            Mapper.CreateMap<MenuMediaItem, RENROTEC.MenuCache.Composite.CollapsedMediaItem>()
                .ForMember(d => d.MediaDisplayType, opt => opt.MapFrom(s => s.MediaItemPresentationType.MediaDisplayType.Name));

            // PricingLevels gets only the junctions that belong to this item and name neither a
            // component nor a serving option. For example, a junction with MenuItemComponentId set
            // is left out here, because it prices a component rather than the item itself.
            // CourseId is the CourseId of the first prep category with a non-null PrepCategory and
            // the same MenuItemId, or the default value when none matches. A null RefillPrice
            // becomes 0.
            Mapper.CreateMap<MenuItem, RENROTEC.MenuCache.Composite.MenuItem>()
                .ForMember(d => d.Type, opt => opt.ResolveUsing(new MenuItemTypeResolver()).FromMember(s => s.MenuItemType))
                .ForMember(d => d.RefillPrice, opt => opt.NullSubstitute(0))
                .ForMember(d => d.PricingLevels,
                           opt => opt.ResolveUsing(new CollapsePricingLevelJunctions()).FromMember(src =>
                               src.PricingLevelJunctions.Where(
                                   plj =>
                                   plj.MenuItemId == src.MenuItemId && !plj.MenuItemComponentId.HasValue && !plj.MenuItemComponentServingOptionId.HasValue)))
                .ForMember(d => d.Components, opt => opt.ResolveUsing(new CollapseMenuItemComponent()))
                .ForMember(d => d.RelatedMenuItems, opt => opt.ResolveUsing(new RelatedMenuItems()))
                .ForMember(
                    d => d.CourseId,
                    opt =>
                        opt.MapFrom(
                            s =>
                                s.MenuItemPrepCategories.Where(pc => pc.MenuItemId == s.MenuItemId && pc.PrepCategory != null)
                                    .Select(pc => pc.PrepCategory.CourseId)
                                    .FirstOrDefault()))
                .ForMember(d => d.MenuItemMediaItems, opt => opt.ResolveUsing(new MenuCacheExpandResolver<RENROTEC.MenuCache.Composite.MenuItemMediaItems, MenuItemMediaItem, RENROTEC.MenuCache.Composite.CollapsedMediaItem>()).FromMember(s => s.MenuItemMediaItems))
                .ForMember(d => d.ComboQualifierIds, o => o.ResolveUsing<MenuItemQualifierIdResolver>())
                .ForMember(d => d.ApplyAsMenuItemDiscounts, o => o.ResolveUsing<ComboApplyAsMenuItemDiscountsResolver>())
                .ForMember(d => d.IsWalkThroughComboEnabled, o => o.ResolveUsing<IsWalkThroughComboEnabledResolver>());

            Mapper.CreateMap<MenuItemComponentServingOption, RENROTEC.MenuCache.Composite.CollapsedServingOption>();
            // The collapsed item and the collapsed ordered item both copy serving options
            // explicitly, which uses the MenuItemComponentServingOption to CollapsedServingOption
            // map.
            Mapper.CreateMap<MenuItem, RENROTEC.MenuCache.Composite.CollapsedMenuItem>()
                .ForMember(d => d.MenuItemComponentServingOptions, opt => opt.MapFrom(s => s.MenuItemComponentServingOptions));
            Mapper.CreateMap<MenuItem, RENROTEC.MenuCache.Composite.CollapsedOrderedMenuItem>()
                .ForMember(d => d.MenuItemComponentServingOptions, opt => opt.MapFrom(s => s.MenuItemComponentServingOptions));
            Mapper.CreateMap<MenuItemComponent, RENROTEC.MenuCache.Composite.CollapsedComponent>();
            // FromMember(s => s) passes the whole serving option row to MICSOResolver, which
            // builds the ServingOption member from it.
            Mapper.CreateMap<MenuItemComponentServingOption, RENROTEC.MenuCache.Composite.MenuItemComponentServingOption>()
                .ForMember(d => d.ServingOption, opt => opt.ResolveUsing(new MICSOResolver()).FromMember(s => s));
            Mapper.CreateMap<MenuItemMediaItem, RENROTEC.MenuCache.Composite.CollapsedMediaItem>()
                .ForMember(d => d.MediaDisplayType, opt => opt.MapFrom(s => s.MediaItemPresentationType.MediaDisplayType.Name));

            Mapper.CreateMap<MenuItemCategory, RENROTEC.MenuCache.Composite.MenuItemCategory>()
                .ForMember(d => d.MenuItemCategoryMediaItems, opt => opt.ResolveUsing(new MenuCacheExpandResolver<RENROTEC.MenuCache.Composite.MenuItemCategoryMediaItems, MenuItemCategoryMediaItem, RENROTEC.MenuCache.Composite.CollapsedMediaItem>()).FromMember(s => s.MenuItemCategoryMediaItems));

            // The category id is mapped explicitly; the remaining collapsed members match by name.
            Mapper.CreateMap<MenuItemCategory, RENROTEC.MenuCache.Composite.CollapsedMenuItemCategory>()
                .ForMember(d => d.MenuItemCategoryId, opt => opt.MapFrom(s => s.MenuItemCategoryId));

            // Each category item row becomes a container whose MenuItem is mapped through
            // whichever map matches that member's destination type.
            Mapper.CreateMap<MenuItemCategoryItem, RENROTEC.MenuCache.Composite.CollapsedMenuItemContainer>()
           .ForMember(d => d.MenuItem, opt => opt.MapFrom(s => s.MenuItem));

            Mapper.CreateMap<MenuItemCategoryMediaItem, RENROTEC.MenuCache.Composite.CollapsedMediaItem>()
                .ForMember(d => d.MediaDisplayType, opt => opt.MapFrom(s => s.MediaItemPresentationType.MediaDisplayType.Name));
            Mapper.CreateMap<MenuItemCategoryTag, RENROTEC.MenuCache.Composite.MenuItemCategoryTag>();
            Mapper.CreateMap<MenuItemCategoryTag, RENROTEC.MenuCache.Composite.CollapsedMenuItemCategoryTag>();

            // This pair was already declared above with a MICSOResolver for ServingOption; this
            // declaration adds no member options.
            Mapper.CreateMap<MenuItemComponentServingOption, RENROTEC.MenuCache.Composite.MenuItemComponentServingOption>();
            Mapper.CreateMap<MenuMenuCategory, RENROTEC.MenuCache.Composite.MenuMenuCategoryContainer>();
            // These two payment pairs repeat the registrations from the first region, with the
            // same types and no options.
            Mapper.CreateMap<PaymentOption, RENROTEC.Configuration.PaymentOption>();
            Mapper.CreateMap<PaymentOptionType, RENROTEC.Configuration.PaymentOptionType>();

            Mapper.CreateMap<PricingLevel, RENROTEC.MenuCache.Composite.PricingLevel>();
            Mapper.CreateMap<PricingLevel, RENROTEC.MenuCache.Composite.CollapsedPricingLevel>();

            // Null dollar, percent and fixed-price adjustments become 0d, so the composite
            // override always holds numbers even when an override sets only one of them.
            Mapper.CreateMap<PricingOverride, RENROTEC.MenuCache.Composite.PricingOverride>()
                .ForMember(d => d.DollarAmountAdjustment, opt => opt.NullSubstitute(0d))
                .ForMember(d => d.PercentAdjustment, opt => opt.NullSubstitute(0d))
                .ForMember(d => d.FixedPrice, opt => opt.NullSubstitute(0d));
            Mapper.CreateMap<PricingOverride, RENROTEC.MenuCache.Composite.CollapsedPricingOverride>();

            Mapper.CreateMap<Printer, RENROTEC.MenuCache.Composite.Printer>();
            Mapper.CreateMap<Program, RENROTEC.MenuCache.Composite.Program>();

            // Null MenuItemId and MenuItemCategoryId become Guid.Empty, and the enum-backed types
            // are sent as their EnumValue. Times are formatted with the HH:mm:ss pattern, which
            // gives 24-hour hours, so 2:05:09 PM becomes "14:05:09". Dates use the same MinValue
            // and MaxValue bounds as DayPart.
            Mapper.CreateMap<PromoItem, RENROTEC.MenuCache.Composite.PromoItem>()
                .ForMember(d => d.MenuItemId, opt => opt.NullSubstitute(Guid.Empty))
                .ForMember(d => d.MenuItemCategoryId, opt => opt.NullSubstitute(Guid.Empty))
                .ForMember(d => d.PromoType, opt => opt.MapFrom(s => s.PromoType.EnumValue))
                .ForMember(d => d.StartDate, opt => opt.ResolveUsing(new NullableDateTimeResolver(DateTime.MinValue)).FromMember(s => s.StartDate))
                .ForMember(d => d.EndDate, opt => opt.ResolveUsing(new NullableDateTimeResolver(DateTime.MaxValue)).FromMember(s => s.EndDate))
                .ForMember(d => d.StartTimeString, opt => opt.MapFrom(s => s.StartTime.ToString("HH:mm:ss")))
                .ForMember(d => d.EndTimeString, opt => opt.MapFrom(s => s.EndTime.ToString("HH:mm:ss")))
                .ForMember(d => d.MediaItemId, opt => opt.ResolveUsing(new MediaItemIdResolver()).FromMember(s => s.MediaId))
            .ForMember(d => d.PromoDisplayEventType, opt => opt.MapFrom(s => s.PromoDisplayEventType.EnumValue));
            // MediaDisplayType is flattened to the display type Name through
            // MediaItemPresentationType, matching the other media join maps in this region.
            Mapper.CreateMap<PromoMediaItem, RENROTEC.MenuCache.Composite.CollapsedPromoMediaItem>()
                .ForMember(d => d.MediaDisplayType, opt => opt.MapFrom(s => s.MediaItemPresentationType.MediaDisplayType.Name));

            Mapper.CreateMap<Rule, RENROTEC.MenuCache.Composite.Rule>();
            Mapper.CreateMap<Rule, RENROTEC.MenuCache.Composite.CollapsedRule>();

            // A null percentage change to the item total becomes 0d, so consumers never receive a
            // null for it.
            Mapper.CreateMap<ServingOption, RENROTEC.MenuCache.Composite.ServingOption>()
                .ForMember(d => d.ChangeMenuItemTotalPriceByPct, opt => opt.NullSubstitute(0d));
            Mapper.CreateMap<ServingOption, RENROTEC.MenuCache.Composite.CollapsedServingOption>();
            Mapper.CreateMap<ServingOptionCategoryTag, RENROTEC.MenuCache.Composite.ServingOptionCategoryTag>();
            Mapper.CreateMap<ServingOptionCategoryTag, RENROTEC.MenuCache.Composite.CollapsedServingOptionCategoryTag>();
            Mapper.CreateMap<ServingOptionCategory, RENROTEC.MenuCache.Composite.ServingOptionCategory>();
            Mapper.CreateMap<ServingOptionCategory, RENROTEC.MenuCache.Composite.CollapsedServingOptionCategory>();

            // The collapsed user is filled only from members whose names match; none are renamed
            // as in the configuration User map.
            Mapper.CreateMap<User, RENROTEC.MenuCache.Composite.CollapsedUser>();

            // Site
            Mapper.CreateMap<Site, RENROTEC.Sites.Site>();

            // Custom Web UI
            Mapper.CreateMap<MELVAVEL.DAL.Models.AppSettings.CustomWebUIContainer, RENROTEC.CustomWebUI.CustomWebUIContainer>();
            // The UI setting maps below feed the CustomWebUI container map above, which maps its
            // members by name through these pairs.
            Mapper.CreateMap<UIColorSetting, RENROTEC.CustomWebUI.UIColorSetting>();
            Mapper.CreateMap<UIFontSetting, RENROTEC.CustomWebUI.UIFontSetting>();
            // The source type is named UIMediaSettingsDTO and the destination UIMediaSettingDTO,
            // so the pair is spelled out with both names in full.
            Mapper.CreateMap<MELVAVEL.DAL.Models.AppSettings.UIMediaSettingsDTO, RENROTEC.CustomWebUI.UIMediaSettingDTO>();

            #endregion
           
        }
       
    }
}
