/*
 * Exposes reporting operations as a WCF service: each operation takes a device id and a date
 * range, business date or id, and forwards the query to the report handler, the cashout manager or
 * the drawer manager. Most operations check the device id first, log the call, and then pass on
 * only the dates and filters, not the device id. The DSR queries ask the time clock factory on
 * each call whether a time clock manager exists, and use the labor-inclusive handler query when it
 * does. PrintReport builds a print request, uses this class's own query methods to fill its data
 * for the requested report type, and sends it to the print engine. When no end date is given,
 * payroll and timekeeping get it from a TimeClockService built from the same collaborators.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Drawer;
using Renrotec.DrawerManagement;
using Renrotec.MoneyManagement;
using Renrotec.Common.Exceptions;
using Renrotec.ConfigurationManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.Reporting.Application.Interface;
using Renrotec.TeamManagement;
using Renrotec.TimeClockManagement;
using Renrotec.Common.Utils;
using Renrotec.WebServices.WCF;
using log4net;
using CyvoFen.Core.DTO.Printing;
using CyvoFen.Core.DTO.Reporting;
using CyvoFen.Core.DTO.Reporting.Adjustments;
using CyvoFen.Core.DTO.Reporting.Dsr;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.Sales;
using CyvoFen.Core.DTO.Reporting.Teams;
using Renrotec.WebServices.Performance;
using PrintRequest = Renrotec.WebServices.Data.PrintRequest;
using BreakType = Renrotec.DAL.DTO.TimeClock.BreakType;

namespace Renrotec.WebServices
{
    /// <summary>
    /// The service holds no state of its own besides the injected collaborators, so each operation
    /// depends only on its arguments and on what those collaborators return.
    /// </summary>
    [SaveOperationContextInSynchronizationContext]
    [LogUnhandledExceptions]
    [PerformanceCounters("Renrotec.WebServices.ReportService", "RENROTEC Report web service API")]
    public class ReportService : IReportService
    {
        /// <summary>
        /// The logger is named after the declaring type, found through reflection, so every message
        /// here is logged under ReportService.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Supplies almost all report data; its queries take only dates and filters and never the
        /// device id.
        /// </summary>
        private readonly IReportHandlerService _reportService;
        /// <summary>
        /// Checked on every DSR call and by the break notification list to see whether a time clock
        /// manager is available; it is also handed to TimeClockService when a pay period end date
        /// must be computed.
        /// </summary>
        private readonly ITimeClockFactory _timeClockFactory;
        private readonly IConfigurationManager _configurationManager;
        /// <summary>
        /// Used for break notifications and passed to TimeClockService; PrintReport prints through
        /// PrintEngineManager.Instance instead of this field.
        /// </summary>
        private readonly IPrintEngineManager _printEngineManager;
        /// <summary>
        /// Backs the cashout id lists, the stored and pending cashout DSR data, and the cashout
        /// print cases.
        /// </summary>
        private readonly ICashoutManager _cashoutManager;
        private readonly ITeamManager _teamManager;
        /// <summary>
        /// Turns drawer ids into the drawer name map that the drawer DSR needs, and lists drawers
        /// for user sessions.
        /// </summary>
        private readonly IDrawerManager _drawerManager;

        /// <summary>
        /// Only timeClockFactory is checked for null here; the other collaborators are stored as
        /// given, and a null one fails only when an operation that uses it runs.
        /// </summary>
        public ReportService(IReportHandlerService reportService, ITimeClockFactory timeClockFactory, IConfigurationManager configurationManager, IPrintEngineManager printEngineManager, ICashoutManager cashoutManager, ITeamManager teamManager, IDrawerManager drawerManager)
        {
            if (null == timeClockFactory) throw new ArgumentNullException("timeClockFactory");
            _reportService = reportService;
            _timeClockFactory = timeClockFactory;
            _configurationManager = configurationManager;
            _printEngineManager = printEngineManager;
            _cashoutManager = cashoutManager;
            _teamManager = teamManager;
            _drawerManager = drawerManager;
        }

        /// <summary>
        /// The device check runs before the log line and the query, so a call it rejects is neither
        /// logged nor queried; the handler receives only the date range.
        /// </summary>
        public List<Adjustment> GetAdjustments(Guid deviceId, DateTime startDate, DateTime endDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetAdjustments called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);
            return _reportService.GetAdjustments(startDate, endDate);
        }

        public List<AdjustmentDetail> GetAdjustmentDetails(Guid deviceId, DateTime startDate, DateTime endDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetAdjustmentDetails called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);
            return _reportService.GetAdjustmentDetails(startDate, endDate);
        }

        /// <summary>
        /// Same flow as the adjustment queries; the component variant below differs only in the
        /// handler method it calls.
        /// </summary>
        public List<CategorySalesData> GetCategorySales(Guid deviceId, DateTime startDate, DateTime endDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetCategorySales called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);
            return _reportService.GetCategorySales(startDate, endDate);
        }

        public List<CategorySalesData> GetComponentCategorySales(Guid deviceId, DateTime startDate, DateTime endDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetComponentCategorySales called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);
            return _reportService.GetComponentCategorySales(startDate, endDate);
        }

        /// <summary>
        /// If a time clock manager is available, the handler returns the DSR with labor data;
        /// otherwise it returns sales data only. The check runs again on every call and nothing is
        /// cached.
        /// </summary>
        public DsrData GetDsr(Guid deviceId, DateTime startDate, DateTime endDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetDSRData called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);
            if (TimeClockIsEnabled())
            {
                return _reportService.GetDsrAndLabor(startDate, endDate);
            }
            return _reportService.GetDsr(startDate, endDate);
        }

        /// <summary>
        /// Chooses between the labor and non-labor handler queries in the same way as GetDsr; the
        /// owner id list is forwarded unchanged and only appears in the log through its ToString.
        /// </summary>
        public DsrData GetDsrByOwnerIds(Guid deviceId, DateTime startDate, DateTime endDate, List<Guid> ownerIds)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetDsrByOwnerIds called. deviceId={0}, startDate={1}, endDate={2}, ownerIds={3}",
                deviceId, startDate, endDate, ownerIds);
            if (TimeClockIsEnabled())
            {
                return _reportService.GetDsrAndLaborByOwnerIds(startDate, endDate, ownerIds);
            }
            return _reportService.GetDsrByOwnerIds(startDate, endDate, ownerIds);
        }

        /// <summary>
        /// Same choice between labor and non-labor queries as GetDsr, filtered by location ids.
        /// </summary>
        public DsrData GetDsrByLocationIds(Guid deviceId, DateTime startDate, DateTime endDate, List<Guid> locationIds)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetDsrByLocationIds called. deviceId={0}, startDate={1}, endDate={2}, locationIds={3}",
                deviceId, startDate, endDate, locationIds);
            if (TimeClockIsEnabled())
            {
                return _reportService.GetDsrAndLaborByLocationIds(startDate, endDate, locationIds);
            }
            return _reportService.GetDsrByLocationIds(startDate, endDate, locationIds);
        }

        /// <summary>
        /// No device check and no time clock choice here: it always calls the handler's team number
        /// query. The team numbers are not logged.
        /// </summary>
        public DsrData GetDsrByTeamNumbers(Guid deviceId, DateTime startDate, DateTime endDate, List<int> teamNumbers)
        {
            Log.DebugFormat("GetDsrByTeamNumbers called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);
            return _reportService.GetDsrByTeamNumbers(startDate, endDate, teamNumbers);
        }

        public DsrData GetDsrByTeamNumbersAndLocationIds(Guid deviceId, DateTime startDate, DateTime endDate, List<int> teamNumbers, List<Guid> locationIds)
        {
            Log.DebugFormat("GetDsrByTeamNumbersAndLocationIds called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);
            return TimeClockIsEnabled() 
                ? _reportService.GetDsrAndLaborByTeamNumbersAndLocationIds(startDate, endDate, teamNumbers, locationIds) 
                : _reportService.GetDsrAndLaborByTeamNumbersAndLocationIds(startDate, endDate, teamNumbers, locationIds);
        }

        /// <summary>
        /// Filters by owners and locations together; it chooses between the labor and non-labor
        /// queries as GetDsr does.
        /// </summary>
        public DsrData GetDsrByOwnerIdsAndLocationIds(Guid deviceId, DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetDsrByOwnerIdsAndLocationIds called. deviceId={0}, startDate={1}, endDate={2}, ownerIds={3}, locationIds={4}",
                deviceId, startDate, endDate, ownerIds, locationIds);
            if (TimeClockIsEnabled())
            {
                return _reportService.GetDsrAndLaborByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds);
            }
            return _reportService.GetDsrByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds);
        }
        
        /// <summary>
        /// Drawer names are looked up first because the handler expects a map of drawer to name
        /// rather than bare ids. This operation makes no device check.
        /// </summary>
        public DsrData GetDsrByDrawers(Guid deviceId, DateTime startDate, DateTime endDate, List<Guid> drawerIds)
        {

            Log.DebugFormat("GetDsrByDrawers called. deviceId={0}, startDate={1}, endDate={2}, drawerIds={3}",
                deviceId, startDate, endDate, drawerIds);
            var drawerNameMap = _drawerManager.GetDsrDrawerNames(drawerIds);

            return _reportService.GetDsrByDrawers(drawerNameMap, startDate, endDate);
        }

        /// <summary>
        /// Takes no arguments and does no device check or logging; it returns the handler's result
        /// directly.
        /// </summary>
        public Glance GetGlance()
        {
            var result = _reportService.GetGlance();
            return result;
        }

        /// <summary>
        /// The result is a list of owner ids found in the date range, which callers can use as the
        /// owner filter for GetDsrByOwnerIds.
        /// </summary>
        public List<Guid> GetUserSessionOwners(Guid deviceId, DateTime startDate, DateTime endDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetUserSessionOwners called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);

            return _reportService.GetUserSessionOwners(startDate, endDate);
        }

        /// <summary>
        /// The dates are only logged; the drawer manager call takes no range. A failure is logged
        /// here and then rethrown with its original stack through a bare throw.
        /// </summary>
        public List<DeviceDrawer> GetUserSessionsDeviceDrawers(Guid deviceId, DateTime startDate, DateTime endDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetUserSessionsDeviceDrawers called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);
            try
            {
                return _drawerManager.GetDeviceDrawersThatAreInSessionsOrPaidOuts();
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// These cashout operations pass straight through to the cashout manager with no device
        /// check and no logging. Each pair holds a cashout id and a string.
        /// </summary>
        public List<KeyValuePair<Guid, string>> GetCashoutIdsForEntireHouseByBusinessDate(DateTime businessDate)
        {
            return _cashoutManager.GetCashoutIdsForEntireHouseByBusinessDate(businessDate);
        }

        public List<KeyValuePair<Guid, string>> GetCashoutIdsByBusinessDate(DateTime businessDate, Guid userId)
        {
            return _cashoutManager.GetCashoutIdsByBusinessDate(businessDate, userId);
        }

        public List<KeyValuePair<Guid, string>> GetCashoutIdsForDrawerByBusinessDate(DateTime businessDate, Guid drawerId)
        {
            return _cashoutManager.GetCashoutIdsForDrawerByBusinessDate(businessDate, drawerId);
        }


        /// <summary>
        /// Returns the stored DSR data for one cashout id; PrintReport uses the same manager call
        /// for its receipt and cashout-by-id cases.
        /// </summary>
        public DsrData GetCashoutDsrDataById(Guid cashoutId)
        {
            return _cashoutManager.GetCashoutById(cashoutId);
        }

        /// <summary>
        /// Pending cashout data is requested for a business date plus one user, one drawer, or the
        /// whole house, depending on the operation.
        /// </summary>
        public DsrData GetCashoutPendingDsrDataByUserId(DateTime businessDate, Guid userId)
        {
            return _cashoutManager.GetPendingCashout(businessDate, userId);
        }

        public DsrData GetCashoutPendingDsrDataByDrawerId(DateTime businessDate, Guid drawerId)
        {
            return _cashoutManager.GetPendingCashoutByDrawerId(businessDate, drawerId);
        }

        public DsrData GetCashoutPendingDsrDataForEntireHouse(DateTime businessDate)
        {
            return _cashoutManager.GetPendingCashoutForEntireHouse(businessDate);
        }

        /// <summary>
        /// Item sales, payments and paid-outs use the same validate, log and forward pattern, with
        /// only the date range passed to the handler.
        /// </summary>
        public List<ItemSale> GetItemSales(Guid deviceId, DateTime startDate, DateTime endDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetItemSales called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);
            return _reportService.GetItemSales(startDate, endDate);
        }

        public PaymentData GetPaymentData(Guid deviceId, DateTime startDate, DateTime endDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetPaymentData called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);
            return _reportService.GetPaymentData(startDate, endDate);
        }

        public PaidoutData GetPaidoutData(Guid deviceId, DateTime startDate, DateTime endDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetPaidoutData called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);
            return _reportService.GetPaidoutData(startDate, endDate);
        }

        /// <summary>
        /// A null end date means the current pay period. That end is computed by a temporary
        /// TimeClockService built from this instance and the injected managers. A failure there is
        /// logged and rethrown. The log line comes after this step, so it shows the date actually
        /// used.
        /// </summary>
        public List<PayRecordSummary> GetPayroll(Guid deviceId, DateTime? payrollEndDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            var endDatetimeToUse = DateTime.MinValue;
            try
            {
                endDatetimeToUse = (payrollEndDate == null)
                                       ? new TimeClockService(_timeClockFactory, this, _configurationManager, _printEngineManager, _teamManager, _drawerManager)
                                             .GetCurrentPayPeriodEndDateTime()
                                       : payrollEndDate.Value;
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Error getting payroll end date. {0}", ex);
                throw;
            }
            Log.DebugFormat("GetPayroll called. deviceId={0}, payrollEndDate={1}",
                deviceId, endDatetimeToUse);
            // The one-week pay period flag is read from the server site settings on each call, so
            // the handler gets the current setting alongside the resolved end date.
            return _reportService.GetPayroll(endDatetimeToUse, ApplicationSettings.ServerSite.OneWeekPayPeriod);
        }

        /// <summary>
        /// Resolves the end date as GetPayroll does, but the handler's timekeeping query takes only
        /// that date and no pay period flag.
        /// </summary>
        public List<TimeRecordSummary> GetTimeKeeping(Guid deviceId, DateTime? payrollEndDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            var endDatetimeToUse = DateTime.MinValue;
            try
            {
                endDatetimeToUse = (payrollEndDate == null)
                                       ? new TimeClockService(_timeClockFactory, this, _configurationManager, _printEngineManager, _teamManager, _drawerManager)
                                             .GetCurrentPayPeriodEndDateTime()
                                       : payrollEndDate.Value;
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Error getting payroll end date. {0}", ex);
                throw;
            }
            Log.DebugFormat("GetTimeKeeping called. deviceId={0}, payrollEndDate={1}",
                deviceId, endDatetimeToUse);
            var result = _reportService.GetTimeKeeping(endDatetimeToUse);
            return result;
        }

        private List<TimeRecordSummary> AddSampleBreakRecords(List<TimeRecordSummary> summaryList)
        {
            foreach (TimeRecordSummary summary in summaryList)
            {
                foreach (TimeRecordWithPay timerecords in summary.TimeRecords)
                {
                    DateTime clockdate = DateTime.ParseExact(timerecords.ClockOutDate + ' ' + timerecords.ClockOutTime,
                                                             "d/M/yyyy h:mm tt",
                                                             System.Globalization.CultureInfo.InvariantCulture);
                    DateTime date = DateTime.ParseExact(timerecords.ClockInDate + ' ' + timerecords.ClockInTime,
                                                        "d/M/yyyy h:mm tt",
                                                        System.Globalization.CultureInfo.InvariantCulture);
                    int i = 0;
                    while (date.AddMinutes(15) < clockdate)
                    {
                        date = date.AddMinutes(15);                        
                        BreakRecord brk = new BreakRecord();
                        if (i % 2 == 0)
                        {
                            brk.BreakName = "Rest Break";
                            brk.BreakScheduleDate = date.ToString("d/M/yyyy");
                            brk.BreakScheduleTime = date.ToString("hh:mm tt");
                            brk.ClockInViolation = false;
                            brk.ClockOutViolation = false;
                            brk.ClockInRemarks = "";
                            brk.ClockOutRemarks = "";
                            brk.BreakType = (int)BreakType.Rest;
                            brk.ClockOutDate = date.ToString("d/M/yyyy");
                            brk.ClockOutTime = date.ToString("hh:mm tt");
                            brk.ClockInDate = date.AddMinutes(5).ToString("d/M/yyyy");
                            brk.ClockInTime = date.AddMinutes(5).ToString("hh:mm tt");
                        }
                        else if (i % 3 == 0)
                        {
                            brk.BreakName = "Rest Break";
                            brk.BreakScheduleDate = date.ToString("d/M/yyyy");
                            brk.BreakScheduleTime = date.ToString("hh:mm tt");
                            brk.ClockOutViolation = true;
                            brk.ClockInViolation = true;
                            brk.ClockOutRemarks = "No rest break.";
                            brk.ClockInRemarks = "";
                            brk.BreakType = (int)BreakType.Rest;
                            brk.ClockOutDate = null;
                            brk.ClockOutTime = null;
                            brk.ClockInDate = null;
                            brk.ClockInTime = null;
                        }
                        else
                        {
                            brk.BreakName = "Lunch Break";
                            brk.BreakScheduleDate = date.ToString("d/M/yyyy");
                            brk.BreakScheduleTime = date.ToString("hh:mm tt");
                            brk.ClockOutViolation = true;
                            brk.ClockInViolation = false;
                            brk.ClockOutRemarks = "Late break.";
                            brk.ClockInRemarks = "";
                            brk.BreakType = (int)BreakType.Lunch;
                            brk.ClockOutDate = date.AddMinutes(2).ToString("d/M/yyyy");
                            brk.ClockOutTime = date.AddMinutes(2).ToString("hh:mm tt");
                            brk.ClockInDate = date.AddMinutes(7).ToString("d/M/yyyy");
                            brk.ClockInTime = date.AddMinutes(7).ToString("hh:mm tt");
                        }
                        timerecords.BreakRecords.Add(brk);
                        i++;
                    }
                }
            }
            return summaryList;
        }

        /// <summary>
        /// Delegates with an empty category list, which yields an empty job id list, the same input
        /// that an unfiltered call to the filtered operation gives the handler.
        /// </summary>
        public HourlySummary GetHourlySalesAndLabor(Guid deviceId, DateTime businessDate)
        {
            return GetFilteredHourlySalesAndLabor(deviceId, businessDate, new List<Guid>());
        }

        /// <summary>
        /// A null category list is logged as "--"; otherwise the ids are logged joined with
        /// semicolons.
        /// </summary>
        public HourlySummary GetFilteredHourlySalesAndLabor(Guid deviceId, DateTime businessDate, List<Guid> laborCategoryIds)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetHourlySalesAndLabor called. deviceId={0}, payrollEndDate={1}, laborCategoryIds={2}",
                deviceId, businessDate, laborCategoryIds != null ? String.Join(";", laborCategoryIds.ToArray()):"--");
            // Every job record is loaded through JobDal so that labor categories can be mapped to
            // job ids here, before the handler query.
            var jobdal = new JobDal();
            var jobs = jobdal.SelectRecordAll();

            var JobIds = new List<Guid>();
            // Keeps jobs whose labor category is in the filter; jobs without a category are
            // dropped. Example: filter {A}, jobs J1 (A), J2 (B), J3 (none) gives [J1]. A null or
            // empty filter leaves the list empty, and so does a filter that matches no job.
            if (laborCategoryIds != null && laborCategoryIds.Any()) JobIds = jobs.Where(j => j.LaborCategoryId.HasValue && laborCategoryIds.Contains(j.LaborCategoryId.Value)).Select(j => j.JobId).ToList();
            return _reportService.GetHourlySalesAndLabor(businessDate, JobIds);
        }

        /// <summary>
        /// No device check is made. If no time clock manager is available, an empty list is
        /// returned. Null start or end dates are passed on unchanged to both the break list query
        /// and the notification builder.
        /// </summary>
        public List<UserBreakNotifications> GetBreakNotificationList(Guid deviceId, DateTime? startDate, DateTime? endDate)
        {
            var userBreakNotifications = new List<UserBreakNotifications>();
            ITimeClockManager timeClockManager;
            _timeClockFactory.TryGetTimeClockManager(out timeClockManager);
            if (null != timeClockManager)
            {
                userBreakNotifications.AddRange(
                    _printEngineManager.GetUserBreakNotifications(timeClockManager.GetBreakList(startDate, endDate), startDate,
                                                                  endDate));
            }
            return userBreakNotifications;
        }

        /// <summary>
        /// The data for each report type comes from this class's public query methods, so the
        /// device check and logging of those methods also run when printing.
        /// </summary>
        public void PrintReport(Guid deviceId, Guid printerId, PrintRequest printRequest)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            // Fields shared by all report types are filled before the switch; each case then adds
            // its dates and data. The site name comes from the server site settings, not from the
            // request.
            var printReq = new CyvoFen.Core.DTO.Reporting.PrintRequest
                               {
                                   ReportType = printRequest.ReportType,
                                   SiteName = ApplicationSettings.ServerSite.Name,
                                   SortOptions = printRequest.SortOptions,
                                   SearchFilter = printRequest.SearchFilter,
                                   IncludeOnlyUsersClockedIn = printRequest.IncludeOnlyUsersClockedIn,
                                   IncludeBreakRecords = printRequest.IncludeBreakRecords
                               };
            // Printing goes through the singleton print engine instance, not the injected print
            // engine manager.
            IPrintEngineManager printEngineManager = PrintEngineManager.Instance;
            // Report types with no case here match nothing, so the method returns without printing
            // or raising an error.
            switch (printRequest.ReportType)
            {
                case ReportType.CategorySummary:
                    // Validation comes before any .Value read. Example: if EndDate is missing, the
                    // caller gets the "Start and End Dates required" fault and not an
                    // InvalidOperationException from the nullable.
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.Data = GetCategorySales(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value);
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.ComponentCategorySummary:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.Data = GetComponentCategorySales(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value);
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.DiscountAdjustmentSummary:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.Data = GetAdjustments(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value);
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.DiscountAdjustmentDetail:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.Data = GetAdjustmentDetails(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value);
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.HourlySalesAndLabor:
                    // This report covers a single business date, so only the start date is
                    // required and the end date is set equal to it. A null labor category list
                    // becomes an empty one, which means no job filter.
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, false, false);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printReq.ReportStartDate;
                    var result = new List<HourlySummary>
                                     {
                                         GetFilteredHourlySalesAndLabor(deviceId, printRequest.StartDate.Value,
                                                                        printRequest.LaborCategoryIds !=
                                                                        null
                                                                            ? printRequest.LaborCategoryIds
                                                                            : new List<Guid>())
                                     };
                    printReq.Data = result;
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.DSR:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    // Each DSR case wraps its single result in a one-item list for the print
                    // request data.
                    printReq.Data = new List<DsrData>
                                        {
                                            GetDsr(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value)
                                        };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.DSRFilteredByOwners:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.Data = new List<DsrData>
                                        {
                                            GetDsrByOwnerIds(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value, printRequest.UserIds)
                                        };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.DSRFilteredByLocations:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.Data = new List<DsrData>
                                        {
                                            GetDsrByLocationIds(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value, printRequest.LocationIds)
                                        };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.DSRFilteredByOwnersAndLocations:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.Data = new List<DsrData>
                                        {
                                            GetDsrByOwnerIdsAndLocationIds(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value, printRequest.UserIds, printRequest.LocationIds)
                                        };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.DSRFilteredByTeams:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.Data = new List<DsrData>
                                        {
                                            GetDsrByTeamNumbers(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value,
                                                                printRequest.TeamNumbers)
                                        };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.DSRFilteredByTeamsAndLocations:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.Data = new List<DsrData>
                                        {
                                            GetDsrByTeamNumbersAndLocationIds(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value,
                                                                printRequest.TeamNumbers, printRequest.LocationIds)
                                        };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.DSRFilteredByDrawer:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    // The request's single drawer id is wrapped in a list to fit the multi-drawer
                    // query.
                    printReq.Data = new List<DsrData>
                                        {
                                            GetDsrByDrawers(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value, new List<Guid>{printRequest.DrawerId})
                                        };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.Timekeeping:
                    // Only the end date is required; the report start and end are both set to it.
                    // Because that date is known to exist, GetTimeKeeping never falls back to the
                    // current pay period here.
                    ValidateDateRequirements(false, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.EndDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    // The break type filter is copied only for timekeeping and break notification
                    // reports.
                    printReq.BreakTypeFilter = printRequest.BreakTypeFilter;
                    printReq.Data = GetTimeKeeping(deviceId, printRequest.EndDate);
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.Payroll:
                    // Payroll follows the timekeeping rules: only the end date is required and it
                    // is used for both report dates.
                    ValidateDateRequirements(false, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.EndDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.Data = GetPayroll(deviceId, printRequest.EndDate);
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                // All of these report types share one payment data fetch; printReq.ReportType, set
                // above, tells the printer which one to render.
                case ReportType.AdvSales:
                case ReportType.AdvReturns:
                case ReportType.AdvVoids:
                case ReportType.AdvRefunds:
                case ReportType.AdvPreAuth:
                case ReportType.AdvRedeem:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.Data = new List<PaymentData>()
                                        {
                                            GetPaymentData(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value)
                                        };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.PaidOuts:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    var paidOutPrintabledata = GetPaidoutData(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value);
                    // Only the paid-out list is printed, not the whole PaidoutData object.
                    printReq.Data = paidOutPrintabledata.Paidouts;
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.CashoutDSRFromCashoutId:
                    // The cashout id is checked before the dates. The end date is not required,
                    // and any supplied end date is ignored; both report dates are the start date.
                    ValidateCashoutId(printRequest);
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, false, printRequest.EndDate.HasValue);
                    var dsrData = _cashoutManager.GetCashoutById(printRequest.CashoutId);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate= printRequest.StartDate.Value;
                    printReq.Data = new List<DsrData> { dsrData };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.CashoutDSRForUserIdPendingCashout:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, false, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.StartDate.Value;
                    // Only the first user id in the request is used. An empty UserIds list makes
                    // First throw InvalidOperationException.
                    DsrData pendingDsrData = _cashoutManager.GetPendingCashout(printRequest.StartDate.Value, printRequest.UserIds.First());
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.StartDate.Value;
                    printReq.Data = new List<DsrData> { pendingDsrData };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.CashoutDSRForDrawerIdPendingCashout:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, false, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.StartDate.Value;
                    // Uses the request's single drawer id and the start date as the business date.
                    DsrData pendingDsrDataForDrawerId = _cashoutManager.GetPendingCashoutByDrawerId(printRequest.StartDate.Value, printRequest.DrawerId);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.StartDate.Value;
                    printReq.Data = new List<DsrData> { pendingDsrDataForDrawerId };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.CashoutDSRForEntireHousePendingCashout:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, false, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.StartDate.Value;
                    // The whole house pending cashout needs only the business date, which is taken
                    // from the start date.
                    DsrData pendingDsrDataForEntireHouse = _cashoutManager.GetPendingCashoutForEntireHouse(printRequest.StartDate.Value);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.StartDate.Value;
                    printReq.Data = new List<DsrData> { pendingDsrDataForEntireHouse };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.CashoutReceipt:
                    // The receipt case does no date validation: both report dates come from the
                    // cashout's own StartDate converted to local time.
                    ValidateCashoutId(printRequest);
                    var dsrDataForReceipt = _cashoutManager.GetCashoutById(printRequest.CashoutId);
                    printReq.ReportStartDate = dsrDataForReceipt.StartDate.ToLocalTime();
                    printReq.ReportEndDate = dsrDataForReceipt.StartDate.ToLocalTime();
                    printReq.Data = new List<DsrData> { dsrDataForReceipt };
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.BreakNotification:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.BreakTypeFilter = printRequest.BreakTypeFilter;
                    printReq.AcknowledgmentFilter = printRequest.AcknowledgmentFilter;
                    // Both dates are required and passed on; the break type and acknowledgment
                    // filters travel on the print request and are not used in the query.
                    printReq.Data = GetBreakNotificationList(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value);
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
                case ReportType.TeamSummary:
                    ValidateDateRequirements(true, printRequest.StartDate.HasValue, true, printRequest.EndDate.HasValue);
                    printReq.ReportStartDate = printRequest.StartDate.Value;
                    printReq.ReportEndDate = printRequest.EndDate.Value;
                    printReq.TeamNumbers = printRequest.TeamNumbers;
                    var teamsRecapData = GetTeamsRecap(deviceId, printRequest.StartDate.Value, printRequest.EndDate.Value);
                    // Recaps are fetched for all teams, then filtered. Example: TeamNumbers {2, 5}
                    // with recaps for teams 1, 2 and 3 keeps only team 2; an empty TeamNumbers
                    // list keeps all recaps.
                    printReq.Data = printRequest.TeamNumbers.Any()
                                   ? teamsRecapData.Where(tr => printRequest.TeamNumbers.Contains(tr.TeamNumber)).ToList()
                                   : teamsRecapData;
                    printEngineManager.PrintHTMLReport(printReq, printerId);
                    break;
            }
        }
        /// <summary>
        /// Rejects a request without a usable cashout id with a fault of the service's
        /// invalid-input kind; it is called before any cashout lookup by id.
        /// </summary>
        private void ValidateCashoutId(PrintRequest printRequest)
        {
            if (null == printRequest.CashoutId)
            {
                throw new FaultException<RenrotecInvalidOrderOperationException>(
                    new RenrotecInvalidOrderOperationException(
                        string.Format("{0} printRequest.CashoutId cannot be null",
                                      CommonResource.null_object_parameter)),
                    CommonResource.faultreason_InvalidInputParameter);
            }
            // Guid.Empty is rejected so that a lookup is never made with the empty id.
            if(printRequest.CashoutId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidOrderOperationException>(
                    new RenrotecInvalidOrderOperationException(
                        string.Format("{0} printRequest.CashoutId cannot be Guid.Empty",
                                      CommonResource.null_object_parameter)),
                    CommonResource.faultreason_InvalidInputParameter);
            }
        }

        /// <summary>
        /// The combined check runs first, so when both dates are required, a missing one always
        /// reports "Start and End Dates required". The single-date checks apply only when one date
        /// is required. Example: (true, false, true, true) gives the combined message; (true, true,
        /// false, false) passes.
        /// </summary>
        private void ValidateDateRequirements(bool requireStartDate, bool startDateExists, bool requireEndDate, bool endDateExists)
        {
            if(requireStartDate && requireEndDate && (!startDateExists || !endDateExists))
                throw new FaultException<RenrotecInvalidOrderOperationException>(
                   new RenrotecInvalidOrderOperationException(
                        string.Format("{0} Start and End Dates required.",
                                      CommonResource.null_object_parameter)),
                   CommonResource.faultreason_InvalidInputParameter);
            if (requireStartDate && !startDateExists)
                throw new FaultException<RenrotecInvalidOrderOperationException>(
                   new RenrotecInvalidOrderOperationException(
                        string.Format("{0} Start Date required.",
                                      CommonResource.null_object_parameter)),
                   CommonResource.faultreason_InvalidInputParameter);
            if (requireEndDate && !endDateExists)
                throw new FaultException<RenrotecInvalidOrderOperationException>(
                   new RenrotecInvalidOrderOperationException(
                        string.Format("{0} End Date required.",
                                      CommonResource.null_object_parameter)),
                   CommonResource.faultreason_InvalidInputParameter);
        }

        /// <summary>
        /// The availability result alone decides the outcome; the manager returned alongside it is
        /// discarded here.
        /// </summary>
        private bool TimeClockIsEnabled()
        {
            ITimeClockManager timeClockManager;
            bool result = _timeClockFactory.TryGetTimeClockManager(out timeClockManager);
            return result;
        }

        /// <summary>
        /// Returns the team numbers, as ints, found in sessions within the date range, which
        /// callers can use as the team filter for the team DSR queries.
        /// </summary>
        public List<int> GetTeamSessionOwners(Guid deviceId, DateTime startDate, DateTime endDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetTeamSessionOwners called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);

            return _reportService.GetTeamSessionOwners(startDate,endDate);
        }

        /// <summary>
        /// Returns recaps for all teams in the range; PrintReport narrows them by team number
        /// afterwards.
        /// </summary>
        public List<TeamRecapData> GetTeamsRecap(Guid deviceId, DateTime startDate, DateTime endDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            Log.DebugFormat("GetTeamsRecap called. deviceId={0}, startDate={1}, endDate={2}",
                deviceId, startDate, endDate);

            return _reportService.GetTeamsRecap(startDate,endDate);
        }
    }
}
