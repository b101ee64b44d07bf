/*
 * Builds the JSON menu cache for a deployment. The requested site ids are flattened and the sites
 * loaded, and payment options, convenience center categories, printers and programs are fetched
 * once from the first site's account. Each site then gets its own MenuCache, filled stage by
 * stage: areas and day parts, menus, item categories, items, components, pricing, serving options,
 * rules, locations, promos, payments, games, interface settings, menu definitions and
 * localizations. Later stages consume the lists and queries that earlier ones produce. Two
 * database contexts are shared across the stages of one site, one stopwatch and the metric logger
 * time each stage, and the finished containers are serialized into one JSON string.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Diagnostics;
using System.Linq;
using AutoMapper;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.Models.Media;
using MELVAVEL.DAL.Models.SiteSettings;
using MELVAVEL.DAL.Infrastructure.DataAccessors;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;
using MELVAVEL.DAL.Service;
using MELVAVEL.DAL.UnitOfWork;
using MELVAVEL.DAL.ViewModels;
using MELVAVEL.DAL.ViewModels.UIGuestLabels;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache;
using StackExchange.Profiling;
using MELVAVEL.Common.Infrastructure.Utils;
using MELVAVEL.DAL.Models.Games;
// ReSharper disable AccessToDisposedClosure
// ReSharper disable PossibleInvalidCastException
namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public partial class NewSiteJSONAdapter : IDeployAdapter<string>
    {
        /// <summary>
        /// Returns the serialized cache for every site listed in the dictionary's value lists; the
        /// keys are never read. It returns an empty string when no deployable sites are found, a
        /// JSON object for a single site and a JSON array for several.
        /// </summary>
        public string GetDeployDataForIds(Dictionary<Guid, List<Guid>> deployData)
        {
            // The metric id is read once into a local, so every action detail logged below, for
            // all sites, is recorded under the same deployment metric.
            var metricId = DeploymentMetricId;
            // The logger is given its own new context, separate from the DAL contexts that read
            // the menu data.
            var metricsLogger = new DeploymentMetricLogger(new MelvavelContext(), metricId);
            Log.Debug("GenerateJSONMenuCache called.");
            metricsLogger.LogActionDetail("JSON", "Generate JSON Menu Cache called.");
            // Local wall-clock start of the whole call. It is not reset per site, so the later
            // "Complete through" figures are cumulative. For example, if the first site takes 800
            // ms and the second reaches its data definitions 700 ms later, the second site logs
            // about 1500 ms.
            var dtStart = DateTime.Now;
            // One stopwatch is reused by every stage. Each stage calls Start or Restart, then
            // Stop, and logs ElapsedMilliseconds, so a figure covers only the code between those
            // two calls.
            var sw = new Stopwatch();
            var siteIds = new List<Guid>();

            // Only the value lists are used. For example, {A: [s1, s2], B: [s3]} yields [s1, s2,
            // s3]. A site id listed under two keys is added twice, and GetAllDeployableEntities
            // decides how repeats are handled.
            foreach (var kv in deployData)
            {
                siteIds.AddRange(kv.Value);
            }

            var deployDataResult = new LocationType();
            using (var dal = ContextLocationTypeDal)
            {
                // Replaces the placeholder LocationType with the type whose EnumName equals the
                // KoisDevice enum name. Its LocationTypeId is handed to PopulateLocations for
                // every site.
                deployDataResult = dal.SelectRecordAll().FirstOrDefault(lt => lt.EnumName == LocationTypes.KoisDevice.ToString());
            }


            // The site DAL stays open for the whole loop and the serialization. Leaving the using
            // block, whether by the early return, a normal return or an exception, disposes it.
            using (var dal = ContextSiteDal)
            {
                // Pull all info for each site based on the account
                var sites = dal.GetAllDeployableEntities(siteIds.ToList());

                // With no deployable sites the method ends here, before any account-wide query,
                // metric stage or serialization.
                if (!sites.Any())
                    return string.Empty;

                // Every metric entry uses the "JSON" category with paired Start and End messages,
                // and the End entry carries the stopwatch milliseconds.
                metricsLogger.LogActionDetail("JSON", "Start Account-wide query");
                sw.Start();
                List<PaymentOption> paymentOptions;
                List<ConvenienceCenterCategory> convenienceCenterCategories;
                List<Printer> printers;
                List<Program> programs;
                // These four lists are fetched once, for the first site's account, and reused for
                // every site in the loop, so the code relies on all returned sites belonging to
                // that account. Printers and programs are narrowed per site later; payment options
                // and convenience center categories are not filtered by site here.
                using (MiniProfiler.StepStatic("Account-wide lookups"))
                {
                    // Despite its name, account holds the first site, and only its AccountId is
                    // read.
                    var account = sites[0];
                    // Sorting by Name here fixes the order in which payment options are mapped
                    // into every site's cache.
                    paymentOptions = poDal.GetAllDeployableEntitiesForAccount(account.AccountId).OrderBy(x => x.Name).ToList();
                    convenienceCenterCategories = cccDal.GetAllDeployableEntitiesForAccount(account.AccountId).ToList();
                    printers = pDal.GetAllDeployableEntitiesForAccount(account.AccountId).ToList();
                    programs = prDal.GetAllDeployableEntitiesForAccount(account.AccountId).ToList();
                }
                sw.Stop();
                metricsLogger.LogActionDetail("JSON", "End Account-wide query", sw.ElapsedMilliseconds);

                var menuCache = new List<MenuCacheContainer>();
                foreach (var site in sites)
                {
                    // This per-site account id drives all the account-filtered queries below,
                    // unlike the account-wide lists above, which used the first site's account.
                    var accountId = site.AccountId;

                    metricsLogger.LogActionDetail("JSON", "Start Site set-up");
                    sw.Restart();
                    // A fresh MenuCache is created for each site. Each stage below fills part of
                    // it, and the finished object is wrapped and added to menuCache at the end of
                    // the iteration.
                    var renrotecMenu = new MenuCache();
                    using (MiniProfiler.StepStatic("Site set-up"))
                    {
                        // DataDefinitions has to exist before the stages below, because every
                        // later stage assigns into it or appends to its lists.
                        renrotecMenu.DataDefinitions = new DataDefinition();
                        // Only hours whose OperationId is OperationType.Site are mapped into the
                        // site definition; hours for other operation types are left out.
                        renrotecMenu.SiteDefinitions = new SiteDefinition
                        {
                            SiteId = site.SiteId,
                            SiteHours = Mapper.Map<IEnumerable<SiteHour>, List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.SiteHour>>(site.SiteHours.Where(h => h.OperationId == OperationType.Site))
                        };
                    }
                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Site set-up", sw.ElapsedMilliseconds);

                    #region set up data for the current site

                    var areaDal = new AreaDal();
                    // cuow keeps the DAL's own context, captured before the optional swap below,
                    // so the areas, categories, rules, locations and localization queries run on
                    // that context, while menu items, components, pricing and serving options run
                    // on areaDal.DataContext, which may be _melvavelContext.
                    var cuow = areaDal.DataContext;
                    // Auto detect changes is turned off for the area query context used below

                    if (_melvavelContext != null)
                        areaDal.DataContext = _melvavelContext;
                    // The flag is set on whatever context DataContext now holds. When
                    // _melvavelContext is null, that is the same object as cuow, so both sets of
                    // queries run without automatic change detection. When _melvavelContext is
                    // set, that shared context keeps the flag off after this method returns.
                    areaDal.DataContext.Configuration.AutoDetectChangesEnabled = false;


                    // This stage's timing covers both the areas and day parts step and the
                    // printers and programs mapping, because the stopwatch is stopped only after
                    // both.
                    metricsLogger.LogActionDetail("JSON", "Start Areas and Dayparts query");
                    sw.Restart();
                    IQueryable<AreaDayPartMenu> adpmInQuestion;
                    using (MiniProfiler.StepStatic("Areas and Dayparts"))
                    {
                        // Runs on cuow, writes area and day-part data into renrotecMenu and hands
                        // back adpmInQuestion as a query that the menu stage builds on, so this
                        // call must come first.
                        PopulateAreasAndDayParts(cuow, accountId, site, renrotecMenu, out adpmInQuestion);
                    }

                    using (MiniProfiler.StepStatic("Printers and Programs"))
                    {
                        // The account-wide printer list is filtered in memory to this site by
                        // SiteId before mapping; programs are treated the same way below.
                        renrotecMenu.DataDefinitions.Printers =
                            Mapper.Map<IEnumerable<Printer>, List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite.Printer>>(printers.Where(p => p.SiteId == site.SiteId));

                        renrotecMenu.DataDefinitions.Programs =
                            Mapper.Map<IEnumerable<Program>, List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite.Program>>(programs.Where(p => p.SiteId == site.SiteId));
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Areas and Dayparts query", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Menu query");
                    sw.Restart();
                    List<Menu> menus;
                    // Declared outside the profiler block because the item-category stage reuses
                    // this query after the menus are loaded.
                    IQueryable<Menu> menuInQuestion;
                    using (MiniProfiler.StepStatic("Menu"))
                    {
                        // Builds a query of the distinct menus referenced by the area day-part
                        // rows. Nothing runs until ToList, which also eager-loads the media items
                        // with their presentation and display types, and the menu-category links.
                        menuInQuestion = adpmInQuestion.Select(adp => adp.Menu).Distinct();
                        menus = menuInQuestion.Include(m => m.MenuMediaItems)
                            .Include(m => m.MenuMediaItems.Select(mmi => mmi.MediaItemPresentationType))
                            .Include(m => m.MenuMediaItems.Select(mmi => mmi.MediaItemPresentationType.MediaDisplayType))
                            .Include(m => m.MenuMenuCategories)
                            .ToList();
                        // The loaded menus list stays in a local because the pricing stage and
                        // CreateMenuDefinition use it later.
                        renrotecMenu.DataDefinitions.Menus = PopulateMenuCache<Renrotec.Integration.DTO.MenuCache.Composite.Menus, Menu, Renrotec.Integration.DTO.MenuCache.Composite.Menu>(menus);
                    }
                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Menu query", sw.ElapsedMilliseconds);

                    using (MiniProfiler.StepStatic("Menu Item Categories"))
                    {
                        // Receives the menu query rather than the loaded list, so any enumeration
                        // inside runs it against the database again. This step has a profiler step
                        // but no stopwatch restart or metric entry of its own.
                        PopulateMenuItemCategories(cuow, menuInQuestion, renrotecMenu, accountId);
                    }

                    metricsLogger.LogActionDetail("JSON", "Start Menu Items query");
                    sw.Restart();
                    HashSet<Guid> miciMenus;
                    List<MenuItem> menuItems;
                    List<PromoItem> promoItems;
                    using (MiniProfiler.StepStatic("Menu Items"))
                    {
                        // Runs on areaDal.DataContext. Its menu item list feeds the components and
                        // serving options stages, and its promoItems output feeds the promo stage,
                        // so it must run before them.
                        menuItems = PopulateMenuItems(areaDal.DataContext, site, accountId, renrotecMenu, convenienceCenterCategories, out promoItems, out miciMenus);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Menu Items query", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Components query");
                    sw.Restart();
                    List<Component> components;
                    HashSet<Guid> micMenus;
                    using (MiniProfiler.StepStatic("Components"))
                    {
                        // Depends on menuItems from the previous stage. The returned components
                        // go, together with menuItems, to the serving options stage.
                        components = PopulateComponents(areaDal.DataContext, menuItems, renrotecMenu, accountId, site, out micMenus);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Components query", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Pricing levels and overrides query");
                    sw.Restart();
                    List<PricingOverrideJunction> pricingOverrideJunctions;
                    using (MiniProfiler.StepStatic("Pricing levels and overrides"))
                    {
                        // Uses the loaded menus and outputs pricingOverrideJunctions, which
                        // CreateMenuDefinition needs, so pricing must finish before the menu
                        // definitions stage.
                        PopulatePricingLevels(areaDal.DataContext, menus, site, accountId, renrotecMenu, out pricingOverrideJunctions);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Pricing levels and overrides query", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Serving options query");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Serving options"))
                    {
                        // Needs both menuItems and components, so it runs after both of those
                        // stages.
                        PopulateServingOptions(areaDal.DataContext, menuItems, components, renrotecMenu, site);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Serving options query", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Menu Item Category Rules query");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("MenuItemCategoryRules"))
                    {
                        // A rule is included when the menu item or the component category on its
                        // junction row belongs to the account; either side is enough. The query is
                        // built on cuow and handed to PopulateMenuCache unexecuted.
                        var ruleQ =
                            cuow.MenuItemComponentCategoryRules.Where(
                                r => r.MenuItem.AccountId == accountId || r.ComponentCategory.AccountId == accountId)
                                .Select(r => r.Rule);
                        renrotecMenu.DataDefinitions.Rules =
                            PopulateMenuCache<Renrotec.Integration.DTO.MenuCache.Composite.Rules, MELVAVEL.DAL.Models.Rule, Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite.Rule>(ruleQ);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Menu Item Category Rules query", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Locations query");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Locations"))
                    {
                        // Runs on cuow with the KoisDevice location type id looked up at the
                        // start, so every site uses the same id.
                        PopulateLocations(cuow, renrotecMenu, site, deployDataResult.LocationTypeId);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Locations query", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Promo Items query");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("PromoItems"))
                    {
                        // Maps the promo items that PopulateMenuItems produced for this site.
                        renrotecMenu.DataDefinitions.PromoItems =
                            PopulateMenuCache<Renrotec.Integration.DTO.MenuCache.Composite.PromoItems, PromoItem, Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite.PromoItem>(promoItems);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Promo Items query", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Payment Options query");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Payment options"))
                    {
                        var siteAwarePaymentOptions = new List<PaymentOption>();
                        // For an in-house PMS interface, only options whose Interface is InHouse
                        // are kept. For any other interface, every account-wide option goes
                        // through, and the shared list itself is reused rather than a copy. For
                        // example, options [Cash (InHouse), Card (other)] at an in-house site
                        // yield only Cash.
                        if (site.PaymentSiteSetting.PmsInterface == PaymentSiteSetting.PmsInterfaces.InHouse)
                        {
                            siteAwarePaymentOptions = paymentOptions.Where(po => po.Interface == PaymentOptionInterface.InHouse).ToList();
                        }
                        else
                        {
                            siteAwarePaymentOptions = paymentOptions;
                        }

                        renrotecMenu.DataDefinitions.PaymentOptions = new List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.PaymentOption>();
                        renrotecMenu.DataDefinitions.PaymentOptions = Mapper.Map<List<PaymentOption>, List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.PaymentOption>>(siteAwarePaymentOptions);
                        // The per-site enable/disable pass works on the mapped DTO list, not on
                        // the entities in the shared paymentOptions list.
                        EnableDisablePaymentOptionsPerSite(renrotecMenu.DataDefinitions.PaymentOptions, site);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Payment Options query", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Games query");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Games"))
                    {
                        try
                        {
                            // If reading GameSiteSettings, or any later step in this block, throws
                            // NullReferenceException, the catch below swallows it. Fields already
                            // assigned keep their values, and the rest stay as MenuCache left
                            // them.
                            renrotecMenu.GameDefinitions.Enabled = site.GameSiteSettings.IsEnabled;
                            if (renrotecMenu.GameDefinitions.Enabled)
                            {
                                // Games come from the site's own SiteGames links and are mapped in
                                // link order.
                                var games = site.SiteGames.Select(sg => sg.Game).ToList();
                                renrotecMenu.GameDefinitions.Games =
                                    Mapper.Map<List<Game>, List<Renrotec.Integration.DTO.MenuCache.Composite.Game>>(games);

                                var gameAccountSetting = site.Account.GameAccountSettings;
                                if (gameAccountSetting != null)
                                {
                                    // PurchaseMenuItemId is set only when the account has game
                                    // settings and they carry a MenuItemId; otherwise it keeps its
                                    // default.
                                    if (gameAccountSetting.MenuItemId != null)
                                    {
                                        renrotecMenu.GameDefinitions.PurchaseMenuItemId = gameAccountSetting.MenuItemId.Value;
                                    }
                                }
                            }
                        }
                        catch (NullReferenceException) { }//will happen when site.GameSiteSettings is null
                    }
                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Games query", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Interface Definitions & children query");
                    sw.Restart();
                    // The site's concept id may be null, and it is passed as is to every
                    // concept-keyed settings lookup below.
                    Guid? conceptId = site.ConceptId;
                    // InterfaceDefinitions is replaced by a new object before its lists are
                    // filled, so nothing set on it earlier survives.
                    renrotecMenu.InterfaceDefinitions = new InterfaceDefinition();
                    renrotecMenu.InterfaceDefinitions.InterfaceFonts =
                        Mapper.Map<IEnumerable<UIFontSettingViewModel>, List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite.InterfaceFont>>
                        (ContextUIFontSettingDal.SelectAllSettingsByConcept(conceptId));

                    // Colors are fetched only for the Background UI element type, while fonts,
                    // margins and dimensions take every setting of the concept.
                    renrotecMenu.InterfaceDefinitions.InterfaceColors =
                        Mapper.Map<IEnumerable<UIColorSettingViewModel>, List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite.InterfaceColor>>
                        (ContextUIColorSettingDal.SelectAllSettingsByConceptAndType(conceptId, (int)UIElements.Background));

                    renrotecMenu.InterfaceDefinitions.InterfaceMargins =
                        Mapper.Map<IEnumerable<UIMarginSettingViewModel>, List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite.InterfaceMargin>>
                        (ContextUIMarginSettingDal.SelectAllSettingsByConcept(conceptId));

                    renrotecMenu.InterfaceDefinitions.InterfaceDimensions =
                        Mapper.Map<IEnumerable<UIDimensionSettingViewModel>, List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite.InterfaceDimension>>
                        (ContextUIDimensionSettingDal.SelectAllSettingsByConcept(conceptId));

                    // Media show items come from the site's account, not its concept, so every
                    // site of one account gets the same list.
                    renrotecMenu.InterfaceDefinitions.MediaShowMediaItems =
                        Mapper.Map<IEnumerable<MediaShowItem>, List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite.MediaShowMediaItem>>
                        (site.Account.MediaShowItems);
                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Interface Definitions & children query", sw.ElapsedMilliseconds);

                    // Measured from dtStart, the start of the whole call, not from the start of
                    // this site.
                    var msDataDefinitionsComplete = DateTime.Now.Subtract(dtStart).TotalMilliseconds;

                    Log.DebugFormat("Complete through Data Definitions: {0}ms", msDataDefinitionsComplete);
                    // The cumulative milliseconds are truncated to long for the metric entry.
                    metricsLogger.LogActionDetail("JSON", "Complete through Data Definitions", (long)msDataDefinitionsComplete);

                    metricsLogger.LogActionDetail("JSON", "Start MenuDefinitions");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("MenuDefinitions"))
                    {
                        renrotecMenu.SiteId = site.SiteId;
                        // CreateMenuDefinition reads the already populated renrotecMenu together
                        // with the loaded menus and pricing junctions, which is why it runs after
                        // every data definition stage above.
                        renrotecMenu.MenuDefinitions = CreateMenuDefinition(renrotecMenu, menus, pricingOverrideJunctions);
                        // The generation time is stamped in UTC, while the elapsed-time logs use
                        // differences of local DateTime.Now.
                        renrotecMenu.MenuGeneratedDate = DateTime.UtcNow;
                        Log.DebugFormat("Complete through MenuDefinitions: {0}ms", DateTime.Now.Subtract(dtStart).TotalMilliseconds);
                    }
                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End MenuDefinitions", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start fix MenuItem to match first MenuItemCategoryItem display order");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("fix MenuItem to match first MenuItemCategoryItem display order"))
                    {
                        // Gathers, in traversal order, the menu item of every category item across
                        // all menus and their categories in the menu definitions just built.
                        // Distinct drops repeated entries.
                        var miciDisplayOrders = renrotecMenu.MenuDefinitions.Menu
                            .SelectMany(m => m.MenuMenuCategories.MenuMenuCategory, (m, mcat) => new { m, mcat })
                            .SelectMany(a => a.mcat.MenuItemCategory.MenuItemCategoryItems.MenuItemCategoryItem, (a, micis) =>
                            micis.MenuItem).Distinct().ToList();

                        // Joins the data-definition menu items to those entries by MenuItemId and
                        // keeps the id of each item that has at least one entry with a different
                        // DisplayOrder. The HashSet holds each id once, even when several entries
                        // differ.
                        var modifiedDisplayOrders = renrotecMenu.DataDefinitions.MenuItems.MenuItem
                            .Join(miciDisplayOrders, mi => mi.MenuItemId, mici => mici.MenuItemId, (mi, mici) => new { mi, mici })
                            .Where(a => a.mi.DisplayOrder != a.mici.DisplayOrder)
                            .Select(a => a.mi.MenuItemId).ToHashSet();

                        // Select is used only for its side effect, and ToList forces it to run;
                        // the resulting list is discarded. Each flagged item takes the
                        // DisplayOrder of its first entry. For example, an item with order 5 that
                        // appears as 2 in one category and 7 in a later one is flagged and set to
                        // 2. If its first entry were 5 and a later one 7, it is flagged but keeps
                        // 5.
                        renrotecMenu.DataDefinitions.MenuItems.MenuItem
                            .Where(mi => modifiedDisplayOrders.Contains(mi.MenuItemId))
                            .Select(mi =>
                            {
                                var matchingMici =
                                    miciDisplayOrders.FirstOrDefault(mici => mici.MenuItemId == mi.MenuItemId);
                                if (matchingMici != null)
                                    mi.DisplayOrder = matchingMici.DisplayOrder;
                                return mi;
                            }).ToList();
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End fix MenuItem to match first MenuItemCategoryItem display order", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate AdjustmentReasonLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate AdjustmentReasonLocalizations Data"))
                    {
                        // Every localization stage below follows this pattern. It joins the
                        // localization rows on cuow to this account's languages by
                        // AccountLanguageId, projects straight into the DTO inside the query and
                        // appends the result. For example, with account languages L1 and L2, a row
                        // in language L3 is excluded.
                        var localAdjustmentReasonLocalizations = cuow.AdjustmentReasonLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId),
                            p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.AdjustmentReasonLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                AdjustmentReasonId = p.AdjustmentReasonId,
                                Description = p.Description,
                                Name = p.Name
                            }).ToList();

                        // AddRange appends to a list that must already exist on DataDefinitions,
                        // and nothing here creates it. Each site builds a new DataDefinition, so
                        // these lists hold only this site's results.
                        renrotecMenu.DataDefinitions.AdjustmentReasonLocalizations.AddRange(localAdjustmentReasonLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate AdjustmentReasonLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate AppLocalization Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate AppLocalization Data"))
                    {
                        // App localizations carry a ViewId and a Value instead of a name and
                        // description; the account-language filter is the same.
                        var localAppLocalizations = cuow.AppLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.AppLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                Value = p.Value,
                                ViewId = p.ViewId
                            }).ToList();

                        renrotecMenu.DataDefinitions.AppLocalizations.AddRange(localAppLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate AppLocalization Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate ComponentCategoryLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate ComponentCategoryLocalizations Data"))
                    {
                        // Like most localization stages, this one is filtered by account language
                        // only, not by site, so every site of the same account receives identical
                        // rows.
                        var localComponentCategoryLocalizations = cuow.ComponentCategoryLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.ComponentCategoryLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                ComponentCategoryId = p.ComponentCategoryId,
                                Name = p.Name,
                                Description = p.Description
                            }).ToList();

                        renrotecMenu.DataDefinitions.ComponentCategoryLocalizations.AddRange(localComponentCategoryLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate ComponentCategoryLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate ComponentLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate ComponentLocalizations Data"))
                    {
                        var localComponentLocalizations = cuow.ComponentLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.ComponentLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                ComponentId = p.ComponentId,
                                Name = p.Name,
                                Description = p.Description
                            }).ToList();

                        renrotecMenu.DataDefinitions.ComponentLocalizations.AddRange(localComponentLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate ComponentLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate ConvenienceCenterCategoryLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate ConvenienceCenterCategoryLocalizations Data"))
                    {
                        var localConvenienceCenterCategoryLocalizations = cuow.ConvenienceCenterCategoryLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.ConvenienceCenterCategoryLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                ConvenienceCenterCategoryId = p.ConvenienceCenterCategoryId,
                                Name = p.Name,
                                Description = p.Description
                            }).ToList();

                        renrotecMenu.DataDefinitions.ConvenienceCenterCategoryLocalizations.AddRange(localConvenienceCenterCategoryLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate ConvenienceCenterCategoryLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate CourseLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate CourseLocalizations Data"))
                    {
                        var localCourseLocalizations = cuow.CourseLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.CourseLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                CourseId = p.CourseId,
                                Name = p.Name,
                                Description = p.Description
                            }).ToList();

                        renrotecMenu.DataDefinitions.CourseLocalizations.AddRange(localCourseLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate CourseLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate GratuityLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate GratuityLocalizations Data"))
                    {
                        // Gratuity localizations carry only a name, with no description.
                        var localGratuityLocalizations = cuow.GratuityLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.GratuityLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                GratuityId = p.GratuityId,
                                Name = p.Name,
                            }).ToList();

                        renrotecMenu.DataDefinitions.GratuityLocalizations.AddRange(localGratuityLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate GratuityLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate MenuItemCategoryLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate MenuItemCategoryLocalizations Data"))
                    {
                        var localMenuItemCategoryLocalizations = cuow.MenuItemCategoryLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.MenuItemCategoryLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                MenuItemCategoryId = p.MenuItemCategoryId,
                                Name = p.Name,
                                Description = p.Description
                            }).ToList();

                        renrotecMenu.DataDefinitions.MenuItemCategoryLocalizations.AddRange(localMenuItemCategoryLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate MenuItemCategoryLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate MenuItemLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate MenuItemLocalizations Data"))
                    {
                        var localMenuItemLocalizations = cuow.MenuItemLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.MenuItemLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                MenuItemId = p.MenuItemId,
                                Name = p.Name,
                                Description = p.Description
                            }).ToList();

                        renrotecMenu.DataDefinitions.MenuItemLocalizations.AddRange(localMenuItemLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate MenuItemLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate MenuLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate MenuLocalizations Data"))
                    {
                        var localMenuLocalizations = cuow.MenuLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.MenuLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                MenuId = p.MenuId,
                                Name = p.Name,
                                Description = p.Description
                            }).ToList();

                        renrotecMenu.DataDefinitions.MenuLocalizations.AddRange(localMenuLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate MenuLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate PaymentOptionLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate PaymentOptionLocalizations Data"))
                    {
                        var localPaymentOptionLocalizations = cuow.PaymentOptionLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.PaymentOptionLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                PaymentOptionId = p.PaymentOptionId,
                                Name = p.Name,
                                Description = p.Description
                            }).ToList();

                        renrotecMenu.DataDefinitions.PaymentOptionLocalizations.AddRange(localPaymentOptionLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate PaymentOptionLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate PromoItemLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate PromoItemLocalizations Data"))
                    {
                        // Promo item localizations also carry ExternalUrl and GeneralPromoText
                        // alongside name and description.
                        var localPromoItemLocalizations = cuow.PromoItemLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.PromoItemLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                PromoItemId = p.PromoItemId,
                                Name = p.Name,
                                Description = p.Description,
                                ExternalUrl = p.ExternalUrl,
                                GeneralPromoText = p.GeneralPromoText
                            }).ToList();

                        renrotecMenu.DataDefinitions.PromoItemLocalizations.AddRange(localPromoItemLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate PromoItemLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate ServingOptionCategoryLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate ServingOptionCategoryLocalizations Data"))
                    {
                        var localServingOptionCategoryLocalizations = cuow.ServingOptionCategoryLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.ServingOptionCategoryLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                ServingOptionCategoryId = p.ServingOptionCategoryId,
                                Name = p.Name,
                                Description = p.Description
                            }).ToList();

                        renrotecMenu.DataDefinitions.ServingOptionCategoryLocalizations.AddRange(localServingOptionCategoryLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate ServingOptionCategoryLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate ServingOptionLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate ServingOptionLocalizations Data"))
                    {
                        var localServingOptionLocalizations = cuow.ServingOptionLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.ServingOptionLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                ServingOptionId = p.ServingOptionId,
                                Name = p.Name,
                                Description = p.Description
                            }).ToList();

                        renrotecMenu.DataDefinitions.ServingOptionLocalizations.AddRange(localServingOptionLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate ServingOptionLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate SiteLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate SiteLocalizations Data"))
                    {
                        // Site localizations are filtered by account language and by the current
                        // site, so each site receives only its own localized rows.
                        var currentSiteId = site.SiteId;
                        var localSiteLocalizations = cuow.SiteLocalizations
                            .Where(sl => sl.SiteId == currentSiteId)
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.SiteLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                Address1 = p.Address1,
                                Address2 = p.Address2,
                                City = p.City,
                                CountryCode = p.CountryCode,
                                Name = p.Name,
                                State = p.State,
                                Zip = p.Zip
                            }).ToList();

                        renrotecMenu.DataDefinitions.SiteLocalizations.AddRange(localSiteLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate SiteLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate TaxLocalizations Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate TaxLocalizations Data"))
                    {
                        // Tax localizations carry only a name.
                        var localTaxLocalizations = cuow.TaxLocalizations
                            .Join(cuow.AccountLanguages.Where(a => a.AccountId == accountId), p => p.AccountLanguageId, e => e.AccountLanguageId,
                            (p, e) => new Renrotec.Integration.DTO.MenuCache.Composite.TaxLocalization()
                            {
                                AccountLanguageId = p.AccountLanguageId,
                                TaxId = p.TaxId,
                                Name = p.Name
                            }).ToList();

                        renrotecMenu.DataDefinitions.TaxLocalizations.AddRange(localTaxLocalizations);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate TaxLocalizations Data", sw.ElapsedMilliseconds);

                    metricsLogger.LogActionDetail("JSON", "Start Populate AccountLanguages Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate AccountLanguages Data"))
                    {
                        // Lists every language of the account, whether or not any localization row
                        // above uses it.
                        var accLanguages = cuow.AccountLanguages
                            .Where(a => a.AccountId == accountId)
                            .Select(o => new Renrotec.Integration.DTO.MenuCache.Composite.AccountLanguage()
                            {
                                AccountLanguageId = o.AccountLanguageId,
                                Language = o.Language
                            }).ToList();

                        renrotecMenu.DataDefinitions.AccountLanguages.AddRange(accLanguages);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate AccountLanguages Data", sw.ElapsedMilliseconds);

                    #region "Populate list: GuestUIDefaultLabel 1.3.2.12"
                    metricsLogger.LogActionDetail("JSON", "Start Populate GuestUIDefaultlabels Data");
                    sw.Restart();
                    using (MiniProfiler.StepStatic("Populate GuestUIDefaultlabels Data"))
                    {
                        // Default labels come from the static GuestUIDefaultLabel list rather than
                        // the database, so they are the same for every site and account.
                        var gStrLabels = GuestUIDefaultLabel.GetGuestUIDefaultLabels().Select(o => new Renrotec.Integration.DTO.MenuCache.Composite.GuestUIDefaultLabelSerializable()
                        {
                            ViewId = o.ViewId,
                            DefaultLabel = o.DefaultLabel,
                        }).ToList();

                        renrotecMenu.DataDefinitions.GuestUIDefaultLabelSerializables.AddRange(gStrLabels);
                    }

                    sw.Stop();
                    metricsLogger.LogActionDetail("JSON", "End Populate GuestUIDefaultlabels Data", sw.ElapsedMilliseconds);
                    #endregion

                    #endregion
                    // Containers are added in the order the sites were returned, which sets the
                    // order of entries in a multi-site JSON array.
                    menuCache.Add(new MenuCacheContainer { RenrotecMenuConfiguration = renrotecMenu });
                }
                // The four account-wide DALs are disposed once, after every site is processed,
                // because the lists they filled were read throughout the loop.
                poDal.Dispose();
                cccDal.Dispose();
                pDal.Dispose();
                prDal.Dispose();
                using (MiniProfiler.StepStatic("JSON Serialization"))
                {
                    metricsLogger.LogActionDetail("JSON", "Start JSON Serialization");
                    sw.Restart();
                    // The output shape depends on the site count: more than one site serializes
                    // the whole list as a JSON array, and exactly one serializes that single
                    // container as an object. The list cannot be empty here, because the loop adds
                    // one container per site and the empty case returned earlier.
                    if (menuCache.Count > 1)
                    {
                        sw.Stop();
                        metricsLogger.LogActionDetail("JSON", "End  JSON Serialization", sw.ElapsedMilliseconds);

                        return ObjUtils.JSONSerializeObject(menuCache);
                    }
                    else
                    {
                        sw.Stop();
                        metricsLogger.LogActionDetail("JSON", "End  JSON Serialization", sw.ElapsedMilliseconds);

                        return ObjUtils.JSONSerializeObject(menuCache[0]);
                    }
                }
            }
        }

        /// <summary>
        /// The site JSON builds no CALSAVO file, so the flag is not read.
        /// </summary>
        public string GetDeployDataForIds(Dictionary<Guid, List<Guid>> deployData, bool generateCALSAVOJsonFile)
        {
            // Delegates to the one-argument overload, so both overloads give the same output for
            // the same dictionary.
            return GetDeployDataForIds(deployData);
        }
    }
}
