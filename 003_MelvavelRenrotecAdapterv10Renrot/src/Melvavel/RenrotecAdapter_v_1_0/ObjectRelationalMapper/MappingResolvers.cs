/*
 * AutoMapper value resolvers and type converters that turn DAL entity graphs (qualifiers, menu
 * items, menus, media joins, pricing levels, schedules and locations) into the menu cache and menu
 * item DTO shapes. Each resolver overrides ResolveCore and runs once per mapped member. Several
 * call Mapper.Map again from inside, so the maps they use must be registered before they run.
 * Others call DAL accessors such as SystemSettingDal, LocationDal, OrderTypeDal and MediaItemDal
 * on every resolve. Apart from static loggers, the classes keep only constructor-set fields and
 * share no state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;
using AutoMapper;
using MELVAVEL.DAL.Infrastructure.DataAccessors;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.ViewModels;
using log4net;
using MELVAVEL.DAL.Models.Media;
using MELVAVEL.DAL.Models.MenuItems;
using MediaItem = Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.MediaItem;
using MediaDisplayType = Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems.MediaDisplayType;
namespace Melvavel.RenrotecAdapter_v_1_0.ObjectRelationalMapper
{
    public class QualifierIsForQualificationOnlyResolver : ValueResolver<MELVAVEL.DAL.Models.Qualifier, bool>
    {
        /// <summary>
        /// Picks the first combo-qualifier row whose QualifierId equals the qualifier's own id. A
        /// null ComboQualifiers collection or no matching row gives false.
        /// </summary>
        protected override bool ResolveCore(MELVAVEL.DAL.Models.Qualifier source)
        {
            return source.ComboQualifiers?.FirstOrDefault(cq => cq.QualifierId == source.QualifierId)
                ?.IsForQualificationOnly ?? false;
        }
    }

    public class QualifierMenuItemIdResolver : ValueResolver<MELVAVEL.DAL.Models.Qualifier, List<Guid>>
    {
        protected override List<Guid> ResolveCore(MELVAVEL.DAL.Models.Qualifier source)
        {
            List<Guid> retVal = new List<Guid>();
            // Direct links come first, then every item of every linked category. Each category
            // item's MenuItemId must have a value, because .Value throws on null.
            retVal.AddRange(source.QualifierMenuItems.Select(q => q.MenuItemId));
            retVal.AddRange(source.QualifierMenuItemCategories.SelectMany(mic => mic.MenuItemCategory.MenuItemCategoryItems).Select(item => item.MenuItemId.Value));
            // Distinct removes an item that is reachable both directly and through a category. For
            // example, direct {A, B} plus category {B, C} gives three ids.
            return retVal.Distinct().ToList();
        }
    }

    public class MenuItemQualifierIdResolver : ValueResolver<MELVAVEL.DAL.Models.MenuItem, List<Guid>>
    {
        protected override List<Guid> ResolveCore(MELVAVEL.DAL.Models.MenuItem source)
        {
            List<Guid> retVal = new List<Guid>();
            if (source.Combo != null)
            {
                // Qualifiers from all combos are merged and then sorted together by DisplayOrder,
                // not combo by combo. Duplicate ids are kept, and a null Combo gives an empty
                // list.
                retVal.AddRange(source.Combo.SelectMany(c => c.ComboQualifiers).OrderBy(c => c.DisplayOrder).Select(q => q.QualifierId));
            }
            return retVal;
        }
    }

    public class ComboApplyAsMenuItemDiscountsResolver : ValueResolver<MELVAVEL.DAL.Models.MenuItem, bool>
    {
        protected override bool ResolveCore(MELVAVEL.DAL.Models.MenuItem source)
        {
            // Only the first combo is consulted. A null or empty Combo gives false.
            return source.Combo?.FirstOrDefault()?.ApplyAsMenuItemDiscounts ?? false;
        }
    }

    public class IsWalkThroughComboEnabledResolver : ValueResolver<MELVAVEL.DAL.Models.MenuItem, bool>
    {
        protected override bool ResolveCore(MELVAVEL.DAL.Models.MenuItem source)
        {
            // Same rule as above: only the first combo's flag counts, and false is the default.
            return source.Combo?.FirstOrDefault()?.IsWalkThroughComboEnabled ?? false;
        }
    }

    public class MenuMenuCategoryResolver : ValueResolver<MELVAVEL.DAL.Models.Menu, List<MELVAVEL.DAL.Models.MenuItemCategory>>
    {
        protected override List<MELVAVEL.DAL.Models.MenuItemCategory> ResolveCore(MELVAVEL.DAL.Models.Menu source)
        {
            var retVal = new List<MELVAVEL.DAL.Models.MenuItemCategory>();
            // Unwraps each join row to its category, keeping join order. MenuMenuCategories must
            // not be null.
            foreach (MELVAVEL.DAL.Models.MenuMenuCategory mmc in source.MenuMenuCategories)
            {
                retVal.Add(mmc.MenuItemCategory);
            }
            return retVal;
        }
    }

    #region SystemSettings
    public class SystemSettingsResolver : ValueResolver<MELVAVEL.DAL.Models.Site, List<SystemSettingDeployViewModel>> {
        protected override List<SystemSettingDeployViewModel> ResolveCore(MELVAVEL.DAL.Models.Site source) {
            // Runs a database query for each site that is mapped.
            return (new SystemSettingDal()).GetAllSiteDeployableEntities(source.SiteId);
        }
    }
    #endregion 

    /// <summary>
    /// Builds media DTOs from a join table. The constructor receives a selector for the join rows
    /// and the name of the row property that holds the DAL media item.
    /// </summary>
    public class CollapseMediaJoinTableResolver<TParentSouce, TDestination, TChildSource>
        : ValueResolver<TParentSouce, ICollection<MediaItem>> where TParentSouce : class
    {
        /// <summary>
        /// Returns the join rows of the parent entity. The result must not be null, because
        /// ResolveCore reads its Count.
        /// </summary>
        private readonly Func<TParentSouce, ICollection<TDestination>> _propertyExpression;
        /// <summary>
        /// Name of the property on each join row that holds the DAL MediaItem. It is read by
        /// reflection on each row's runtime type.
        /// </summary>
        private readonly string _methodName = null;

        /// <summary>
        /// Takes a join table and returns a collapsed set. 
        /// </summary>
        /// <param name="propertyExpression"></param>
        /// <param name="methodName"></param>
        public CollapseMediaJoinTableResolver(Func<TParentSouce, ICollection<TDestination>> propertyExpression,
            string methodName)
        {
            _propertyExpression = propertyExpression;
            _methodName = methodName;
        }

        /// <summary>
        /// Method called by resolver
        /// </summary>
        /// <param name="sourceList"></param>
        /// <returns></returns>
        protected override ICollection<MediaItem> ResolveCore(TParentSouce sourceList)
        {
            var joinTable = _propertyExpression(sourceList);
            ICollection<MediaItem> mediaItems = new Collection<MediaItem>();
            // An empty property name or an empty join table yields an empty collection, not null.
            if (!string.IsNullOrEmpty(_methodName) && joinTable.Count > 0)
            {
                foreach (var item in joinTable)
                {
                    try
                    {
                        var innerType = item.GetType();
                        // Reads the named property and maps it with the registered DAL-to-DTO
                        // media map. A missing property or a value of another type throws here,
                        // and only that row is skipped.
                        MediaItem media = Mapper.Map<MELVAVEL.DAL.Models.MediaItem, MediaItem>((MELVAVEL.DAL.Models.MediaItem)innerType.GetProperty(_methodName).GetValue(item, null));

                        // Every row must also expose a MediaItemPresentationType property. It
                        // supplies the display type set below.
                        MELVAVEL.DAL.Models.Media.MediaItemPresentationType mediaItemPresentationType = (MELVAVEL.DAL.Models.Media.MediaItemPresentationType)innerType.GetProperty("MediaItemPresentationType").GetValue(item, null);

                        int displayOrder = 0;
                        // DisplayOrder is optional. Rows without it get 0, because GetProperty
                        // returns null and the resulting exception is only logged at debug level.
                        try
                        {
                            displayOrder = (int)innerType.GetProperty("DisplayOrder").GetValue(item, null);
                        }
                        catch (Exception ex)
                        {
                            Log.DebugFormat("Display order does not exist for type {0}", innerType);
                        }

                        media.DisplayOrder = displayOrder;

                        media.MediaDisplayType = Mapper.Map<MELVAVEL.DAL.Models.MediaDisplayType, MediaDisplayType>(mediaItemPresentationType.MediaDisplayType);

                        mediaItems.Add(media);
                    }
                    catch (Exception ex)
                    {
                        // Any failure drops just this row and logs it. The remaining rows are
                        // still mapped.
                        Log.Error(ex);
                        Log.Error("Unable to get item.");
                    }
                }
            }

            return mediaItems;
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }

    public class TimeSpanConverter : ITypeConverter<TimeSpan, DateTime>
    {
        public DateTime Convert(ResolutionContext context)
        {
            // Only a TimeSpan source is accepted. Any other source type throws
            // NotSupportedException.
            if (context.SourceType != typeof(TimeSpan))
            {
                throw new NotSupportedException("Expected Type:  Timespan");
            }
            TimeSpan timeSpan = (TimeSpan)context.SourceValue;
            DateTime now = DateTime.Now;
            // Combines today's local date with the span's hour, minute and second parts. Days and
            // milliseconds are dropped, so 1.02:30:15.500 becomes today at 02:30:15.
            return new DateTime(now.Year, now.Month, now.Day, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }
    }

    public class TimeSpanToStringConverter : ITypeConverter<TimeSpan, string>
    {
        public string Convert(ResolutionContext context)
        {
            string retVal = string.Empty;
            if (context.SourceType != typeof(TimeSpan))
            {
                throw new NotSupportedException("Expected Type:  Timespan");
            }
            // A null source gives an empty string.
            if (context.SourceValue != null && !string.IsNullOrEmpty(context.SourceValue.ToString()))
            {
                // The hh part is the 0-23 hour component, and days are not shown. For example,
                // 1.02:30:15 becomes "02:30:15".
                retVal = ((TimeSpan)context.SourceValue).ToString(@"hh\:mm\:ss");
            }
            return retVal;
        }
    }
}

namespace Melvavel.RenrotecAdapter_v_1_0.ObjectRelationalMapper.Resolvers
{
    public class MenuItemTypeResolver : ValueResolver<MELVAVEL.DAL.Models.MenuItemType, int>
    {
        protected override int ResolveCore(MELVAVEL.DAL.Models.MenuItemType source)
        {
            // A null ExternalCode maps to 0.
            return source.ExternalCode != null ? source.ExternalCode.Value : 0;
        }
    }
    /// <summary>
    /// Turns an optional date into a definite one that stays between the Unix epoch and one day
    /// before DateTime.MaxValue.
    /// </summary>
    public class NullableDateTimeResolver : ValueResolver<DateTime?, DateTime>
    {
        private DateTime _defaultValue = DateTime.MinValue;
        /// <summary>
        /// The lower bound: every result earlier than 1970-01-01 is raised to it.
        /// </summary>
        private DateTime MIN_JSON_DATE_TIME = new DateTime(1970, 1, 1);
        public NullableDateTimeResolver(DateTime defaultValue)
        {
            _defaultValue = defaultValue;
        }

        protected override DateTime ResolveCore(DateTime? source)
        {
            // Null takes the constructor's default. With a default of DateTime.MinValue, the next
            // check then moves the result to 1970-01-01.
            if (!source.HasValue)
                source = _defaultValue;

            if (source == DateTime.MinValue || source < MIN_JSON_DATE_TIME)
                source = MIN_JSON_DATE_TIME;

            // The condition holds only for exactly DateTime.MaxValue, which is moved back one day.
            if (source >= DateTime.MaxValue)
                source = DateTime.MaxValue.AddDays(-1);

            return source.Value;
        }
    }
    public class MenuCacheExpandResolver<TContainer, TSource, TDestination> : ValueResolver<IEnumerable<TSource>, TContainer>
        where TContainer : ICompositeEntity<TDestination>
    {
        /// <summary>
        /// Maps a sequence into a list and wraps it in a container that exposes SetList.
        /// </summary>
        protected override TContainer ResolveCore(IEnumerable<TSource> source)
        {
            return PopulateMenuCache(source);
        }

        /// <summary>
        /// Static, so other resolvers such as CollapsePricingLevelJunctions can call it directly.
        /// TContainer needs a public parameterless constructor for Activator.CreateInstance.
        /// </summary>
        public static TContainer PopulateMenuCache(IEnumerable<TSource> source)
        {
            TContainer retVal = (TContainer)Activator.CreateInstance(typeof(TContainer));

            List<TDestination> collapsed = new List<TDestination>();
            List<TDestination> pricingLevels = new List<TDestination>();

            if (source != null)
            {
                // Null elements are filtered out before mapping, which needs a registered
                // TSource-to-TDestination list map.
                pricingLevels = Mapper.Map<IEnumerable<TSource>, List<TDestination>>(source.Where(s => s != null));

            }
            // A null source, or a mapping that yields null or nothing, leaves the container with
            // an empty, non-null list.
            if (pricingLevels == null || pricingLevels.Count == 0)
            {
                pricingLevels = collapsed;
            }
            retVal.SetList(pricingLevels);
            return retVal;
        }
    }

    public class CollapsePricingLevelJunctions : ValueResolver<IEnumerable<PricingLevelJunction>, CollapsedPricingLevels>
    {
        protected override CollapsedPricingLevels ResolveCore(IEnumerable<PricingLevelJunction> sourceList)
        {
            // Projects each junction to its pricing level and removes repeats by the entity's
            // default equality before the shared population step runs.
            return MenuCacheExpandResolver<CollapsedPricingLevels, MELVAVEL.DAL.Models.PricingLevel, CollapsedPricingLevel>.PopulateMenuCache(sourceList.Select(plj => plj.PricingLevel).Distinct());
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }

    public class CollapseMenuItemComponent : ValueResolver<MELVAVEL.DAL.Models.MenuItem, List<CollapsedComponent>>
    {
        protected override List<CollapsedComponent> ResolveCore(MELVAVEL.DAL.Models.MenuItem source)
        {
            List<CollapsedComponent> retVal = new List<CollapsedComponent>();
            foreach (var item in source.MenuItemComponents)
            {
                // This first mapping serves only as a filter: components whose junction maps to
                // null are skipped.
                CollapsedComponent cc = Mapper.Map<MELVAVEL.DAL.Models.MenuItemComponent, CollapsedComponent>(item);
                if (cc != null)
                {
                    // The DTO is rebuilt from the component itself, and IsDefault is taken from
                    // the junction row.
                    cc = Mapper.Map<MELVAVEL.DAL.Models.Component, CollapsedComponent>(item.Component);
                    cc.IsDefault = item.IsDefault;
                    // Attaches the menu item's rules whose ComponentCategoryId equals this
                    // component's category. The mapped ComponentCategory must therefore not be
                    // null.
                    cc.Rules = Mapper.Map<IEnumerable<MELVAVEL.DAL.Models.Rule>, List<CollapsedRule>>(source.MenuItemComponentCategoryRules.Where(r => r.ComponentCategoryId == cc.ComponentCategory.ComponentCategoryId).Select(r => r.Rule));
                    retVal.Add(cc);
                }
            }
            return retVal;
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }

    public class RelatedMenuItems : ValueResolver<MELVAVEL.DAL.Models.MenuItem, List<Guid>>
    {
        protected override List<Guid> ResolveCore(MELVAVEL.DAL.Models.MenuItem source)
        {
            List<Guid> retVal = new List<Guid>();
            // SiteJSONAdapter clears the relations of an item it adds for a relation to null.
            if (source.RelatedMenuItems == null)
                return retVal;
            foreach (var item in source.RelatedMenuItems)
            {
                retVal.Add(item.RelatedMenuItemId);
            }
            return retVal;
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }

    public class DOWResolver : ValueResolver<short, DaysOfWeek>
    {
        /// <summary>
        /// Bit values of the stored day mask, one bit per day starting with Sunday.
        /// </summary>
        private enum DayOfWeekFlag : short
        {
            None = 0, Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64
        }

        protected override DaysOfWeek ResolveCore(short source)
        {
            // Day names are added in Sunday-to-Saturday order for each set bit. For example, 42
            // (32+8+2) gives Monday, Wednesday, Friday. A value of 0 gives an empty list, and bits
            // above 64 are ignored.
            DaysOfWeek retVal = new DaysOfWeek();

            if ((source & (int)DayOfWeekFlag.Sunday) == (short)DayOfWeekFlag.Sunday)
            {
                retVal.DayOfWeek.Add("Sunday");
            }
            if ((source & (int)DayOfWeekFlag.Monday) == (short)DayOfWeekFlag.Monday)
            {
                retVal.DayOfWeek.Add("Monday");
            }
            if ((source & (int)DayOfWeekFlag.Tuesday) == (short)DayOfWeekFlag.Tuesday)
            {
                retVal.DayOfWeek.Add("Tuesday");
            }
            if ((source & (int)DayOfWeekFlag.Wednesday) == (short)DayOfWeekFlag.Wednesday)
            {
                retVal.DayOfWeek.Add("Wednesday");
            }
            if ((source & (int)DayOfWeekFlag.Thursday) == (short)DayOfWeekFlag.Thursday)
            {
                retVal.DayOfWeek.Add("Thursday");
            }
            if ((source & (int)DayOfWeekFlag.Friday) == (short)DayOfWeekFlag.Friday)
            {
                retVal.DayOfWeek.Add("Friday");
            }
            if ((source & (int)DayOfWeekFlag.Saturday) == (short)DayOfWeekFlag.Saturday)
            {
                retVal.DayOfWeek.Add("Saturday");
            }

            return retVal;
        }
    }

    public class MICSOResolver : ValueResolver<MELVAVEL.DAL.Models.MenuItemComponentServingOption, CollapsedServingOption>
    {
        protected override CollapsedServingOption ResolveCore(MELVAVEL.DAL.Models.MenuItemComponentServingOption source)
        {
            // A missing serving option maps to null rather than an empty DTO.
            if (source == null)
                return null;

            CollapsedServingOption retVal = new CollapsedServingOption();
            retVal.ServingOptionId = source.ServingOptionId;
            retVal.IsDefault = source.IsDefault;

            // At most one pricing level is set, taken from the single junction. Without a
            // junction, PricingLevels is left as the DTO's default.
            if (source.PricingLevelJunction != null)
            {
                retVal.PricingLevels = new List<CollapsedPricingLevel>();
                retVal.PricingLevels.Add(new CollapsedPricingLevel()
                {
                    PricingLevelId = source.PricingLevelJunction.PricingLevelId
                });
            }

            // Keeps only the override junctions whose MenuItemServingOptionId equals this row's
            // id.
            var overrides = source.PricingOverrideJunctions.Where(poj => {
              return poj.MenuItemServingOptionId == source.MenuItemComponentServingOptionId;
            });


            // PricingOverrides is created only when at least one junction matches. Otherwise it
            // keeps the DTO's default.
            if (overrides != null && overrides.Count() > 0)
            {
                retVal.PricingOverrides = new List<CollapsedPricingOverride>();
                foreach (var item in overrides)
                {
                    // Junctions without a PricingOverrideId are skipped, so the created list can
                    // still end up empty.
                    if (item.PricingOverrideId != null)
                        retVal.PricingOverrides.Add(new CollapsedPricingOverride()
                        {
                            PricingOverrideId = item.PricingOverrideId.Value
                        });
                }
            }
            return retVal;
        }

    }

    public class MenuItemCategoryItemsResolver : ValueResolver<IEnumerable<MELVAVEL.DAL.Models.MenuItem>, MenuItemCategoryItems>
    {
        protected override MenuItemCategoryItems ResolveCore(IEnumerable<MELVAVEL.DAL.Models.MenuItem> source)
        {
            MenuItemCategoryItems retVal = new MenuItemCategoryItems();

            // Each menu item is mapped to an ordered DTO and wrapped in its own container, keeping
            // source order.
            foreach (MELVAVEL.DAL.Models.MenuItem mi in source)
            {
                CollapsedMenuItemContainer cmic = new CollapsedMenuItemContainer();
                CollapsedOrderedMenuItem comi = Mapper.Map<MELVAVEL.DAL.Models.MenuItem, CollapsedOrderedMenuItem>(mi);
                cmic.MenuItem = comi;

                retVal.MenuItemCategoryItem.Add(cmic);
            }

            return retVal;
        }
    }

    public class OperationModeResolver : ValueResolver<Guid?, int>
    {
        protected override int ResolveCore(Guid? source)
        {

            int retVal = 0;
            if (source.HasValue)
            {
                // Loads every operation mode on each call and picks the one whose id matches. A
                // null id or no match gives 0.
                var operationMode = new LocationDal().GetOperationModes().FirstOrDefault(om => om.OperationModeId == source);
                if (operationMode != null)
                {
                    retVal = operationMode.ExternalCode;
                }
            }
            return retVal;
        }
    }

    public class LocationOrderTypeResolver : ValueResolver<Guid?, int?>
    {
        protected override int? ResolveCore(Guid? source)
        {
            int? retVal = null;
            if (source.HasValue)
            {
                // One lookup per call. A null id or an unknown order type gives null, not 0.
                var orderType = new OrderTypeDal().SelectRecordById(source.Value);
                if (orderType != null)
                {
                    retVal = orderType.EnumValue;
                }
            }
            return retVal;
        }
    }

    /// <summary>
    /// The names of the location's order types (their EnumName), which the site server parses into
    /// its own OrderType values.
    /// </summary>
    public class OrderTypesResolver : ValueResolver<IEnumerable<MELVAVEL.DAL.Models.LocationOrderType>, AllowedOrderTypes>
    {
        protected override AllowedOrderTypes ResolveCore(IEnumerable<MELVAVEL.DAL.Models.LocationOrderType> source)
        {
            AllowedOrderTypes retVal = new AllowedOrderTypes();
            // Each LocationOrderType must have its OrderType loaded, or reading EnumName throws.
            retVal.SetList(source.Select(lot => lot.OrderType.EnumName).ToList());
            return retVal;
        }
    }

    public class MediaItemIdResolver : ValueResolver<Guid?, Guid>
    {
        protected override Guid ResolveCore(Guid? source)
        {
            Guid retVal = Guid.Empty;
            if (source.HasValue)
            {
                // Looks the record up by media id and returns its MediaItemId. A null input gives
                // Guid.Empty, and a non-null id must match an existing record, since the result is
                // dereferenced.
                var obj = (new MediaItemDal()).SelectRecordByMediaId(source.Value);
                retVal = obj.MediaItemId;
            }
            return retVal;
        }
    }
}
