/*
 * Registers, on AutoMapper's process-wide static Mapper configuration, the type maps between the
 * Renrotec.DAL entity classes and the DTO classes, plus a few DTO-to-DTO and same-type maps.
 * CreateMaps is one straight list of CreateMap calls with no branching. Many pairs are registered
 * in both directions and others only one way. Some maps hand the whole conversion to a converter
 * class; others rename, compute or skip single members. SelfMap is the helper CreateMaps uses for
 * the same-type maps. Every Mapper.Map call reads this same static configuration, so CreateMaps
 * must run before any of these types are mapped.
 */
using System;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.Models.Localizations;

namespace Renrotec.DAL.ObjectRelationalMapper
{
        /// <summary>
        /// Keeps no state of its own. Every registration goes into AutoMapper.Mapper's static
        /// configuration, so once CreateMaps has run, the maps are visible to all code in the
        /// process that calls Mapper.Map.
        /// </summary>
        public static class AutoMapperFactory
        {
            /// <summary>
            /// Runs every registration in order, with no checks or conditions. Mapper.Map finds a
            /// map by its exact source and destination types. Mapping in a direction left out here,
            /// such as the reverse of a one-way pair below, gets no map, and AutoMapper reports a
            /// missing type map at that call instead of guessing.
            /// </summary>
            public static void CreateMaps()
            {
                // Any member declared as TimeSpan on a source and as DateTime on a destination is
                // turned into a DateTime by this converter instance. Without this map, AutoMapper
                // has no conversion for that member pair. One converter object is created here and
                // reused for every such conversion.
                AutoMapper.Mapper.CreateMap<TimeSpan, DateTime>().ConvertUsing(new Renrotec.DAL.ObjectRelationalMapper.TimeSpanConverter());

                //Order Items
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.ExpediteReason, Renrotec.DAL.DTO.OrderItems.ExpediteReason>();

                //Payments
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.Payments.OnlinePayment, Renrotec.DAL.DTO.Payments.Payment>();
                // Payment option, option type and paid-out reason are registered only from entity
                // to DTO, so DTO instances of these types cannot be mapped back onto entities.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.PaymentOption, Renrotec.DAL.DTO.Payments.PaymentOption>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.PaymentOptionType, Renrotec.DAL.DTO.Payments.PaymentOptionType>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.PaidOutReason, Renrotec.DAL.DTO.Payments.PaidOutReason>();

                // device configuration
                AutoMapper.Mapper.CreateMap<DTO.Configuration.Printer, Renrotec.DAL.Printer>();
                // Printer, printer model, location printer and location user are registered in
                // both directions. Members are matched purely by name, so renaming a property on
                // only one side silently leaves it unmapped.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.Printer, DTO.Configuration.Printer>();
                AutoMapper.Mapper.CreateMap<DTO.Configuration.PrinterModel, Renrotec.DAL.PrinterModel>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.PrinterModel, Renrotec.DAL.DTO.Configuration.PrinterModel>();
                AutoMapper.Mapper.CreateMap<DTO.Configuration.LocationPrinter, Renrotec.DAL.LocationPrinter>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.LocationPrinter, DTO.Configuration.LocationPrinter>();
                AutoMapper.Mapper.CreateMap<DTO.Configuration.LocationUser, Renrotec.DAL.LocationUser>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.LocationUser, DTO.Configuration.LocationUser>();
                // Labor category goes only from entity to DTO.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.LaborCategory, DTO.Configuration.LaborCategory>();

                //Adjustment Reasons
                AutoMapper.Mapper.CreateMap<DTO.AdjustmentReason, Renrotec.DAL.AdjustmentReason>();
                // Three DTO members get their values from differently named or typed sources; all
                // the others match by name. AdjustmentType is rebuilt from the text in
                // s.AdjustmentType.EnumName with Enum.Parse, which is case-sensitive in this
                // overload. The text must therefore spell a member of DTO.AdjustmentType exactly,
                // for example "Discount" only if that member exists; a name that matches nothing
                // makes Enum.Parse throw during mapping. The reverse map above does no such
                // conversion.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.AdjustmentReason, DTO.AdjustmentReason>()
                    .ForMember(d => d.IsProgramAdjustment, opt => opt.MapFrom(s => s.IsSystemGenerated))
                    .ForMember(d => d.AdjustmentType, opt => opt.MapFrom(s => Enum.Parse(typeof(Renrotec.DAL.DTO.AdjustmentType), s.AdjustmentType.EnumName)))
                    .ForMember(d => d.MemoType, opt => opt.MapFrom(s => s.Memo));

                //Localizations
                AutoMapper.Mapper.CreateMap<AccountLanguage, Localization.AccountLanguage>();
                // Each localization pair is one-way, from the Models.Localizations type brought in
                // by the using directive to the type of the same name under Localization. No
                // localization DTO can be mapped back.
                AutoMapper.Mapper.CreateMap<AdjustmentReasonLocalization, Localization.AdjustmentReasonLocalization>();
                AutoMapper.Mapper.CreateMap<AreaLocalization, Localization.AreaLocalization>();
                AutoMapper.Mapper.CreateMap<ComponentCategoryLocalization, Localization.ComponentCategoryLocalization>();
                AutoMapper.Mapper.CreateMap<ComponentLocalization, Localization.ComponentLocalization>();
                AutoMapper.Mapper.CreateMap<ConvenienceCenterCategoryLocalization, Localization.ConvenienceCenterCategoryLocalization>();
                AutoMapper.Mapper.CreateMap<CourseLocalization, Localization.CourseLocalization>();
                AutoMapper.Mapper.CreateMap<GratuityLocalization, Localization.GratuityLocalization>();
                AutoMapper.Mapper.CreateMap<MenuItemCategoryLocalization, Localization.MenuItemCategoryLocalization>();
                AutoMapper.Mapper.CreateMap<MenuItemLocalization, Localization.MenuItemLocalization>();
                AutoMapper.Mapper.CreateMap<MenuLocalization, Localization.MenuLocalization>();
                AutoMapper.Mapper.CreateMap<PaymentOptionLocalization, Localization.PaymentOptionLocalization>();
                AutoMapper.Mapper.CreateMap<PromoItemLocalization, Localization.PromoItemLocalization>(); 
                AutoMapper.Mapper.CreateMap<ReceiptAccountSettingLocalization, Localization.ReceiptAccountSettingLocalization>(); 
                AutoMapper.Mapper.CreateMap<ReceiptLabelLocalization, Localization.ReceiptLabelLocalization>(); 
                AutoMapper.Mapper.CreateMap<ReceiptSiteSettingLocalization, Localization.ReceiptSiteSettingLocalization>(); 
                AutoMapper.Mapper.CreateMap<ServingOptionCategoryLocalization, Localization.ServingOptionCategoryLocalization>(); 
                AutoMapper.Mapper.CreateMap<ServingOptionLocalization, Localization.ServingOptionLocalization>();
                AutoMapper.Mapper.CreateMap<SiteLocalization, Localization.SiteLocalization>(); 
                AutoMapper.Mapper.CreateMap<TaxLocalization, Localization.TaxLocalization>();


                //DeviceConfiguration
                AutoMapper.Mapper.CreateMap<QualifierMenuItem, DTO.Configuration.QualifierMenuItem>();
                // Qualifier menu items map both ways here; the Programs block below registers the
                // entity-to-DTO direction for the same pair again.
                AutoMapper.Mapper.CreateMap<DTO.Configuration.QualifierMenuItem, QualifierMenuItem>();

                // Device configurations map by member name both ways. Nested members of other
                // types are carried by the maps for those types that CreateMaps also registers.
                AutoMapper.Mapper.CreateMap<DTO.Configuration.DeviceConfiguration, DeviceConfiguration>();
                AutoMapper.Mapper.CreateMap<DeviceConfiguration, DTO.Configuration.DeviceConfiguration>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.Configuration.Location, Renrotec.DAL.Location>();
                // From entity to DTO, a Location is built entirely by DALLocationConverter, so no
                // member is matched by name for it. The DTO-to-entity direction above still uses
                // name matching. Changes to Location members may therefore need edits in the
                // converter as well as in the classes.
                AutoMapper.Mapper.CreateMap<Location, DTO.Configuration.Location>().ConvertUsing<Renrotec.DAL.Converter.DALLocationConverter>();
                AutoMapper.Mapper.CreateMap<DTO.Configuration.Device, Device>();
                // DeviceLocations is skipped when a Device entity becomes a DTO, so the new DTO
                // keeps whatever value its constructor gives that member.
                AutoMapper.Mapper.CreateMap<Device, DTO.Configuration.Device>().ForMember(d => d.DeviceLocations, opt => opt.Ignore());
                // Scale is one-way, entity to DTO.
                AutoMapper.Mapper.CreateMap<Scale, DTO.Configuration.Scale>();
                AutoMapper.Mapper.CreateMap<DTO.Configuration.DeviceNic, Renrotec.DAL.DeviceNic>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DeviceNic, DTO.Configuration.DeviceNic>();
                AutoMapper.Mapper.CreateMap<DTO.Configuration.DeviceAlternateLocation, DeviceAlternateLocation>();
                AutoMapper.Mapper.CreateMap<DeviceAlternateLocation, DTO.Configuration.DeviceAlternateLocation>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.Configuration.Area, Renrotec.DAL.Area>();
                // Like Location, an Area entity is turned into DTO.Configuration.Area entirely by
                // DALAreaConverter; the reverse direction matches members by name.
                AutoMapper.Mapper.CreateMap<Area, DTO.Configuration.Area>().ConvertUsing<Renrotec.DAL.Converter.DALAreaConverter>();

                // The DTO's Messages collection fills the entity's
                // ApplicationConfigurationApplicationMessages, and the next map does the opposite.
                // Each element is converted between DTO.Configuration.Message and
                // ApplicationConfigurationApplicationMessage by the last pair of this block.
                // Without those element maps, these collections could not be mapped.
                AutoMapper.Mapper.CreateMap<DTO.Configuration.ApplicationConfiguration, ApplicationConfiguration>()
                    .ForMember(dest => dest.ApplicationConfigurationApplicationMessages, opt => opt.MapFrom(src => src.Messages));
                AutoMapper.Mapper.CreateMap<ApplicationConfiguration, DTO.Configuration.ApplicationConfiguration>()
                    .ForMember(dest => dest.Messages, opt => opt.MapFrom(src => src.ApplicationConfigurationApplicationMessages));
                // Application types, application messages and message types map by name both ways.
                AutoMapper.Mapper.CreateMap<DTO.Configuration.ApplicationType, ApplicationType>();
                AutoMapper.Mapper.CreateMap<ApplicationType, DTO.Configuration.ApplicationType>();
                AutoMapper.Mapper.CreateMap<DTO.Configuration.ApplicationMessage, ApplicationMessage>();
                AutoMapper.Mapper.CreateMap<ApplicationMessage, DTO.Configuration.ApplicationMessage>();
                AutoMapper.Mapper.CreateMap<DTO.Configuration.MessageType, MessageType>();
                AutoMapper.Mapper.CreateMap<MessageType, DTO.Configuration.MessageType>();
                // These element maps are the ones the ApplicationConfiguration collection mappings
                // above depend on.
                AutoMapper.Mapper.CreateMap<DTO.Configuration.Message, ApplicationConfigurationApplicationMessage>();
                AutoMapper.Mapper.CreateMap<ApplicationConfigurationApplicationMessage, DTO.Configuration.Message>();

                //Menu Items
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.Menu, Renrotec.DAL.Menu>();
                // Menus, menu categories and category tags and items map both ways by member name.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.Menu, DTO.MenuItems.Menu>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.MenuMenuCategory, MenuMenuCategory>();
                AutoMapper.Mapper.CreateMap<MenuMenuCategory, DTO.MenuItems.MenuMenuCategory>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.MenuItemCategory, MenuItemCategory>();
                AutoMapper.Mapper.CreateMap<MenuItemCategory, DTO.MenuItems.MenuItemCategory>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.MenuItemCategoryTag, MenuItemCategoryTag>();
                AutoMapper.Mapper.CreateMap<MenuItemCategoryTag, DTO.MenuItems.MenuItemCategoryTag>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.MenuItemCategoryItem, MenuItemCategoryItem>();
                AutoMapper.Mapper.CreateMap<MenuItemCategoryItem, DTO.MenuItems.MenuItemCategoryItem>();
                // MenuItem is the one pair whose two directions are both handled by converter
                // classes: DTOMenuItemConverter builds entities and DALMenuItemConverter builds
                // DTOs. No name matching takes place for MenuItem in either direction.
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.MenuItem, MenuItem>().ConvertUsing<Renrotec.DAL.Converter.DTOMenuItemConverter>();
                AutoMapper.Mapper.CreateMap<MenuItem, DTO.MenuItems.MenuItem>().ConvertUsing<Renrotec.DAL.Converter.DALMenuItemConverter>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.MenuItemComponent, MenuItemComponent>();
                AutoMapper.Mapper.CreateMap<MenuItemComponent, DTO.MenuItems.MenuItemComponent>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.Component, Component>();
                // A Component entity becomes a DTO through DALComponentConverter; a DTO becomes an
                // entity by name matching.
                AutoMapper.Mapper.CreateMap<Component, DTO.MenuItems.Component>().ConvertUsing<Renrotec.DAL.Converter.DALComponentConverter>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.ComponentCategory, ComponentCategory>();
                // Component categories and their tags map both ways by name.
                AutoMapper.Mapper.CreateMap<ComponentCategory, DTO.MenuItems.ComponentCategory>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.ComponentCategoryTag, ComponentCategoryTag>();
                AutoMapper.Mapper.CreateMap<ComponentCategoryTag, DTO.MenuItems.ComponentCategoryTag>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.MenuItemComponentCategoryRule, MenuItemComponentCategoryRule>();
                // Category rules and rules map both ways by name.
                AutoMapper.Mapper.CreateMap<MenuItemComponentCategoryRule, DTO.MenuItems.MenuItemComponentCategoryRule>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.Rule, Rule>();
                AutoMapper.Mapper.CreateMap<Rule, DTO.MenuItems.Rule>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.MenuItemComponentServingOption, MenuItemComponentServingOption>();
                // Serving options, their categories and category tags map both ways by name.
                AutoMapper.Mapper.CreateMap<MenuItemComponentServingOption, DTO.MenuItems.MenuItemComponentServingOption>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.ServingOption, ServingOption>();
                AutoMapper.Mapper.CreateMap<ServingOption, DTO.MenuItems.ServingOption>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.ServingOptionCategory, ServingOptionCategory>();
                AutoMapper.Mapper.CreateMap<ServingOptionCategory, DTO.MenuItems.ServingOptionCategory>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.ServingOptionCategoryTag, ServingOptionCategoryTag>();
                AutoMapper.Mapper.CreateMap<ServingOptionCategoryTag, DTO.MenuItems.ServingOptionCategoryTag>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.SiteMenuItemLocationRoute, SiteMenuItemLocationRoute>();
                // Both location-route types map both ways by name.
                AutoMapper.Mapper.CreateMap<SiteMenuItemLocationRoute, DTO.MenuItems.SiteMenuItemLocationRoute>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.ComponentSiteLocationRoute, ComponentSiteLocationRoute>();
                AutoMapper.Mapper.CreateMap<ComponentSiteLocationRoute, DTO.MenuItems.ComponentSiteLocationRoute>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.PricingLevelJunction, PricingLevelJunction>();
                // Pricing levels and their junction rows map both ways by name.
                AutoMapper.Mapper.CreateMap<PricingLevelJunction, DTO.MenuItems.PricingLevelJunction>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.PricingLevel, PricingLevel>();
                AutoMapper.Mapper.CreateMap<PricingLevel, DTO.MenuItems.PricingLevel>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.DayPart, DayPart>();
                // DayPart entities become DTOs through DALDayPartConverter; the DTO-to-entity
                // direction uses name matching.
                AutoMapper.Mapper.CreateMap<DayPart, DTO.MenuItems.DayPart>().ConvertUsing<Renrotec.DAL.Converter.DALDayPartConverter>();
                AutoMapper.Mapper.CreateMap<DTO.MenuItems.AreaDayPartMenu, AreaDayPartMenu>();
                // Area day-part menus map both ways by name.
                AutoMapper.Mapper.CreateMap<AreaDayPartMenu, DTO.MenuItems.AreaDayPartMenu>();

                // Renrotec.DAL.Area has two DTO targets: DTO.Configuration.Area, built by
                // DALAreaConverter above, and AreaLocAonly, mapped here by name. The caller picks
                // one by the destination type passed to Mapper.Map.
                AutoMapper.Mapper.CreateMap<DTO.Configuration.AreaLocAonly, Renrotec.DAL.Area>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.Area, DTO.Configuration.AreaLocAonly>();
                //Roles
                AutoMapper.Mapper.CreateMap<DTO.Roles.AreaRole, Renrotec.DAL.AreaRole>();
                // Area roles, users, functions, permissions, workflows, roles and role permissions
                // map both ways by name.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.AreaRole, DTO.Roles.AreaRole>();
                AutoMapper.Mapper.CreateMap<DTO.Roles.User, Renrotec.DAL.User>();
                // User is registered again a few lines below for the same two type pairs.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.User, DTO.Roles.User>();
                AutoMapper.Mapper.CreateMap<DTO.Roles.Function, Renrotec.DAL.Function>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.Function, DTO.Roles.Function>();
                AutoMapper.Mapper.CreateMap<DTO.Roles.Permission, Renrotec.DAL.Permission> ();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.Permission, DTO.Roles.Permission>();
                AutoMapper.Mapper.CreateMap<DTO.Roles.Workflow, Renrotec.DAL.Workflow>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.Workflow, DTO.Roles.Workflow>();
                AutoMapper.Mapper.CreateMap<DTO.Roles.Role, Renrotec.DAL.Role>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.Role, DTO.Roles.Role>();
                AutoMapper.Mapper.CreateMap<DTO.Roles.RolePermission, Renrotec.DAL.RolePermission>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.RolePermission, DTO.Roles.RolePermission>();
                AutoMapper.Mapper.CreateMap<DTO.Roles.User, Renrotec.DAL.User>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.User, DTO.Roles.User>();
                AutoMapper.Mapper.CreateMap<DTO.Roles.UserRole, Renrotec.DAL.UserRole>();
                // User roles and jobs map both ways by name.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.UserRole, DTO.Roles.UserRole>();
                AutoMapper.Mapper.CreateMap<DTO.Roles.Job, Renrotec.DAL.Job>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.Job, DTO.Roles.Job>();
                // The five job child types map only from entity to DTO, so they cannot be mapped
                // back to entities.
                AutoMapper.Mapper.CreateMap<JobPermission, DTO.Roles.JobPermission>();
                AutoMapper.Mapper.CreateMap<JobPaymentOption, DTO.Roles.JobPaymentOption>();
                AutoMapper.Mapper.CreateMap<JobAreasAccess, DTO.Roles.JobAreasAccess>();
                AutoMapper.Mapper.CreateMap<JobAdjustmentReason, DTO.Roles.JobAdjustmentReason>();
                AutoMapper.Mapper.CreateMap<JobWorkflow, DTO.Roles.JobWorkflow>();
                AutoMapper.Mapper.CreateMap<DTO.Roles.UserJobRate, Renrotec.DAL.UserJobRate>(); 
                // User job rates map both ways by name.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.UserJobRate, DTO.Roles.UserJobRate>();

                // The same-type maps let Mapper.Map produce another instance of the same type from
                // a source object, or copy its members onto an existing instance of that type.
                SelfMap<DTO.OrderAdjustment>();
                SelfMap<DTO.Customer.Customer>();
                SelfMap<DTO.Customer.PartyInfo>();

                // Order items with their components and serving options, checks and gratuities get
                // same-type maps.
                SelfMap<DTO.OrderItems.OrderItem>();
                SelfMap<DTO.OrderItems.OrderItemComponent>();
                SelfMap<DTO.OrderItems.OrderItemServingOption>();
                SelfMap<DTO.Payments.Check>();
                SelfMap<DTO.Configuration.Gratuity>();

                // The role DTOs already mapped to and from entities above also get same-type maps
                // here.
                SelfMap<DTO.Roles.Permission>();
                SelfMap<DTO.Roles.Role>();
                SelfMap<DTO.Roles.RolePermission>();
                SelfMap<DTO.Roles.User>();
                SelfMap<DTO.Roles.UserRole>();
                SelfMap<DTO.Roles.Job>();
                SelfMap<DTO.Roles.UserJobRate>();
                SelfMap<DTO.Roles.Workflow>();

                // ReverseMap registers the DTO-to-entity direction in the same call, so these two
                // lines give four maps.
                AutoMapper.Mapper.CreateMap<Site, DTO.Customer.Site>().ReverseMap();
                AutoMapper.Mapper.CreateMap<AreaSite, DTO.Customer.AreaSite>().ReverseMap();

                //Programs
                AutoMapper.Mapper.CreateMap<ProgramQualifier, DTO.Configuration.ProgramQualifier>();
                // Qualifiers and their exclusions are one-way, entity to DTO.
                AutoMapper.Mapper.CreateMap<Qualifier, DTO.Configuration.Qualifier>();
                AutoMapper.Mapper.CreateMap<QualifierMenuItem, DTO.Configuration.QualifierMenuItem>();
                AutoMapper.Mapper.CreateMap<QualifierMenuItemExclusion, DTO.Configuration.QualifierMenuItemExclusion>();
                // The three enum-typed members are converted by static helpers on
                // DTO.Configuration.Program: ProgramTypeEnum to Type, Type2Enum to Type2 and
                // ValueTypeEnum to ValueType. Every other member matches by name. There is no
                // reverse map, so a Program DTO cannot be mapped back to an entity.
                AutoMapper.Mapper.CreateMap<Program, DTO.Configuration.Program>()
                    .ForMember(d => d.Type, opt => opt.MapFrom(s => DTO.Configuration.Program.ConvertFromProgramTypeEnum(s.ProgramTypeEnum)))
                    .ForMember(d => d.Type2, opt => opt.MapFrom(s => DTO.Configuration.Program.ConvertFromProgramType2Enum(s.Type2Enum)))
                    .ForMember(d => d.ValueType, opt => opt.MapFrom(s => DTO.Configuration.Program.ConvertFromProgramValueTypeEnum(s.ValueTypeEnum)));

                //Data Cards
                AutoMapper.Mapper.CreateMap<DTO.DataCards.Loyalty.LoyaltyTransactionResponse, DTO.DataCards.Loyalty.LoyaltyTransaction>();

                //Media Library

                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.MediaLibrary.MediaItem, Renrotec.DAL.MediaItem>()
                    .ForMember(ml => ml.ComponentMediaItems, o => o.Ignore())
                    .ForMember(ml => ml.ComponentCategoryMediaItems, o => o.Ignore())
                    .ForMember(ml => ml.MenuItemMediaItems, o => o.Ignore())
                    .ForMember(ml => ml.MenuItemCategoryMediaItems, o => o.Ignore())
                    .ForMember(ml => ml.MenuMediaItems, o => o.Ignore())
                    .ForMember(ml => ml.MediaItemTags, o => o.Ignore());
                // The reverse direction has no Ignore, so the DTO takes the link collections
                // wherever it has members of the same names.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.MediaItem,  Renrotec.DAL.DTO.MediaLibrary.MediaItem>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.MediaLibrary.MenuMediaItem, Renrotec.DAL.MenuMediaItem>();
                // Each link and lookup type of the media library below maps both ways by name.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.MenuMediaItem, Renrotec.DAL.DTO.MediaLibrary.MenuMediaItem>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.MediaLibrary.MediaItemTag, Renrotec.DAL.MediaItemTag>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.MediaItemTag, Renrotec.DAL.DTO.MediaLibrary.MediaItemTag>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.MediaLibrary.MediaType, Renrotec.DAL.MediaType>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.MediaType, Renrotec.DAL.DTO.MediaLibrary.MediaType>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.MediaLibrary.MediaDisplayType, Renrotec.DAL.MediaDisplayType>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.MediaDisplayType, Renrotec.DAL.DTO.MediaLibrary.MediaDisplayType>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.MediaLibrary.ComponentMediaItem, Renrotec.DAL.ComponentMediaItem>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.ComponentMediaItem, Renrotec.DAL.DTO.MediaLibrary.ComponentMediaItem>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.MediaLibrary.ComponentCategoryMediaItem, Renrotec.DAL.ComponentCategoryMediaItem>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.ComponentCategoryMediaItem, Renrotec.DAL.DTO.MediaLibrary.ComponentCategoryMediaItem>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.MediaLibrary.MenuItemMediaItem, Renrotec.DAL.MenuItemMediaItem>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.MenuItemMediaItem, Renrotec.DAL.DTO.MediaLibrary.MenuItemMediaItem>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.MediaLibrary.MenuItemCategoryMediaItem, Renrotec.DAL.MenuItemCategoryMediaItem>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.MenuItemCategoryMediaItem, Renrotec.DAL.DTO.MediaLibrary.MenuItemCategoryMediaItem>();

                //Sites
                AutoMapper.Mapper.CreateMap<DTO.Sites.Site, Renrotec.DAL.Site>()
                    .ForMember(dest => dest.Phone, opt => opt.MapFrom(src => src.PhoneNumber));
                // Site entity members Phone and TimeZoneId fill the DTO's PhoneNumber and
                // BclTimeZoneId. The DTO-to-entity map above renames only PhoneNumber back to
                // Phone, so the entity's TimeZoneId is filled only if the DTO has a member with
                // that exact name.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.Site, DTO.Sites.Site> ()
                    .ForMember(dest => dest.BclTimeZoneId, opt => opt.MapFrom(src => src.TimeZoneId))
                    .ForMember(dest => dest.PhoneNumber, opt => opt.MapFrom(src => src.Phone));
                // Site hours map both ways by name.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.Sites.SiteHour, Renrotec.DAL.SiteHour>();
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.SiteHour, Renrotec.DAL.DTO.Sites.SiteHour>();

                //Sessions
                AutoMapper.Mapper.CreateMap<DTO.Sessions.DailySession, Renrotec.DAL.EntityFramework.DailySession>();
                // The entity side of DailySession lives in the EntityFramework namespace, so it is
                // named with that prefix in both directions.
                AutoMapper.Mapper.CreateMap<EntityFramework.DailySession, DTO.Sessions.DailySession>();

                //Payments
                AutoMapper.Mapper.CreateMap<DTO.Payments.PaymentReason, PaymentReason>();
                // Payment reasons map both ways by name.
                AutoMapper.Mapper.CreateMap<PaymentReason, DTO.Payments.PaymentReason>();
                // Maps between two DTO types, a coupon transaction response to a coupon
                // transaction, in one direction only.
                AutoMapper.Mapper.CreateMap<Renrotec.DAL.DTO.DataCards.Loyalty.CouponTransactionResponse, Renrotec.DAL.DTO.DataCards.Loyalty.CouponTransaction>();

            }

            /// <summary>
            /// Registers a map whose source and destination are both T, with every member matched
            /// to itself by name. CreateMaps calls it for each same-type map.
            /// </summary>
            public static void SelfMap<T>()
            {
                AutoMapper.Mapper.CreateMap<T, T>();

            }
        }
    
}
