/*
 * Registers AutoMapper maps from DAL entities to DTO.Entities types with the same names. Most maps
 * copy members whose names match. A few maps filter child collections so that each parent carries
 * only the rows that belong to it. When a parent is mapped, its nested members and collections are
 * mapped through the other maps in this profile. This means the filters also apply when a
 * Component, MenuItem or serving option is reached through another entity.
 */
namespace Renrotec.Reporting.Domain.Model {
    using System.Linq;
    using AutoMapper;

    /// <summary>
    /// Has no state. All of its work happens in Configure, which AutoMapper calls when the profile
    /// is added to a configuration.
    /// </summary>
    internal class ReportAggregateProfile : Profile {
        protected override void Configure() {
            CreateMap<DAL.AdjustmentReason, DTO.Entities.AdjustmentReason>();
            CreateMap<DAL.AdjustmentType, DTO.Entities.AdjustmentType>();
            CreateMap<DAL.ApplicationConfiguration, DTO.Entities.ApplicationConfiguration>();
            CreateMap<DAL.ApplicationConfigurationApplicationMessage, DTO.Entities.ApplicationConfigurationApplicationMessage>();
            CreateMap<DAL.ApplicationMessage, DTO.Entities.ApplicationMessage>();
            CreateMap<DAL.ApplicationType, DTO.Entities.ApplicationType>();
            CreateMap<DAL.Area, DTO.Entities.Area>();
            CreateMap<DAL.AreaDayPartMenu, DTO.Entities.AreaDayPartMenu>();
            CreateMap<DAL.AreaRole, DTO.Entities.AreaRole>();
            CreateMap<DAL.AreaSite, DTO.Entities.AreaSite>();
            // Keeps only the serving options and pricing junctions whose ComponentId equals this
            // component's id. For example, a junction row for another component is dropped even if
            // it is in the source collection.
            CreateMap<DAL.Component, DTO.Entities.Component>()
                .ForMember(d => d.MenuItemComponentServingOptions, opt => opt.MapFrom(s => s.MenuItemComponentServingOptions.Where(micso => micso.ComponentId == s.ComponentId)))
                .ForMember(d => d.PricingLevelJunctions, opt => opt.MapFrom(s => s.PricingLevelJunctions.Where(plj => plj.ComponentId == s.ComponentId)));
            // MenuItemComponentCategoryRules is skipped, so the destination keeps whatever value
            // it gets from its own construction.
            CreateMap<DAL.ComponentCategory, DTO.Entities.ComponentCategory>()
                .ForMember(d => d.MenuItemComponentCategoryRules, opt => { opt.Ignore(); });
            CreateMap<DAL.ComponentCategoryMediaItem, DTO.Entities.ComponentCategoryMediaItem>();
            CreateMap<DAL.ComponentCategoryTag, DTO.Entities.ComponentCategoryTag>();
            CreateMap<DAL.ComponentMediaItem, DTO.Entities.ComponentMediaItem>();
            CreateMap<DAL.Course, DTO.Entities.Course>();
            CreateMap<DAL.DayPart, DTO.Entities.DayPart>();
            CreateMap<DAL.Device, DTO.Entities.Device>();
            CreateMap<DAL.DeviceConfiguration, DTO.Entities.DeviceConfiguration>();
            CreateMap<DAL.DeviceEventType, DTO.Entities.DeviceEventType>();
            CreateMap<DAL.DeviceNic, DTO.Entities.DeviceNic>();
            CreateMap<DAL.EventType, DTO.Entities.EventType>();
            CreateMap<DAL.ExpediteReason, DTO.Entities.ExpediteReason>();
            CreateMap<DAL.Function, DTO.Entities.Function>();
            CreateMap<DAL.Job, DTO.Entities.Job>();
            CreateMap<DAL.KitchenDisplayMode, DTO.Entities.KitchenDisplayMode>();
            CreateMap<DAL.ListenerType, DTO.Entities.ListenerType>();
            CreateMap<DAL.Location, DTO.Entities.Location>();
            CreateMap<DAL.LocationOrderType, DTO.Entities.LocationOrderType>();
            CreateMap<DAL.LocationPrinter, DTO.Entities.LocationPrinter>();
            CreateMap<DAL.MediaDisplayType, DTO.Entities.MediaDisplayType>();
            CreateMap<DAL.MediaItem, DTO.Entities.MediaItem>();
            CreateMap<DAL.MediaItemPresentationType, DTO.Entities.MediaItemPresentationType>();
            CreateMap<DAL.MediaType, DTO.Entities.MediaType>();
            CreateMap<DAL.Menu, DTO.Entities.Menu>();
            // Each child collection is reduced to rows whose MenuItemId equals this item's id.
            CreateMap<DAL.MenuItem, DTO.Entities.MenuItem>()
                .ForMember(d => d.MenuItemComponents, opt => opt.MapFrom(s => s.MenuItemComponents.Where(mic => mic.MenuItemId == s.MenuItemId)))
                .ForMember(d => d.MenuItemComponentServingOptions, opt => opt.MapFrom(s => s.MenuItemComponentServingOptions.Where(micso => micso.MenuItemId == s.MenuItemId)))
                .ForMember(d => d.PricingLevelJunctions, opt => opt.MapFrom(s => s.PricingLevelJunctions.Where(plj => (plj.MenuItemId == s.MenuItemId && plj.MenuItemComponentServingOptionId == null))));
            CreateMap<DAL.MenuItemCategory, DTO.Entities.MenuItemCategory>();
            CreateMap<DAL.MenuItemCategoryItem, DTO.Entities.MenuItemCategoryItem>();
            CreateMap<DAL.MenuItemCategoryMediaItem, DTO.Entities.MenuItemCategoryMediaItem>();
            CreateMap<DAL.MenuItemCategoryTag, DTO.Entities.MenuItemCategoryTag>();
            CreateMap<DAL.MenuItemComponent, DTO.Entities.MenuItemComponent>();
            CreateMap<DAL.MenuItemComponentCategoryRule, DTO.Entities.MenuItemComponentCategoryRule>();
            // Keeps a pricing junction when it matches this option's menu item or this option's
            // component, and also has exactly this option's serving-option id. A junction for
            // another serving option of the same menu item fails the second test and is dropped.
            CreateMap<DAL.MenuItemComponentServingOption, DTO.Entities.MenuItemComponentServingOption>()
                .ForMember(d => d.PricingLevelJunctions, opt => opt.MapFrom(s => s.PricingLevelJunctions.Where(plj => ((plj.MenuItemId == s.MenuItemId || plj.ComponentId == s.ComponentId) && plj.MenuItemComponentServingOptionId == s.MenuItemComponentServingOptionId))));
            CreateMap<DAL.MenuItemMediaItem, DTO.Entities.MenuItemMediaItem>();
            CreateMap<DAL.MenuItemPrepCategory, DTO.Entities.MenuItemPrepCategory>();
            CreateMap<DAL.MenuItemType, DTO.Entities.MenuItemType>();
            CreateMap<DAL.MenuMediaItem, DTO.Entities.MenuMediaItem>();
            CreateMap<DAL.MenuMenuCategory, DTO.Entities.MenuMenuCategory>();
            CreateMap<DAL.MessageType, DTO.Entities.MessageType>();
            CreateMap<DAL.Mode, DTO.Entities.Mode>();
            CreateMap<DAL.OrderType, DTO.Entities.OrderType>();
            CreateMap<DAL.PaymentOption, DTO.Entities.PaymentOption>();
            CreateMap<DAL.PaymentOptionType, DTO.Entities.PaymentOptionType>();
            CreateMap<DAL.Permission, DTO.Entities.Permission>();
            CreateMap<DAL.PrepCategory, DTO.Entities.PrepCategory>();
            CreateMap<DAL.PricedObjectExternalCode, DTO.Entities.PricedObjectExternalCode>();
            CreateMap<DAL.PricingLevel, DTO.Entities.PricingLevel>();
            // Junction rows that pass the filters above are converted one by one through this
            // plain map.
            CreateMap<DAL.PricingLevelJunction, DTO.Entities.PricingLevelJunction>();
            CreateMap<DAL.Printer, DTO.Entities.Printer>();
            CreateMap<DAL.PrinterModel, DTO.Entities.PrinterModel>();
            CreateMap<DAL.Role, DTO.Entities.Role>();
            CreateMap<DAL.RolePermission, DTO.Entities.RolePermission>();
            CreateMap<DAL.Rule, DTO.Entities.Rule>();
            CreateMap<DAL.ReportingCategoryItem, DTO.Entities.ReportingCategoryItem>();
            CreateMap<DAL.ReportingSalesCategoryItem, DTO.Entities.ReportingSalesCategoryItem>();
            CreateMap<DAL.SalesCategory, DTO.Entities.SalesCategory>();
            CreateMap<DAL.ServingOption, DTO.Entities.ServingOption>();
            CreateMap<DAL.ServingOptionCategory, DTO.Entities.ServingOptionCategory>();
            CreateMap<DAL.ServingOptionCategoryMediaItem, DTO.Entities.ServingOptionCategoryMediaItem>();
            CreateMap<DAL.ServingOptionCategoryTag, DTO.Entities.ServingOptionCategoryTag>();
            CreateMap<DAL.Site, DTO.Entities.Site>();
            CreateMap<DAL.SiteHour, DTO.Entities.SiteHour>();
            CreateMap<DAL.SystemSetting, DTO.Entities.SystemSetting>();
            CreateMap<DAL.TaxCategory, DTO.Entities.TaxCategory>();
            CreateMap<DAL.TaxRate, DTO.Entities.TaxRate>();
            CreateMap<DAL.Topic, DTO.Entities.Topic>();
            // User, UserJobRate and UserRole map by name only, so a new destination member needs a
            // same-named source member or its own ForMember rule.
            CreateMap<DAL.User, DTO.Entities.User>();
            CreateMap<DAL.UserJobRate, DTO.Entities.UserJobRate>();
            CreateMap<DAL.UserRole, DTO.Entities.UserRole>();
        }
    }
}
