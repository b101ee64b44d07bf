/*
 * Builds a SQL Server Compact database file holding one site's data, copied from a SQL Server
 * source, and returns it in a CreateCALSAVOResponse. GetDeployDataForIds picks the site and looks
 * up its account. It then checks a constructor flag, an account feature toggle and a per-site
 * database setting, and if any of them is on, CreateSiteSDFviaTopologicalSort creates the empty
 * file and fills it. The fill uses one of two paths. The first runs the populator order that
 * CreateTablePopulationList gets from DependencyCalculator, with a fresh profiled source
 * connection per table. The second runs a hand-written sequence over one source connection and
 * also serializes every table's rows to JSON. Timings go to a DeploymentMetricLogger tagged with
 * DeploymentMetricId. When no switch enables generation, the call throws instead of returning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using MELVAVEL.Common;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;
using MELVAVEL.DAL.Models;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using MELVAVEL.DAL.Service;
using MELVAVEL.DAL.UnitOfWork;
using log4net;
using StackExchange.Profiling;
using StackExchange.Profiling.Data;
using MELVAVEL.Common.Infrastructure.Utils;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.Helpers;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    /// <summary>
    /// Implements IDeployAdapter for the CALSAVO response type. Between calls an instance holds
    /// only its constructor settings and DeploymentMetricId. Each generation run builds its own
    /// contexts, connections, logger and output file, so no per-run state passes from one call to
    /// the next through fields.
    /// </summary>
    public class CALSAVOAdapter : IDeployAdapter<CreateCALSAVOResponse>
    {
        /// <summary>
        /// When true, this forces code-first generation whatever the account's feature toggle or
        /// the site's SitesCodeGenerated rows say. The one-argument constructor leaves it false, so
        /// generation then depends on those two checks alone.
        /// </summary>
        private readonly bool _generateViaCode;
        /// <summary>
        /// Folder in which every .calsavo file is created, each under a new Guid name. This default
        /// stays unless the three-argument constructor receives a non-empty path. Null or an empty
        /// string keeps the default, but whitespace-only text passes the check and becomes the base
        /// path.
        /// </summary>
        private readonly string _destinationBasePath = @"C:\temp\dataqueue";
        /// <summary>
        /// Connection string for the SQL Server source. It is read each time a source connection is
        /// made: once per populator in the sorted mode, and once for the whole sequence in the JSON
        /// mode.
        /// </summary>
        protected string _sourceSqlConnectionString { get; private set; }

        /// <summary>
        /// One logger shared by all instances. In this static initializer GetCurrentMethod returns
        /// the type initializer, so DeclaringType resolves to this class and the logger is named
        /// after it.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Passed, together with a new MelvavelContext, to the DeploymentMetricLogger that
        /// CreateSiteSDFviaTopologicalSort builds. That happens during GetDeployDataForIds, so
        /// callers set this before calling it if the metric entries are to carry the right id.
        /// </summary>
        public Guid DeploymentMetricId { get; set; }

        /// <summary>
        /// Keeps code-first forcing off and the default destination folder, so whether a file is
        /// made depends only on the feature toggle and the site's setting.
        /// </summary>
        public CALSAVOAdapter(string sourceSqlConnectionString)
        {
            _sourceSqlConnectionString = sourceSqlConnectionString;
        }

        /// <summary>
        /// Use this form to force code-first generation or to write files to a folder other than
        /// the default one.
        /// </summary>
        public CALSAVOAdapter(string sourceSqlConnectionString, bool generateViaCode, string destinationBasePath)
        {
            _sourceSqlConnectionString = sourceSqlConnectionString;
            _generateViaCode = generateViaCode;

            if (!string.IsNullOrEmpty(destinationBasePath))
            {
                _destinationBasePath = destinationBasePath;
            }            
        }

        /// <summary>
        /// The site ids in all dictionary entries are flattened into one list, but only the first
        /// one is deployed; the dictionary keys are not used. The call returns only when a file was
        /// produced. Otherwise it throws, so callers never get a response with no CALSAVOFile.
        /// </summary>
        public CreateCALSAVOResponse GetDeployDataForIds(Dictionary<Guid, List<Guid>> deployData)
        {
            // With a single argument the compiler picks this overload, because it needs no default
            // value filled in. It passes false, so only the compact file is produced and the
            // fixed-sequence JSON fill is not used.
            return GetDeployDataForIds(deployData, false);
        }

        /// <summary>
        /// Shared entry for both fill modes. generateCALSAVOJsonFile only chooses between the
        /// hand-written sequence that also returns JSON and the calculator-ordered fill. It has no
        /// effect on whether generation runs at all.
        /// </summary>
        public CreateCALSAVOResponse GetDeployDataForIds(Dictionary<Guid, List<Guid>> deployData, bool generateCALSAVOJsonFile = false)
        {
            // Starts with an empty response. It is replaced only when code-first generation runs,
            // which is what the later null check on CALSAVOFile relies on to tell the two outcomes
            // apart.
            var generateCALSAVOResponse = new CreateCALSAVOResponse();
            var siteIds = new List<Guid>();

            // Enumerating a null deployData throws NullReferenceException here, before the empty
            // check below. Lists are appended in the dictionary's enumeration order. For example,
            // {A: [s1, s2], B: [s3]} gives [s1, s2, s3] when A is enumerated first.
            foreach (var kv in deployData) 
            {
                // A null list value makes AddRange throw ArgumentNullException. An empty list adds
                // nothing, so a dictionary whose lists are all empty reaches the count check below
                // with zero ids.
                siteIds.AddRange(kv.Value);
            }

            // An empty dictionary, or one whose lists are all empty, ends the call here before any
            // database lookup, profiler step or file creation takes place.
            if (siteIds == null || siteIds.Count == 0)
            {
                throw new ArgumentNullException("No site Ids specified.");
            }

            // With the example above this picks s1. Dictionary enumeration order is not a
            // contract, so with more than one key the site chosen can differ from the insertion
            // order of the keys.
            var siteId = siteIds[0];
            // A new ContextHelper per call. The site-to-account lookup and the feature toggle
            // check both go through it before any file is touched.
            var _contextHelper = new ContextHelper();
            // The account id is derived from the chosen site rather than passed in. It feeds the
            // feature toggle check and is then passed, with the site id, to every populator in
            // either fill mode.
            var accountId = _contextHelper.GetAccountIdFromSiteId(siteId);
            // The constructor flag is evaluated first, so when it is true the toggle lookup is
            // skipped by short-circuit evaluation and makes no database call.
            var generateViaCode = _generateViaCode || _contextHelper.IsFeatureToggleEnabled(accountId, Feature.RenrotecMelvavelRevamp);
            
            // This query is deferred; it runs against the database only when Any is evaluated on
            // the next line. Its MelvavelContext is not disposed here.
            var sitesCodeGeneration = new MelvavelContext().SitesCodeGenerated.Where(o => o.SiteId == siteId);

            // True when at least one SitesCodeGenerated row for the site has IsCodeGenerated set.
            // No rows, or rows that all have it false, give false.
            var isCodeFirstGenerationEnabled = sitesCodeGeneration.Any(o => o.IsCodeGenerated);
            // If none of the three switches is on, no file is created and generateCALSAVOResponse
            // stays empty, so the null check below throws.
            if (generateViaCode || isCodeFirstGenerationEnabled)
            {
                // New Revamp Creation Code
                using (MiniProfiler.StepStatic("CALSAVO Creation (Code-first)"))
                {
                    // The helper returns a new response that replaces the empty one. The profiler
                    // step spans the whole creation, including the empty file, every table fill
                    // and, in the JSON mode, serialization.
                    generateCALSAVOResponse = CreateSiteSDFviaTopologicalSort(siteId, accountId, generateCALSAVOJsonFile);
                } 
            }             
            
            // CALSAVOFile is set only at the end of CreateSiteSDFviaTopologicalSort. A null value
            // therefore means code-first generation did not run.
            if (generateCALSAVOResponse.CALSAVOFile != null)
            {
                // The file named by CALSAVOFile is left on disk. Nothing in this class deletes it,
                // so removing it once it is used is up to the caller.
                return generateCALSAVOResponse;
            }

            // Reached only when no switch enabled generation. A failed JSON-mode fill throws an
            // exception of the same type with the same message from its own catch block, so
            // callers cannot tell the two cases apart from the exception alone.
            throw new InvalidOperationException(IntegrationErrorMessages.SDFERROR_CALSAVO_NOT_GENERATED);
        }

        /// <summary>
        /// Creates an empty compact database file with a unique name, then fills it either with the
        /// dependency-sorted populator list or with the fixed sequence that also builds JSON. The
        /// returned response always carries CALSAVOFile. In the JSON mode it also carries CALSAVOJson.
        /// </summary>
        private CreateCALSAVOResponse CreateSiteSDFviaTopologicalSort(Guid siteId, Guid accountId, bool generateCALSAVOJsonFile = false)
        {
            // In the sorted mode CALSAVOJson is never assigned on this object. Only the JSON
            // branch sets it, while CALSAVOFile is set after either branch.
            var generateCALSAVOResponse = new CreateCALSAVOResponse();
            // The logger gets its own MelvavelContext, separate from the one used for the site
            // query. It is built before the file so that the start of generation can be recorded
            // first.
            var deploymentMetricLogger = new DeploymentMetricLogger(new MelvavelContext(), DeploymentMetricId);

            // A fresh Guid per call keeps runs that share the base folder from writing to the same
            // file. For example, "C:\temp\dataqueue\<guid>.calsavo".
            var destinationFilePath = Path.Combine(_destinationBasePath, String.Format("{0}.calsavo", Guid.NewGuid()));

            // Written to log4net at debug level. The next line writes to the deployment metrics,
            // which is a separate output with its own entries.
            Log.Debug("Generating CALSAVO via Code");
            deploymentMetricLogger.LogActionDetail("CALSAVO", "Start Generating CALSAVO via Code");

            // Quoting the path keeps a folder name with spaces or semicolons from splitting the
            // connection string. The same string is used first to create the file and then to
            // connect to it.
            var calsavoConnectionString = string.Format("DataSource=\"{0}\";", destinationFilePath);

            // The engine is disposed as soon as CreateDatabase returns, so it has released the new
            // file before the connection below uses it.
            using (var calsavoEngine = new SqlCeEngine(calsavoConnectionString))
            {
                // The new file holds no tables yet. Everything in it comes from the populators
                // that follow, in whichever order the chosen mode runs them.
                calsavoEngine.CreateDatabase();
            }

            // dst is the single destination connection passed to every populator in both modes,
            // and it is disposed at the end of this block, before FileInfo is built. If a
            // populator throws, the exception leaves through this using: the connection is
            // disposed, the partly filled file stays at destinationFilePath and no response is
            // returned.
            using (var dst = new SqlCeConnection(calsavoConnectionString))
            {
                // One stopwatch serves every timed step. Restart zeroes and starts it before each
                // step, so each logged time covers only that step and not the ones before it.
                var stopwatch = new Stopwatch();

                if (generateCALSAVOJsonFile)
                {
                    deploymentMetricLogger.LogActionDetail("CALSAVO", "Start creating CALSAVO file");
                    // In this mode the whole fill and the JSON serialization are timed as one
                    // step, so no per-table timings reach the metric log.
                    stopwatch.Restart();
                    
                    // In this mode the table order is the hand-written sequence in
                    // PopulateCALSAVOAndRetunJsonFileGenerated, not the calculator's order. A table
                    // added to the calculator must also be added there to appear in the JSON.
                    generateCALSAVOResponse.CALSAVOJson = PopulateCALSAVOAndRetunJsonFileGenerated(dst, siteId, accountId);

                    stopwatch.Stop();
                    // ElapsedMilliseconds is read after Stop. The value therefore covers every
                    // populator in the fixed sequence plus serialization, in milliseconds.
                    deploymentMetricLogger.LogActionDetail("CALSAVO", "Finisihed creating CALSAVO file", stopwatch.ElapsedMilliseconds);
                }
                else
                {
                    // Builds new populator instances on every call. The returned order decides
                    // which table is written to dst first and which later.
                    var sortedList = CreateTablePopulationList();

                    // Populators run one after another. The first exception ends the loop, so the
                    // tables later in the list are not written and no finish entry is logged for
                    // the failing one.
                    foreach (var populator in sortedList)
                    {
                        // Each populator gets its own SqlConnection, wrapped for MiniProfiler and
                        // disposed when that populator finishes. dst, by contrast, is the same
                        // connection for the whole loop.
                        using (var src = CreateProfiledConnection(new SqlConnection(_sourceSqlConnectionString)))
                        {
                            // GetTableName is called once for the start entry and once for the
                            // finish entry. Together the two entries bracket the timed Populate
                            // call.
                            deploymentMetricLogger.LogActionDetail("CALSAVO", "Start creating table " + populator.GetTableName());
                            stopwatch.Restart();

                            // Unlike the JSON mode, nothing from this call is kept here. Only what
                            // the populator writes through dst ends up in the file.
                            populator.Populate(src, dst, accountId, siteId);

                            stopwatch.Stop();
                            // Logged only when Populate returns. A failing populator leaves a
                            // start entry in the metric log with no matching finish entry.
                            deploymentMetricLogger.LogActionDetail("CALSAVO", "Finisihed creating table " + populator.GetTableName(), stopwatch.ElapsedMilliseconds);
                        }
                    }
                }
            }

            // Logged after dst has been disposed, so the recorded end also covers closing the
            // destination connection.
            deploymentMetricLogger.LogActionDetail("CALSAVO", "Finished Generating CALSAVO via Code");

            // This is set in both modes. That is why GetDeployDataForIds treats a non-null CALSAVOFile
            // as success, including in the JSON mode.
            generateCALSAVOResponse.CALSAVOFile = new FileInfo(destinationFilePath);
            return generateCALSAVOResponse;
        }

        /// <summary>
        /// Wraps a SqlConnection that has not been opened yet, so that commands run through it are
        /// recorded by MiniProfiler.Current, the profiler for the current context. The wrapper is
        /// returned as IDbConnection, the type the populators are handed as src.
        /// </summary>
        private IDbConnection CreateProfiledConnection(SqlConnection connection)
        {
            return new ProfiledDbConnection(connection, MiniProfiler.Current);
        }

        /// <summary>
        /// Registers one instance of each populator with a DependencyCalculator and returns the
        /// list from GetCalculationOrder, which the caller runs as is. A populator not added here
        /// never runs in the non-JSON mode, so its table is absent from files made in that mode.
        /// </summary>
        private IList<TablePopulator> CreateTablePopulationList()
        {
            // A new calculator on every call, so the list and its populator instances are rebuilt
            // for each generated file and never reused between runs.
            var calculator = new DependencyCalculator();

            // There are 189 Add calls here, one per populator. The JSON sequence in
            // PopulateCALSAVOAndRetunJsonFileGenerated has its own 189 calls, so a change to
            // either list needs checking against the other.
            calculator.Add(new AdjustmentMenuItemExclusionPopulator());
            calculator.Add(new AdjustmentReasonPopulator());
            calculator.Add(new AdjustmentTypePopulator());
            calculator.Add(new ApplicationConfigurationApplicationMessagePopulator());
            calculator.Add(new ApplicationConfigurationPopulator());
            calculator.Add(new ApplicationMessagePopulator());
            calculator.Add(new ApplicationTypePopulator());
            calculator.Add(new AreaDayPartMenuPopulator());
            calculator.Add(new AreaLocationRouteOverridePopulator());
            calculator.Add(new AreaRolePopulator());
            calculator.Add(new AreaGratuityPopulator());
            calculator.Add(new AreaPopulator());
            calculator.Add(new AreaMenuItemCategoryPopulator());
            calculator.Add(new AreaLocalizationsPopulator());
            calculator.Add(new BreakSiteSettingPopulator());
            calculator.Add(new CardProcessorPopulator());
            calculator.Add(new CoinDispenserPopulator());
            calculator.Add(new ComboQualifierPopulator());
            calculator.Add(new ComboPopulator());
            calculator.Add(new ComponentCategoryPopulator());
            calculator.Add(new ComponentCategoryTagPopulator());
            calculator.Add(new ComponentMediaItemPopulator());
            calculator.Add(new ComponentPopulator());
            calculator.Add(new ComponentSiteLocationRoutePopulator());
            calculator.Add(new ComponentSitePrepCategoryPrepTimePopulator());
            calculator.Add(new CoursePopulator());
            calculator.Add(new CustomerDisplayPopulator());
            calculator.Add(new DayPartPopulator());
            calculator.Add(new DeviceConfigurationPopulator());                       
            calculator.Add(new DeviceEventTypePopulator());
            calculator.Add(new DeviceNicPopulator());
            calculator.Add(new DevicePopulator());
            calculator.Add(new DeliveryPlatformPopulator());
            calculator.Add(new EventTypePopulator());
            calculator.Add(new ExpediteReasonPopulator());
            calculator.Add(new GratuityPopulator());
            calculator.Add(new GratuityTaxPopulator());
            calculator.Add(new ItemReportingCategoryPopulator());
            calculator.Add(new ItemReportingCategoryMenuItemPopulator());
            calculator.Add(new JobAdjustmentReasonPopulator());
            calculator.Add(new JobAreaAccessPopulator());
            calculator.Add(new JobPaymentOptionPopulator());
            calculator.Add(new JobPopulator());
            calculator.Add(new JobPermissionPopulator());
            calculator.Add(new JobToTakeBreakSiteSettingPopulator());
            calculator.Add(new JobManageBreakSiteSettingPopulator());
            calculator.Add(new JobWorkflowPopulator());
            calculator.Add(new KitchenDisplayModePopulator());
            calculator.Add(new KitchenSiteKitchenLocationPopulator());
            calculator.Add(new ListenerTypePopulator());
            calculator.Add(new LaborCategoryPopulator());            
            calculator.Add(new LayoutSiteSettingPopulator());
            calculator.Add(new LayoutSiteMediaItemPopulator());
            calculator.Add(new LocationOrderTypePopulator());
            calculator.Add(new LocationPrinterPopulator());
            calculator.Add(new LocationPopulator());
            calculator.Add(new MediaDisplayTypePopulator());
            calculator.Add(new MediaItemPresentationTypePopulator());
            calculator.Add(new MediaItemPopulator());
            calculator.Add(new MediaShowMediaItemPopulator());
            calculator.Add(new MediaTypePopulator());
            calculator.Add(new MenuItemCategoryPopulator());
            calculator.Add(new MenuItemCategoryItemPopulator());
            calculator.Add(new MenuItemCategoryMediaItemPopulator());
            calculator.Add(new MenuItemCategoryTagPopulator());
            calculator.Add(new MenuItemComponentCategoryRulePopulator());
            calculator.Add(new MenuItemComponentPopulator());
            calculator.Add(new MenuItemComponentServingOptionPopulator());
            calculator.Add(new MenuItemPrepCategoryPopulator());
            calculator.Add(new MenuItemPopulator());
            calculator.Add(new MenuItemTaxPopulator());
            calculator.Add(new MenuItemTypePopulator());
            calculator.Add(new MenuMenuCategoryPopulator());
            calculator.Add(new MenuPopulator());
            calculator.Add(new MenuTaxPopulator());
            calculator.Add(new MessageTypePopulator());
            calculator.Add(new ModePopulator());
            calculator.Add(new ConvenienceCenterCategoriesPopulator());
            calculator.Add(new OrderTypePopulator());
            calculator.Add(new PaidOutReasonPopulator());
            calculator.Add(new PaymentAuthorizationStatusPopulator());
            calculator.Add(new PaymentDevicePopulator());
            calculator.Add(new PaymentOptionPopulator());
            calculator.Add(new PaymentOptionTypePopulator());
            calculator.Add(new PaymentReasonPopulator());
            calculator.Add(new PermissionPopulator());
            calculator.Add(new PrepCategoryPopulator());            
            calculator.Add(new PricingLevelJunctionPopulator());
            calculator.Add(new PricingLevelPopulator());            
            calculator.Add(new PrinterFailoverPrinterPopulator());
            calculator.Add(new PrinterModelPopulator());
            calculator.Add(new PrinterPopulator());
            calculator.Add(new ProgramQualifierPopulator());
            calculator.Add(new ProgramPopulator());
            calculator.Add(new PromoDisplayEventTypePopulator());
            calculator.Add(new PromoItemPopulator());
            calculator.Add(new PromoMediaItemPopulator());
            calculator.Add(new PromoTypePopulator());
            calculator.Add(new QualifierAreaPopulator());
            calculator.Add(new QualifierMenuItemExclusionPopulator());
            calculator.Add(new QualifierMenuItemPopulator());
            calculator.Add(new QualifierPopulator());            
            calculator.Add(new RolePermissionPopulator());
            calculator.Add(new RolePopulator());
            calculator.Add(new RulePopulator());
            calculator.Add(new SalesCategoryPopulator());
            calculator.Add(new ScalePopulator());
            calculator.Add(new ScannerPopulator());            
            calculator.Add(new ServingOptionCategoryPopulator());
            calculator.Add(new ServingOptionCategoryTagPopulator());
            calculator.Add(new ServingOptionPopulator());
            calculator.Add(new SiteHourPopulator());
            calculator.Add(new SiteMenuItemLocationRoutePopulator());            
            calculator.Add(new SitePopulator());
            calculator.Add(new StaffFacingSiteMenuItemCategoriesPopulator());
            calculator.Add(new StaffFacingSiteSettingsPopulator());
            calculator.Add(new SurveyPopulator());
            calculator.Add(new SurveyQuestionPopulator());            
            calculator.Add(new SurveysSurveyQuestionPopulator());
            calculator.Add(new SystemSettingPopulator());
            calculator.Add(new TaxPopulator());
            calculator.Add(new TopicPopulator());            
            calculator.Add(new UserJobRatePopulator());
            calculator.Add(new UserRolePopulator());
            calculator.Add(new UserPopulator());
            // AccountLanguagePopulator is registered late in this list, but its place among the
            // Add calls has no bearing on the JSON mode, whose fixed sequence runs it first.
            calculator.Add(new AccountLanguagePopulator());
            calculator.Add(new AdjustmentReasonLocalizationsPopulator());
            calculator.Add(new ComponentCategoryLocalizationsPopulator());
            calculator.Add(new ComponentLocalizationsPopulator());
            calculator.Add(new ConvenienceCenterCategoryLocalizationsPopulator());
            calculator.Add(new CourseLocalizationsPopulator());
            calculator.Add(new GratuityLocalizationsPopulator());
            calculator.Add(new MenuItemCategoryLocalizationsPopulator());
            calculator.Add(new MenuItemLocalizationsPopulator());
            calculator.Add(new MenuLocalizationsPopulator());
            calculator.Add(new PaymentOptionLocalizationsPopulator());
            calculator.Add(new PromoItemLocalizationsPopulator());
            calculator.Add(new ReceiptAccountSettingLocalizationsPopulator());
            calculator.Add(new ReceiptSiteSettingLocalizationsPopulator());
            calculator.Add(new ReportingCategoryPopulator());
            calculator.Add(new ReportingSalesCategoryPopulator());
            calculator.Add(new ServingOptionCategoryLocalizationsPopulator());
            calculator.Add(new ServingOptionLocalizationsPopulator());
            calculator.Add(new SiteLocalizationsPopulator());
            calculator.Add(new TaxLocalizationsPopulator());
            calculator.Add(new ReceiptLabelLocalizationPopulator());            
            calculator.Add(new SiteDeliveryLocationsPopulator());
            calculator.Add(new WebOrderingPaymentOptionsPopulator());
            calculator.Add(new WebOrderingAreasPopulator());            
            calculator.Add(new WebOrderingChowlyDeliveryPlatformPopulator());
            calculator.Add(new WorkflowPopulator());
            calculator.Add(new ComboQualifierUpchargePopulator());
            calculator.Add(new DeviceAlternateLocationPopulator());
            calculator.Add(new ComboQualifierUpchargeItemPopulator());
            calculator.Add(new MenuItemCategoryAdjustmentReasonInclusionPopulator());
            calculator.Add(new PaymentOptionInActiveSitePopulator());
            calculator.Add(new DrawerPopulator());
            calculator.Add(new AdjustmentReasonTaxPopulator());
            calculator.Add(new AreaSitePopulator());            
            calculator.Add(new ComponentCategoryMediaItemPopulator());
            calculator.Add(new DeviceLocationPopulator());
            calculator.Add(new EntityTypePopulator());
            calculator.Add(new FunctionPopulator());
            calculator.Add(new InterfaceColorPopulator());
            calculator.Add(new InterfaceDimensionPopulator());
            calculator.Add(new InterfaceFontPopulator());
            calculator.Add(new InterfaceMarginPopulator());
            calculator.Add(new InterfaceMediaItemPopulator());
            calculator.Add(new KitchenDestinationDisplayModePopulator());
            calculator.Add(new LocationUserPopulator());
            calculator.Add(new MediaItemTagPopulator());
            calculator.Add(new MenuItemMediaItemPopulator());
            calculator.Add(new MenuMediaItemPopulator());
            calculator.Add(new OperationModePopulator());
            calculator.Add(new PermissionFunctionPopulator());
            calculator.Add(new PricedObjectExternalCodePopulator());
            calculator.Add(new PricingOverridePopulator());
            calculator.Add(new PricingOverrideJunctionPopulator());
            calculator.Add(new ProgramEntityPopulator());
            calculator.Add(new ServingOptionCategoryMediaItemPopulator());
            calculator.Add(new ServingOptionMediaItemPopulator());
            calculator.Add(new SiteTransactionPopulator());
            calculator.Add(new TaxCategoryPopulator());
            calculator.Add(new TaxRatePopulator());
            calculator.Add(new TaxRuleSetPopulator());
            calculator.Add(new TaxTablePopulator());
            calculator.Add(new TimeCardSessionPopulator());
            calculator.Add(new UserExternalMapPopulator());
            calculator.Add(new UserPermissionPopulator());

            // The caller iterates this list once. The per-table start and finish entries therefore
            // appear in the metric log in this order.
            return calculator.GetCalculationOrder();
        }        

        /// <summary>
        /// Fills dst table by table in the fixed order written below and collects each populator's
        /// rows into one CALSAVO object, then serializes it. Because the order is hand-written, a
        /// populator must stay below the ones whose tables it depends on.
        /// </summary>
        private string PopulateCALSAVOAndRetunJsonFileGenerated(SqlCeConnection dst, Guid siteId, Guid accountId)
        {
            // The try covers every populator and the serialization. Any failure in them, whether
            // in reading, writing or serializing, is logged and then turned into the same
            // InvalidOperationException.
            try
            {
                // Each populator's typed result is stored on this object, one property per table.
                // The whole object is serialized only after every table has been filled.
                var calsavo = new CALSAVO();

                // Unlike the sorted mode, one source connection serves every populator in this
                // sequence. It is disposed only after the last one has run.
                using (var src = CreateProfiledConnection(new SqlConnection(_sourceSqlConnectionString)))
                {
                    // Each line writes one table into dst and assigns that table's rows, typed as
                    // the given model, to the matching property for the JSON. AccountLanguages is
                    // the first table written in this mode.
                    calsavo.AccountLanguages = new AccountLanguagePopulator().Populate<AccountLanguages>(src, dst, accountId, siteId);
                    calsavo.AdjustmentTypes = new AdjustmentTypePopulator().Populate<AdjustmentTypes>(src, dst, accountId, siteId);
                    calsavo.AdjustmentReasons = new AdjustmentReasonPopulator().Populate<AdjustmentReasons>(src, dst, accountId, siteId);
                    calsavo.MenuItemTypes = new MenuItemTypePopulator().Populate<MenuItemTypes>(src, dst, accountId, siteId);
                    calsavo.SalesCategories = new SalesCategoryPopulator().Populate<SalesCategories>(src, dst, accountId, siteId);
                    // MenuItems is written after MenuItemTypes and SalesCategories. The menu item
                    // exclusion and adjustment reason rows follow it.
                    calsavo.MenuItems = new MenuItemPopulator().Populate<MenuItems>(src, dst, accountId, siteId);
                    calsavo.AdjustmentMenuItemExclusions = new AdjustmentMenuItemExclusionPopulator().Populate<AdjustmentMenuItemExclusions>(src, dst, accountId, siteId);
                    calsavo.AdjustmentReasonLocalizations = new AdjustmentReasonLocalizationsPopulator().Populate<AdjustmentReasonLocalizations>(src, dst, accountId, siteId);
                    calsavo.AdjustmentReasonTaxes = new AdjustmentReasonTaxPopulator().Populate<AdjustmentReasonTaxes>(src, dst, accountId, siteId);
                    calsavo.ApplicationTypes = new ApplicationTypePopulator().Populate<ApplicationTypes>(src, dst, accountId, siteId);
                    calsavo.ApplicationConfigurations = new ApplicationConfigurationPopulator().Populate<ApplicationConfigurations>(src, dst, accountId, siteId);
                    calsavo.MessageTypes = new MessageTypePopulator().Populate<MessageTypes>(src, dst, accountId, siteId);
                    calsavo.ApplicationMessages = new ApplicationMessagePopulator().Populate<ApplicationMessages>(src, dst, accountId, siteId);
                    // This combined table comes after both ApplicationConfigurations and
                    // ApplicationMessages, the two tables named in it. Keep it below them if the
                    // sequence is reordered.
                    calsavo.ApplicationConfigurationApplicationMessages = new ApplicationConfigurationApplicationMessagePopulator().Populate<ApplicationConfigurationApplicationMessages>(src, dst, accountId, siteId);
                    calsavo.KitchenDisplayModes = new KitchenDisplayModePopulator().Populate<KitchenDisplayModes>(src, dst, accountId, siteId);
                    calsavo.KitchenSiteKitchenLocations = new KitchenSiteKitchenLocationPopulator().Populate<KitchenSiteKitchenLocations>(src, dst, accountId, siteId);
                    calsavo.Modes = new ModePopulator().Populate<Modes>(src, dst, accountId, siteId);
                    calsavo.Areas = new AreaPopulator().Populate<Areas>(src, dst, accountId, siteId);
                    calsavo.DayParts = new DayPartPopulator().Populate<DayParts>(src, dst, accountId, siteId);
                    calsavo.Menus = new MenuPopulator().Populate<Menus>(src, dst, accountId, siteId);
                    calsavo.AreaDayPartMenus = new AreaDayPartMenuPopulator().Populate<AreaDayPartMenus>(src, dst, accountId, siteId);
                    calsavo.Gratuities = new GratuityPopulator().Populate<Gratuities>(src, dst, accountId, siteId);
                    calsavo.AreaGratuities = new AreaGratuityPopulator().Populate<AreaGratuities>(src, dst, accountId, siteId);
                    calsavo.AreaLocalizations = new AreaLocalizationsPopulator().Populate<AreaLocalizations>(src, dst, accountId, siteId);
                    calsavo.OrderTypes = new OrderTypePopulator().Populate<OrderTypes>(src, dst, accountId, siteId);
                    calsavo.Locations = new LocationPopulator().Populate<Locations>(src, dst, accountId, siteId);
                    calsavo.AreaLocationRouteOverrides = new AreaLocationRouteOverridePopulator().Populate<AreaLocationRouteOverrides>(src, dst, accountId, siteId);
                    calsavo.AreaMenuItemCategories = new AreaMenuItemCategoryPopulator().Populate<AreaMenuItemCategories>(src, dst, accountId, siteId);
                    calsavo.UserRoles = new UserRolePopulator().Populate<UserRoles>(src, dst, accountId, siteId);
                    calsavo.AreaRoles = new AreaRolePopulator().Populate<AreaRoles>(src, dst, accountId, siteId);
                    calsavo.AreaSites = new AreaSitePopulator().Populate<AreaSites>(src, dst, accountId, siteId);
                    calsavo.BreakSiteSettings = new BreakSiteSettingPopulator().Populate<BreakSiteSettings>(src, dst, accountId, siteId);
                    calsavo.CardProcessors = new CardProcessorPopulator().Populate<CardProcessors>(src, dst, accountId, siteId);
                    calsavo.CoinDispensers = new CoinDispenserPopulator().Populate<CoinDispensers>(src, dst, accountId, siteId);
                    calsavo.Combos = new ComboPopulator().Populate<Combos>(src, dst, accountId, siteId);
                    calsavo.ComboQualifiers = new ComboQualifierPopulator().Populate<ComboQualifiers>(src, dst, accountId, siteId);
                    calsavo.Qualifiers = new QualifierPopulator().Populate<Qualifiers>(src, dst, accountId, siteId);
                    calsavo.ComboQualifierUpcharges = new ComboQualifierUpchargePopulator().Populate<ComboQualifierUpcharges>(src, dst, accountId, siteId);
                    calsavo.ComboQualifierUpchargeItems = new ComboQualifierUpchargeItemPopulator().Populate<ComboQualifierUpchargeItems>(src, dst, accountId, siteId);
                    calsavo.ComponentCategoryTags = new ComponentCategoryTagPopulator().Populate<ComponentCategoryTags>(src, dst, accountId, siteId);
                    calsavo.ComponentCategories = new ComponentCategoryPopulator().Populate<ComponentCategories>(src, dst, accountId, siteId);
                    calsavo.ComponentCategoryLocalizations = new ComponentCategoryLocalizationsPopulator().Populate<ComponentCategoryLocalizations>(src, dst, accountId, siteId);
                    calsavo.ComponentCategoryMediaItems = new ComponentCategoryMediaItemPopulator().Populate<ComponentCategoryMediaItems>(src, dst, accountId, siteId);
                    calsavo.Components = new ComponentPopulator().Populate<Components>(src, dst, accountId, siteId);
                    calsavo.ComponentLocalizations = new ComponentLocalizationsPopulator().Populate<ComponentLocalizations>(src, dst, accountId, siteId);
                    calsavo.MediaItemPresentationTypes = new MediaItemPresentationTypePopulator().Populate<MediaItemPresentationTypes>(src, dst, accountId, siteId);
                    calsavo.MediaItems = new MediaItemPopulator().Populate<MediaItems>(src, dst, accountId, siteId);
                    calsavo.ComponentMediaItems = new ComponentMediaItemPopulator().Populate<ComponentMediaItems>(src, dst, accountId, siteId);
                    calsavo.Printers = new PrinterPopulator().Populate<Printers>(src, dst, accountId, siteId);
                    calsavo.Drawers = new DrawerPopulator().Populate<Drawers>(src, dst, accountId, siteId);
                    calsavo.DeviceConfigurations = new DeviceConfigurationPopulator().Populate<DeviceConfigurations>(src, dst, accountId, siteId);
                    calsavo.CustomerDisplays = new CustomerDisplayPopulator().Populate<CustomerDisplays>(src, dst, accountId, siteId);
                    calsavo.PaymentDevices = new PaymentDevicePopulator().Populate<PaymentDevices>(src, dst, accountId, siteId);
                    calsavo.ListenerTypes = new ListenerTypePopulator().Populate<ListenerTypes>(src, dst, accountId, siteId);
                    calsavo.Devices = new DevicePopulator().Populate<Devices>(src, dst, accountId, siteId);
                    calsavo.Sites = new SitePopulator().Populate<Sites>(src, dst, accountId, siteId);
                    calsavo.ComponentSiteLocationRoutes = new ComponentSiteLocationRoutePopulator().Populate<ComponentSiteLocationRoutes>(src, dst, accountId, siteId);
                    calsavo.ComponentSitePrepCategoryPrepTimes = new ComponentSitePrepCategoryPrepTimePopulator().Populate<ComponentSitePrepCategoryPrepTimes>(src, dst, accountId, siteId);
                    calsavo.ConvenienceCenterCategories = new ConvenienceCenterCategoriesPopulator().Populate<ConvenienceCenterCategories>(src, dst, accountId, siteId);
                    calsavo.ConvenienceCenterCategoryLocalizations = new ConvenienceCenterCategoryLocalizationsPopulator().Populate<ConvenienceCenterCategoryLocalizations>(src, dst, accountId, siteId);
                    calsavo.Courses = new CoursePopulator().Populate<Courses>(src, dst, accountId, siteId);
                    calsavo.CourseLocalizations = new CourseLocalizationsPopulator().Populate<CourseLocalizations>(src, dst, accountId, siteId);
                    calsavo.DeviceAlternateLocations = new DeviceAlternateLocationPopulator().Populate<DeviceAlternateLocations>(src, dst, accountId, siteId);
                    calsavo.Topics = new TopicPopulator().Populate<Topics>(src, dst, accountId, siteId);
                    calsavo.EventTypes = new EventTypePopulator().Populate<EventTypes>(src, dst, accountId, siteId);
                    calsavo.DeviceEventTypes = new DeviceEventTypePopulator().Populate<DeviceEventTypes>(src, dst, accountId, siteId);
                    calsavo.DeviceLocations = new DeviceLocationPopulator().Populate<DeviceLocations>(src, dst, accountId, siteId);
                    calsavo.DeviceNics = new DeviceNicPopulator().Populate<DeviceNics>(src, dst, accountId, siteId);
                    calsavo.DeliveryPlatforms = new DeliveryPlatformPopulator().Populate<DeliveryPlatforms>(src, dst, accountId, siteId);
                    calsavo.EntityTypes = new EntityTypePopulator().Populate<EntityTypes>(src, dst, accountId, siteId);
                    calsavo.ExpediteReasons = new ExpediteReasonPopulator().Populate<ExpediteReasons>(src, dst, accountId, siteId);
                    calsavo.Functions = new FunctionPopulator().Populate<Functions>(src, dst, accountId, siteId);
                    calsavo.GratuityLocalizations = new GratuityLocalizationsPopulator().Populate<GratuityLocalizations>(src, dst, accountId, siteId);
                    calsavo.Taxes = new TaxPopulator().Populate<Taxes>(src, dst, accountId, siteId);
                    calsavo.GratuityTaxes = new GratuityTaxPopulator().Populate<GratuityTaxes>(src, dst, accountId, siteId);
                    calsavo.InterfaceColors = new InterfaceColorPopulator().Populate<InterfaceColors>(src, dst, accountId, siteId);
                    calsavo.InterfaceDimensions = new InterfaceDimensionPopulator().Populate<InterfaceDimensions>(src, dst, accountId, siteId);
                    calsavo.InterfaceFonts = new InterfaceFontPopulator().Populate<InterfaceFonts>(src, dst, accountId, siteId);
                    calsavo.InterfaceMargins = new InterfaceMarginPopulator().Populate<InterfaceMargins>(src, dst, accountId, siteId);
                    calsavo.InterfaceMediaItems = new InterfaceMediaItemPopulator().Populate<InterfaceMediaItems>(src, dst, accountId, siteId);
                    // The type argument is spelled with its full namespace, so it resolves to the
                    // CALSAVOModels type. A bare name would be ambiguous if another imported
                    // namespace declared the same type. Unlike most models here, this one and the
                    // next have singular names.
                    calsavo.ItemReportingCategories = new ItemReportingCategoryPopulator().Populate<MELVAVEL.DTOAdapter.CALSAVOModels.ItemReportingCategory>(src, dst, accountId, siteId);
                    calsavo.ItemReportingCategoryMenuItems = new ItemReportingCategoryMenuItemPopulator().Populate<MELVAVEL.DTOAdapter.CALSAVOModels.ItemReportingCategoryMenuItem>(src, dst, accountId, siteId);
                    calsavo.LaborCategories = new LaborCategoryPopulator().Populate<LaborCategories>(src, dst, accountId, siteId);
                    calsavo.Jobs = new JobPopulator().Populate<Jobs>(src, dst, accountId, siteId);
                    calsavo.JobAdjustmentReasons = new JobAdjustmentReasonPopulator().Populate<JobAdjustmentReasons>(src, dst, accountId, siteId);
                    calsavo.JobAreasAccesses = new JobAreaAccessPopulator().Populate<JobAreasAccesses>(src, dst, accountId, siteId);
                    calsavo.JobManageBreakSiteSettings = new JobManageBreakSiteSettingPopulator().Populate<JobManageBreakSiteSettings>(src, dst, accountId, siteId);
                    calsavo.PaymentOptionTypes = new PaymentOptionTypePopulator().Populate<PaymentOptionTypes>(src, dst, accountId, siteId);
                    calsavo.PaymentOptions = new PaymentOptionPopulator().Populate<PaymentOptions>(src, dst, accountId, siteId);
                    // PaymentOptionTypes and PaymentOptions are both written just above this
                    // job-to-payment-option table, keeping both named tables ahead of it.
                    calsavo.JobPaymentOptions = new JobPaymentOptionPopulator().Populate<JobPaymentOptions>(src, dst, accountId, siteId);
                    calsavo.Permissions = new PermissionPopulator().Populate<Permissions>(src, dst, accountId, siteId);
                    calsavo.JobPermissions = new JobPermissionPopulator().Populate<JobPermissions>(src, dst, accountId, siteId);
                    calsavo.JobToTakeBreakSiteSettings = new JobToTakeBreakSiteSettingPopulator().Populate<JobToTakeBreakSiteSettings>(src, dst, accountId, siteId);
                    calsavo.Workflows = new WorkflowPopulator().Populate<Workflows>(src, dst, accountId, siteId);
                    // Workflows is written on the line before JobWorkflows, and Jobs was written
                    // earlier, so both named sides are ahead of this table.
                    calsavo.JobWorkflows = new JobWorkflowPopulator().Populate<JobWorkflows>(src, dst, accountId, siteId);
                    calsavo.KitchenDestinationDisplayModes = new KitchenDestinationDisplayModePopulator().Populate<KitchenDestinationDisplayModes>(src, dst, accountId, siteId);
                    calsavo.LayoutSiteMediaItems = new LayoutSiteMediaItemPopulator().Populate<LayoutSiteMediaItems>(src, dst, accountId, siteId);
                    calsavo.LayoutSiteSettings = new LayoutSiteSettingPopulator().Populate<LayoutSiteSettings>(src, dst, accountId, siteId);
                    calsavo.LocationOrderTypes = new LocationOrderTypePopulator().Populate<LocationOrderTypes>(src, dst, accountId, siteId);
                    calsavo.LocationPrinters = new LocationPrinterPopulator().Populate<LocationPrinters>(src, dst, accountId, siteId);
                    calsavo.LocationUsers = new LocationUserPopulator().Populate<LocationUsers>(src, dst, accountId, siteId);
                    calsavo.MediaDisplayTypes = new MediaDisplayTypePopulator().Populate<MediaDisplayTypes>(src, dst, accountId, siteId);
                    calsavo.MediaItemTags = new MediaItemTagPopulator().Populate<MediaItemTags>(src, dst, accountId, siteId);
                    calsavo.MediaShowMediaItems = new MediaShowMediaItemPopulator().Populate<MediaShowMediaItems>(src, dst, accountId, siteId);
                    calsavo.MediaTypes = new MediaTypePopulator().Populate<MediaTypes>(src, dst, accountId, siteId);
                    calsavo.MenuItemCategoryTags = new MenuItemCategoryTagPopulator().Populate<MenuItemCategoryTags>(src, dst, accountId, siteId);
                    // MenuItemCategoryTags is written just before the categories, and the category
                    // inclusion, item, localization and media rows follow right after.
                    calsavo.MenuItemCategories = new MenuItemCategoryPopulator().Populate<MenuItemCategories>(src, dst, accountId, siteId);
                    calsavo.MenuItemCategoryAdjustmentReasonInclusions = new MenuItemCategoryAdjustmentReasonInclusionPopulator().Populate<MenuItemCategoryAdjustmentReasonInclusions>(src, dst, accountId, siteId);
                    calsavo.MenuItemCategoryItems = new MenuItemCategoryItemPopulator().Populate<MenuItemCategoryItems>(src, dst, accountId, siteId);
                    calsavo.MenuItemCategoryLocalizations = new MenuItemCategoryLocalizationsPopulator().Populate<MenuItemCategoryLocalizations>(src, dst, accountId, siteId);
                    calsavo.MenuItemCategoryMediaItems = new MenuItemCategoryMediaItemPopulator().Populate<MenuItemCategoryMediaItems>(src, dst, accountId, siteId);
                    calsavo.Rules = new RulePopulator().Populate<Rules>(src, dst, accountId, siteId);
                    calsavo.MenuItemComponentCategoryRules = new MenuItemComponentCategoryRulePopulator().Populate<MenuItemComponentCategoryRules>(src, dst, accountId, siteId);
                    calsavo.MenuItemComponents = new MenuItemComponentPopulator().Populate<MenuItemComponents>(src, dst, accountId, siteId);
                    calsavo.ServingOptionCategoryTags = new ServingOptionCategoryTagPopulator().Populate<ServingOptionCategoryTags>(src, dst, accountId, siteId);
                    calsavo.ServingOptionCategories = new ServingOptionCategoryPopulator().Populate<ServingOptionCategories>(src, dst, accountId, siteId);
                    calsavo.ServingOptions = new ServingOptionPopulator().Populate<ServingOptions>(src, dst, accountId, siteId);
                    calsavo.MenuItemComponentServingOptions = new MenuItemComponentServingOptionPopulator().Populate<MenuItemComponentServingOptions>(src, dst, accountId, siteId);
                    calsavo.MenuItemLocalizations = new MenuItemLocalizationsPopulator().Populate<MenuItemLocalizations>(src, dst, accountId, siteId);
                    calsavo.MenuItemMediaItems = new MenuItemMediaItemPopulator().Populate<MenuItemMediaItems>(src, dst, accountId, siteId);
                    calsavo.PrepCategories = new PrepCategoryPopulator().Populate<PrepCategories>(src, dst, accountId, siteId);
                    // PrepCategories is written on the line before, so the prep category rows
                    // exist in dst before the rows that pair menu items with them.
                    calsavo.MenuItemPrepCategories = new MenuItemPrepCategoryPopulator().Populate<MenuItemPrepCategories>(src, dst, accountId, siteId);
                    calsavo.MenuItemTaxes = new MenuItemTaxPopulator().Populate<MenuItemTaxes>(src, dst, accountId, siteId);
                    calsavo.MenuLocalizations = new MenuLocalizationsPopulator().Populate<MenuLocalizations>(src, dst, accountId, siteId);
                    calsavo.MenuMediaItems = new MenuMediaItemPopulator().Populate<MenuMediaItems>(src, dst, accountId, siteId);
                    calsavo.MenuMenuCategories = new MenuMenuCategoryPopulator().Populate<MenuMenuCategories>(src, dst, accountId, siteId);
                    calsavo.MenuTaxes = new MenuTaxPopulator().Populate<MenuTaxes>(src, dst, accountId, siteId);
                    calsavo.OperationModes = new OperationModePopulator().Populate<OperationModes>(src, dst, accountId, siteId);
                    calsavo.PaymentAuthorizationStatuses = new PaymentAuthorizationStatusPopulator().Populate<PaymentAuthorizationStatuses>(src, dst, accountId, siteId);
                    calsavo.PaymentOptionLocalizations = new PaymentOptionLocalizationsPopulator().Populate<PaymentOptionLocalizations>(src, dst, accountId, siteId);
                    calsavo.PaymentReasons = new PaymentReasonPopulator().Populate<PaymentReasons>(src, dst, accountId, siteId);
                    calsavo.PermissionFunctions = new PermissionFunctionPopulator().Populate<PermissionFunctions>(src, dst, accountId, siteId);
                    calsavo.PricedObjectExternalCodes = new PricedObjectExternalCodePopulator().Populate<PricedObjectExternalCodes>(src, dst, accountId, siteId);
                    calsavo.PricingLevels = new PricingLevelPopulator().Populate<PricingLevels>(src, dst, accountId, siteId);
                    calsavo.PricingLevelJunctions = new PricingLevelJunctionPopulator().Populate<PricingLevelJunctions>(src, dst, accountId, siteId);
                    calsavo.PricingOverrideJunctions = new PricingOverrideJunctionPopulator().Populate<PricingOverrideJunctions>(src, dst, accountId, siteId);
                    calsavo.PricingOverrides = new PricingOverridePopulator().Populate<PricingOverrides>(src, dst, accountId, siteId);
                    calsavo.PrinterFailoverPrinters = new PrinterFailoverPrinterPopulator().Populate<PrinterFailoverPrinters>(src, dst, accountId, siteId);
                    calsavo.PrinterModels = new PrinterModelPopulator().Populate<PrinterModels>(src, dst, accountId, siteId);
                    calsavo.ProgramEntities = new ProgramEntityPopulator().Populate<ProgramEntities>(src, dst, accountId, siteId);
                    calsavo.Programs = new ProgramPopulator().Populate<Programs>(src, dst, accountId, siteId);
                    calsavo.ProgramQualifiers = new ProgramQualifierPopulator().Populate<ProgramQualifiers>(src, dst, accountId, siteId);
                    calsavo.PromoDisplayEventTypes = new PromoDisplayEventTypePopulator().Populate<PromoDisplayEventTypes>(src, dst, accountId, siteId);
                    calsavo.PromoItemLocalizations = new PromoItemLocalizationsPopulator().Populate<PromoItemLocalizations>(src, dst, accountId, siteId);
                    calsavo.PromoTypes = new PromoTypePopulator().Populate<PromoTypes>(src, dst, accountId, siteId);
                    calsavo.PromoItems = new PromoItemPopulator().Populate<PromoItems>(src, dst, accountId, siteId);
                    calsavo.PromoMediaItems = new PromoMediaItemPopulator().Populate<PromoMediaItems>(src, dst, accountId, siteId);
                    calsavo.QualifierAreas = new QualifierAreaPopulator().Populate<QualifierAreas>(src, dst, accountId, siteId);
                    calsavo.QualifierMenuItemExclusions = new QualifierMenuItemExclusionPopulator().Populate<QualifierMenuItemExclusions>(src, dst, accountId, siteId);
                    calsavo.QualifierMenuItems = new QualifierMenuItemPopulator().Populate<QualifierMenuItems>(src, dst, accountId, siteId);
                    calsavo.ReceiptAccountSettingLocalizations = new ReceiptAccountSettingLocalizationsPopulator().Populate<ReceiptAccountSettingLocalizations>(src, dst, accountId, siteId);
                    calsavo.ReceiptSiteSettingLocalizations = new ReceiptSiteSettingLocalizationsPopulator().Populate<ReceiptSiteSettingLocalizations>(src, dst, accountId, siteId);
                    calsavo.ReceiptLabelLocalizations = new ReceiptLabelLocalizationPopulator().Populate<ReceiptLabelLocalizations>(src, dst, accountId, siteId);
                    // The names differ here: ReportingCategoryPopulator fills
                    // ReportingCategoryItems, and on the next line ReportingSalesCategoryPopulator
                    // fills ReportingSalesCategoryItems.
                    calsavo.ReportingCategoryItems = new ReportingCategoryPopulator().Populate<ReportingCategoryItems>(src, dst, accountId, siteId);
                    calsavo.ReportingSalesCategoryItems = new ReportingSalesCategoryPopulator().Populate<ReportingSalesCategoryItems>(src, dst, accountId, siteId);
                    calsavo.Roles = new RolePopulator().Populate<Roles>(src, dst, accountId, siteId);
                    // Roles is written on the line before and Permissions earlier, so both named
                    // tables are ahead of RolePermissions.
                    calsavo.RolePermissions = new RolePermissionPopulator().Populate<RolePermissions>(src, dst, accountId, siteId);
                    calsavo.Scales = new ScalePopulator().Populate<Scales>(src, dst, accountId, siteId);
                    calsavo.Scanners = new ScannerPopulator().Populate<Scanners>(src, dst, accountId, siteId);
                    calsavo.ServingOptionCategoryLocalizations = new ServingOptionCategoryLocalizationsPopulator().Populate<ServingOptionCategoryLocalizations>(src, dst, accountId, siteId);
                    calsavo.ServingOptionCategoryMediaItems = new ServingOptionCategoryMediaItemPopulator().Populate<ServingOptionCategoryMediaItems>(src, dst, accountId, siteId);
                    calsavo.ServingOptionLocalizations = new ServingOptionLocalizationsPopulator().Populate<ServingOptionLocalizations>(src, dst, accountId, siteId);
                    calsavo.ServingOptionMediaItems = new ServingOptionMediaItemPopulator().Populate<ServingOptionMediaItems>(src, dst, accountId, siteId);
                    calsavo.SiteDeliveryLocations = new SiteDeliveryLocationsPopulator().Populate<SiteDeliveryLocations>(src, dst, accountId, siteId);
                    calsavo.SiteHours = new SiteHourPopulator().Populate<SiteHours>(src, dst, accountId, siteId);
                    calsavo.SiteLocalizations = new SiteLocalizationsPopulator().Populate<SiteLocalizations>(src, dst, accountId, siteId);
                    calsavo.SiteMenuItemLocationRoutes = new SiteMenuItemLocationRoutePopulator().Populate<SiteMenuItemLocationRoutes>(src, dst, accountId, siteId);
                    calsavo.SiteTransactions = new SiteTransactionPopulator().Populate<SiteTransactions>(src, dst, accountId, siteId);
                    calsavo.StaffFacingSiteMenuItemCategories = new StaffFacingSiteMenuItemCategoriesPopulator().Populate<StaffFacingSiteMenuItemCategories>(src, dst, accountId, siteId);
                    calsavo.StaffFacingSiteSettings = new StaffFacingSiteSettingsPopulator().Populate<StaffFacingSiteSettings>(src, dst, accountId, siteId);
                    calsavo.SurveyQuestions = new SurveyQuestionPopulator().Populate<SurveyQuestions>(src, dst, accountId, siteId);
                    calsavo.Surveys = new SurveyPopulator().Populate<Surveys>(src, dst, accountId, siteId);
                    // SurveysSurveyQuestionPopulator, named with the plural Surveys, fills the
                    // SurveySurveyQuestions property. It runs after both Surveys and
                    // SurveyQuestions.
                    calsavo.SurveySurveyQuestions = new SurveysSurveyQuestionPopulator().Populate<SurveySurveyQuestions>(src, dst, accountId, siteId);
                    calsavo.SystemSettings = new SystemSettingPopulator().Populate<SystemSettings>(src, dst, accountId, siteId);
                    calsavo.TaxRates = new TaxRatePopulator().Populate<TaxRates>(src, dst, accountId, siteId);
                    calsavo.TaxCategories = new TaxCategoryPopulator().Populate<TaxCategories>(src, dst, accountId, siteId);
                    calsavo.TaxLocalizations = new TaxLocalizationsPopulator().Populate<TaxLocalizations>(src, dst, accountId, siteId);
                    calsavo.TaxRuleSets = new TaxRuleSetPopulator().Populate<TaxRuleSets>(src, dst, accountId, siteId);
                    calsavo.TaxTables = new TaxTablePopulator().Populate<TaxTables>(src, dst, accountId, siteId);
                    calsavo.TimeCardSessions = new TimeCardSessionPopulator().Populate<TimeCardSessions>(src, dst, accountId, siteId);
                    calsavo.UserExternalMaps = new UserExternalMapPopulator().Populate<UserExternalMaps>(src, dst, accountId, siteId);
                    calsavo.Users = new UserPopulator().Populate<Users>(src, dst, accountId, siteId);
                    // Users is written on the line before, so user rows exist in dst before the
                    // job rate and permission rows that follow.
                    calsavo.UserJobRates = new UserJobRatePopulator().Populate<UserJobRates>(src, dst, accountId, siteId);
                    calsavo.UserPermissions = new UserPermissionPopulator().Populate<UserPermissions>(src, dst, accountId, siteId);
                    calsavo.WebOrderingPaymentOptions = new WebOrderingPaymentOptionsPopulator().Populate<WebOrderingPaymentOptions>(src, dst, accountId, siteId);
                    calsavo.WebOrderingAreas = new WebOrderingAreasPopulator().Populate<WebOrderingAreas>(src, dst, accountId, siteId);
                    calsavo.WebOrderingChowlyDeliveryPlatforms = new WebOrderingChowlyDeliveryPlatformPopulator().Populate<WebOrderingChowlyDeliveryPlatforms>(src, dst, accountId, siteId);
                    calsavo.PaidOutReasons = new PaidOutReasonPopulator().Populate<PaidOutReasons>(src, dst, accountId, siteId);
                    // Last populator in the sequence. Anything added below it runs with every
                    // earlier table already written to dst and before serialization.
                    calsavo.PaymentOptionInActiveSites = new PaymentOptionInActiveSitePopulator().Populate<PaymentOptionInActiveSites>(src, dst, accountId, siteId);
                }
                // Serialization happens after the source connection is disposed, so it uses only
                // the data already held in calsavo.
                return ObjUtils.JSONSerializeObject(calsavo);
            }
            catch (Exception ex)
            {                
                // String concatenation calls Exception.ToString, so the entry carries the type,
                // message, stack trace and any inner exceptions. It is the only place the original
                // cause is recorded.
                Log.Error("Generating CALSAVO Json file failed, ERROR: " + ex);
                // The new exception is built without the caught one as its inner exception.
                // Callers of GetDeployDataForIds therefore get just the fixed message and must
                // read the log to learn what failed.
                throw new InvalidOperationException(IntegrationErrorMessages.SDFERROR_CALSAVO_NOT_GENERATED);
            }
        }
    }
}
