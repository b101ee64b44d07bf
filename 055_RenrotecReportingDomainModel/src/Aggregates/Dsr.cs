using CyvoFen.Core.DTO.Reporting.Dsr;
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Reporting.BI;
using CyvoFen.Reporting.BI.Classes;
using CyvoFen.Reporting.Domain.ReportBuilder;
using CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using System.Linq;

namespace Renrotec.Reporting.Domain.Model.Aggregates
{
    /// <summary>
    /// Builds daily sales summary data, optionally narrowed by owners, teams, locations or drawers.
    /// Every method builds the report builder with the same twelve configuration lookups, so a
    /// lookup added to one constructor call has to be added to all of them.
    /// </summary>
    internal class Dsr
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IConfigurationData _configuration;
        private readonly ISalesDataAccessor _salesData;

        public Dsr(IConfigurationData configuration, ISalesDataAccessor salesData)
        {
            _configuration = configuration;
            _salesData = salesData;
        }

        public DsrData GetDsr(DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);

            try
            {
                var areaSalesProcessor = Shared.GetAreaSalesData(_configuration, _salesData, startDate, endDate);
                var paidoutProcessor = Shared.GetPaidoutData(_salesData, startDate, endDate);

                var bizLayerProcessor = new CyvoFen.Reporting.Domain.ReportBuilder.Dsr(
                    _configuration.UserNamesById,
                    _configuration.LocationNamesById,
                    _configuration.SalesCategoryNamesById,
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.PaidoutReasonNamesById,
                    _configuration.TaxNamesById,
                    _configuration.JobNamesById,
                    _configuration.TipSharePctByJobId,
                    _configuration.PaymentOptionNamesById,
                    _configuration.ReportingGroupNamesById,
                    _configuration.SalesCategoryIdsByReportingCategoryId,
                    _configuration.AreaNamesByAreaId);
                ;

                var dsrData = bizLayerProcessor.GetDsr(startDate, endDate, areaSalesProcessor, paidoutProcessor);

                return dsrData;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// laborProcessors is passed in empty and is not read again in this method. Sessions are
        /// loaded once and shared by the sales and area lookups, so both filter the same session
        /// set.
        /// </summary>
        public DsrData GetDsrByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} ownerIds={2}", startDate, endDate, ownerIds);

            try
            {
                var laborProcessors = new List<LaborProcessor>();

                // Loaded by business date over the whole range and filtered by ownerIds inside the
                // Shared helpers.
                List<UserSession> userSessions = _salesData.GetUserSessionsByBusinessDates(startDate, endDate);

                var salesDataProcessor = Shared.GetSalesDataForOwnedSessions(_configuration, _salesData, startDate, endDate, ownerIds, userSessions);
                var areaSalesProcessor = Shared.GetAreaSalesDataForTeamAndOwnedSessions(_configuration, _salesData, startDate, endDate, ownerIds, userSessions);
                var paidoutProcessor = Shared.GetPaidoutDataForOwners(_salesData, startDate, endDate, ownerIds);

                var labor = new Labor(_configuration, _salesData);
                // Labor is limited to ownerIds, matching the owner filter on sales and paid-outs.
                var laborSummary = labor.GetLaborSummaryWithProcessorForOwners(startDate, endDate, laborProcessors, ownerIds);

                var bizLayerProcessor = new CyvoFen.Reporting.Domain.ReportBuilder.Dsr(
                    _configuration.UserNamesById,
                    _configuration.LocationNamesById,
                    _configuration.SalesCategoryNamesById,
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.PaidoutReasonNamesById,
                    _configuration.TaxNamesById,
                    _configuration.JobNamesById,
                    _configuration.TipSharePctByJobId,
                    _configuration.PaymentOptionNamesById,
                    _configuration.ReportingGroupNamesById,
                    _configuration.SalesCategoryIdsByReportingCategoryId,
                    _configuration.AreaNamesByAreaId);
                ;

                var dsrData = bizLayerProcessor.GetDsrAndLaborByOwnerIds(startDate, endDate, ownerIds, salesDataProcessor, areaSalesProcessor, paidoutProcessor, laborSummary);

                return dsrData;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Paid-outs here are filtered by owner only, not by location, so paid-outs at other
        /// locations owned by these owners are included.
        /// </summary>
        public DsrData GetDsrByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} ownerIds={2} locationIds={3}", startDate, endDate, ownerIds, locationIds);

            try
            {
                var salesDataProcessor = Shared.GetSalesDataForOwnersAndLocations(_configuration, _salesData, startDate, endDate, ownerIds, locationIds);
                var areaSalesProcessor = Shared.GetAreaSalesDataForTeamAndOwnedSesionsByOwnersAndLocations(_configuration, _salesData, startDate, endDate, ownerIds, locationIds);
                var paidoutProcessor = Shared.GetPaidoutDataForOwners(_salesData, startDate, endDate, ownerIds);

                var bizLayerProcessor = new CyvoFen.Reporting.Domain.ReportBuilder.Dsr(
                    _configuration.UserNamesById,
                    _configuration.LocationNamesById,
                    _configuration.SalesCategoryNamesById,
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.PaidoutReasonNamesById,
                    _configuration.TaxNamesById,
                    _configuration.JobNamesById,
                    _configuration.TipSharePctByJobId,
                    _configuration.PaymentOptionNamesById,
                    _configuration.ReportingGroupNamesById,
                    _configuration.SalesCategoryIdsByReportingCategoryId,
                    _configuration.AreaNamesByAreaId);
                ;

                var dsrData = bizLayerProcessor.GetDsrByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds, salesDataProcessor, areaSalesProcessor, paidoutProcessor);

                return dsrData;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Only area sales are gathered. No paid-out or labor data is passed, so the report carries
        /// only what the builder derives from area sales.
        /// </summary>
        public DsrData GetDsrByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} locationIds={2}", startDate, endDate, locationIds);

            try
            {
                var areaSalesProcessor = Shared.GetAreaSalesDataForLocations(_configuration, _salesData, startDate, endDate, locationIds);

                var bizLayerProcessor = new CyvoFen.Reporting.Domain.ReportBuilder.Dsr(
                    _configuration.UserNamesById,
                    _configuration.LocationNamesById,
                    _configuration.SalesCategoryNamesById,
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.PaidoutReasonNamesById,
                    _configuration.TaxNamesById,
                    _configuration.JobNamesById,
                    _configuration.TipSharePctByJobId,
                    _configuration.PaymentOptionNamesById,
                    _configuration.ReportingGroupNamesById,
                    _configuration.SalesCategoryIdsByReportingCategoryId,
                    _configuration.AreaNamesByAreaId);
                ;

                var dsrData = bizLayerProcessor.GetDsrByLocationIds(startDate, endDate, locationIds, areaSalesProcessor);

                return dsrData;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// The builder is given a list to fill. laborProcessors starts empty and is expected to be
        /// filled by GetLaborSummaryWithProcessor, then read again for the category labor
        /// breakdown. The second call must come after the first.
        /// </summary>
        public DsrData GetDsrAndLabor(DateTime startDate, DateTime endDate)
        {
            Log.DebugFormat("method called startDate={0} endDate={1}", startDate, endDate);

            try
            {
                var laborProcessors = new List<LaborProcessor>();

                var areaSalesProcessor = Shared.GetAreaSalesData(_configuration, _salesData, startDate, endDate);
                var paidoutProcessor = Shared.GetPaidoutData(_salesData, startDate, endDate);

                var labor = new Labor(_configuration, _salesData);
                var laborSummary = labor.GetLaborSummaryWithProcessor(startDate, endDate, laborProcessors);

                var bizLayerProcessor = new CyvoFen.Reporting.Domain.ReportBuilder.Dsr(
                    _configuration.UserNamesById,
                    _configuration.LocationNamesById,
                    _configuration.SalesCategoryNamesById,
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.PaidoutReasonNamesById,
                    _configuration.TaxNamesById,
                    _configuration.JobNamesById,
                    _configuration.TipSharePctByJobId,
                    _configuration.PaymentOptionNamesById,
                    _configuration.ReportingGroupNamesById,
                    _configuration.SalesCategoryIdsByReportingCategoryId,
                    _configuration.AreaNamesByAreaId)
                    ;

                var dsrData = bizLayerProcessor.GetDsrAndLabor(startDate, endDate, areaSalesProcessor, paidoutProcessor, laborSummary);

                // Set after the builder returns, so any CategoryLabor the builder set is replaced.
                dsrData.CategoryLabor = labor.GetLaborCategorySummary(startDate, endDate, laborProcessors);

                return dsrData;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Same filters as GetDsrByOwnerIds, but labor comes from GetLaborSummaryForUsers with no
        /// processor list.
        /// </summary>
        public DsrData GetDsrAndLaborByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} ownerIds={2}", startDate, endDate, ownerIds);

            try
            {
                List<UserSession> userSessions = _salesData.GetUserSessionsByBusinessDates(startDate, endDate);

                var salesDataProcessor = Shared.GetSalesDataForOwnedSessions(_configuration, _salesData, startDate, endDate, ownerIds, userSessions);
                var areaSalesProcessor = Shared.GetAreaSalesDataForTeamAndOwnedSessions(_configuration, _salesData, startDate, endDate, ownerIds, userSessions);
                var paidoutProcessor = Shared.GetPaidoutDataForOwners(_salesData, startDate, endDate, ownerIds);

                var labor = new Labor(_configuration, _salesData);
                var laborSummary = labor.GetLaborSummaryForUsers(startDate, endDate, ownerIds);

                var bizLayerProcessor = new CyvoFen.Reporting.Domain.ReportBuilder.Dsr(
                    _configuration.UserNamesById,
                    _configuration.LocationNamesById,
                    _configuration.SalesCategoryNamesById,
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.PaidoutReasonNamesById,
                    _configuration.TaxNamesById,
                    _configuration.JobNamesById,
                    _configuration.TipSharePctByJobId,
                    _configuration.PaymentOptionNamesById,
                    _configuration.ReportingGroupNamesById,
                    _configuration.SalesCategoryIdsByReportingCategoryId,
                    _configuration.AreaNamesByAreaId);
                ;

                var dsrData = bizLayerProcessor.GetDsrAndLaborByOwnerIds(startDate, endDate, ownerIds, salesDataProcessor, areaSalesProcessor, paidoutProcessor, laborSummary);

                return dsrData;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public DsrData GetDsrAndLaborByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} ownerIds={2} locationIds={3}", startDate, endDate, ownerIds, locationIds);

            try
            {
                var salesDataProcessor = Shared.GetSalesDataForOwnersAndLocations(_configuration, _salesData, startDate, endDate, ownerIds, locationIds);
                var areaSalesProcessor = Shared.GetAreaSalesDataForTeamAndOwnedSesionsByOwnersAndLocations(_configuration, _salesData, startDate, endDate, ownerIds, locationIds);
                var paidoutProcessor = Shared.GetPaidoutDataForOwners(_salesData, startDate, endDate, ownerIds);

                var labor = new Labor(_configuration, _salesData);
                var laborSummary = labor.GetLaborSummaryForUsers(startDate, endDate, ownerIds);

                var bizLayerProcessor = new CyvoFen.Reporting.Domain.ReportBuilder.Dsr(
                    _configuration.UserNamesById,
                    _configuration.LocationNamesById,
                    _configuration.SalesCategoryNamesById,
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.PaidoutReasonNamesById,
                    _configuration.TaxNamesById,
                    _configuration.JobNamesById,
                    _configuration.TipSharePctByJobId,
                    _configuration.PaymentOptionNamesById,
                    _configuration.ReportingGroupNamesById,
                    _configuration.SalesCategoryIdsByReportingCategoryId,
                    _configuration.AreaNamesByAreaId);
                ;

                var dsrData = bizLayerProcessor.GetDsrAndLaborByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds, salesDataProcessor, areaSalesProcessor, paidoutProcessor, laborSummary);

                return dsrData;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Team reports carry no paid-outs or labor: empty processor and summary objects are
        /// passed, so those sections come out empty.
        /// </summary>
        public DsrData GetDsrAndLaborByTeamNumbers(DateTime startDate, DateTime endDate, List<int> teamNumbers)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} ", startDate, endDate);

            try
            {
                var areaSalesProcessor = Shared.GetAreaSalesDataForTeamNumbers(_configuration, _salesData, startDate, endDate, teamNumbers);

                var paidoutProcessor = new PaidoutProcessor();
                var laborSummary = new LaborSummary();

                var bizLayerProcessor = new CyvoFen.Reporting.Domain.ReportBuilder.Dsr(
                    _configuration.UserNamesById,
                    _configuration.LocationNamesById,
                    _configuration.SalesCategoryNamesById,
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.PaidoutReasonNamesById,
                    _configuration.TaxNamesById,
                    _configuration.JobNamesById,
                    _configuration.TipSharePctByJobId,
                    _configuration.PaymentOptionNamesById,
                    _configuration.ReportingGroupNamesById,
                    _configuration.SalesCategoryIdsByReportingCategoryId,
                    _configuration.AreaNamesByAreaId);
                ;

                var dsrData = bizLayerProcessor.GetDsrAndLabor(startDate, endDate, areaSalesProcessor, paidoutProcessor, laborSummary);

                // Sorts the caller's list in place, so the caller sees it reordered. Teams 7, 2, 5
                // are appended as 2, 5, 7.
                teamNumbers.Sort();
                dsrData.TeamNumbers.AddRange(teamNumbers);

                // With no teams, OwnerNames is left as the builder set it.
                if (teamNumbers.Any())
                {
                    dsrData.OwnerNames = GetDsrTeamOwnersString(teamNumbers);
                }

                return dsrData;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Same as GetDsrAndLaborByTeamNumbers, with a location filter and location names added.
        /// </summary>
        public DsrData GetDsrAndLaborByTeamNumbersAndLocationIds(DateTime startDate, DateTime endDate, List<int> teamNumbers, List<Guid> locationIds)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} ", startDate, endDate);

            try
            {
                var areaSalesProcessor = Shared.GetAreaSalesDataForTeamNumbersAndLocationIds(_configuration, _salesData, startDate, endDate, teamNumbers, locationIds);

                var paidoutProcessor = new PaidoutProcessor();
                var laborSummary = new LaborSummary();

                var bizLayerProcessor = new CyvoFen.Reporting.Domain.ReportBuilder.Dsr(
                    _configuration.UserNamesById,
                    _configuration.LocationNamesById,
                    _configuration.SalesCategoryNamesById,
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.PaidoutReasonNamesById,
                    _configuration.TaxNamesById,
                    _configuration.JobNamesById,
                    _configuration.TipSharePctByJobId,
                    _configuration.PaymentOptionNamesById,
                    _configuration.ReportingGroupNamesById,
                    _configuration.SalesCategoryIdsByReportingCategoryId,
                    _configuration.AreaNamesByAreaId);
                ;

                var dsrData = bizLayerProcessor.GetDsrAndLabor(startDate, endDate, areaSalesProcessor, paidoutProcessor, laborSummary);

                teamNumbers.Sort();
                dsrData.TeamNumbers.AddRange(teamNumbers);

                if (teamNumbers.Any())
                {
                    dsrData.OwnerNames = GetDsrTeamOwnersString(teamNumbers);
                }

                // Names are looked up through LocationNamesById, so only ids present in
                // configuration can be resolved.
                dsrData.LocationNames = GetLocationNames(locationIds);

                return dsrData;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Sales are limited to locationIds, but labor comes from GetLaborSummary over the full
        /// date range, not per location.
        /// </summary>
        public DsrData GetDsrAndLaborByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds)
        {
            Log.DebugFormat("method called startDate={0} endDate={1} locationIds={2}", startDate, endDate, locationIds);

            try
            {
                var areaSalesProcessor = Shared.GetAreaSalesDataForLocations(_configuration, _salesData, startDate, endDate, locationIds);

                var labor = new Labor(_configuration, _salesData);
                var laborSummary = labor.GetLaborSummary(startDate, endDate);

                var bizLayerProcessor = new CyvoFen.Reporting.Domain.ReportBuilder.Dsr(
                    _configuration.UserNamesById,
                    _configuration.LocationNamesById,
                    _configuration.SalesCategoryNamesById,
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.PaidoutReasonNamesById,
                    _configuration.TaxNamesById,
                    _configuration.JobNamesById,
                    _configuration.TipSharePctByJobId,
                    _configuration.PaymentOptionNamesById,
                    _configuration.ReportingGroupNamesById,
                    _configuration.SalesCategoryIdsByReportingCategoryId,
                    _configuration.AreaNamesByAreaId)
                    ;

                var dsrData = bizLayerProcessor.GetDsrAndLaborByLocationIds(startDate, endDate, locationIds, areaSalesProcessor, laborSummary);

                return dsrData;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// The dictionary keys are (deviceId, drawerId) pairs and the values are display names. The
        /// same drawer on two devices gives one id but two names.
        /// </summary>
        public DsrData GetDsrByDrawers(Dictionary<Tuple<Guid, Guid>, string> drawers, DateTime startDate, DateTime endDate)
        {
            //Tuple item 1 = deviceId ; Tuple item 2 = drawerId

            List<Guid> drawerIds = GetDrawerIds(drawers.Keys.ToList());

            List<string> drawerNames = drawers.Values.ToList();

            // This log call and the key and value reads above sit outside the try, so a null
            // drawers argument is not logged by the handler below.
            Log.DebugFormat("method called drawerIds={0} startDate={1} endDate={2}", drawerIds, startDate, endDate);

            try
            {
                List<Guid> locationIds;

                // locationIds is produced by the area lookup from the drawers' data and then
                // passed to the builder.
                var areaSalesProcessor = Shared.GetAreaSalesDataForDrawers(_configuration, _salesData, drawerIds, startDate, endDate, out locationIds);
                var paidoutProcessor = Shared.GetPaidoutDataForDrawers(_salesData, startDate, endDate, drawerIds);

                var bizLayerProcessor = new CyvoFen.Reporting.Domain.ReportBuilder.Dsr(
                    _configuration.UserNamesById,
                    _configuration.LocationNamesById,
                    _configuration.SalesCategoryNamesById,
                    _configuration.AdjustmentReasonDescriptionsByAdjustmentReasonId,
                    _configuration.PaidoutReasonNamesById,
                    _configuration.TaxNamesById,
                    _configuration.JobNamesById,
                    _configuration.TipSharePctByJobId,
                    _configuration.PaymentOptionNamesById,
                    _configuration.ReportingGroupNamesById,
                    _configuration.SalesCategoryIdsByReportingCategoryId,
                    _configuration.AreaNamesByAreaId);
                ;

                var dsrData = bizLayerProcessor.GetDsrByDrawerIds(startDate, endDate, areaSalesProcessor, paidoutProcessor, locationIds, drawerNames);

                // Set after the builder returns, so it replaces any value the builder put in
                // Drawers. Names follow the dictionary's enumeration order.
                dsrData.Drawers = string.Join(", ", drawerNames);

                return dsrData;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// A plain pass-through with no logging or try/catch, so exceptions reach the caller
        /// unlogged.
        /// </summary>
        public List<Guid> GetUserSessionOwners(DateTime startDate, DateTime endDate)
        {
            return Shared.GetUserSessionOwners(_salesData, startDate, endDate);
        }

        public List<int> GetTeamSessionOwners(DateTime startDate, DateTime endDate)
        {
            return Shared.GetTeamSessionOwners(_salesData, startDate, endDate);
        }

        /// <summary>
        /// Builds the Glance entirely from literal values; nothing is read from configuration or
        /// sales data. The {0:C} currency format uses the current culture.
        /// </summary>
        public Glance GetGlance()
        {
            var result = new Glance
            {
                MainTitle = "Sales:",
                MainValue = string.Format("{0:C}", 12453),
                LastUpdated = "Updated at 1:28pm",
                Details = new List<string>(new[]
                {
                    string.Format("Prd {0:C}", 61.04), "Lbr %14.08", string.Format("Cost {0:C}", 1754)
                })
            };

            return result;
        }

        private string GetDsrTeamOwnersString(List<int> teamNumbers)
        {
            return Shared.GetDsrTeamOwnersString(teamNumbers);
        }

        private string GetLocationNames(List<Guid> locationIds)
        {
            return Shared.GetLocationNames(locationIds, _configuration.LocationNamesById);
        }

        /// <summary>
        /// Keeps only Item2 and removes duplicates, keeping first-seen order. For example,
        /// (d1,x),(d2,x),(d1,y) gives x,y. Contains makes this quadratic in the number of pairs.
        /// </summary>
        private List<Guid> GetDrawerIds(List<Tuple<Guid, Guid>> deviceAndDrawerIds)
        {
            //Tuple item 1 = deviceId ; Tuple item 2 = drawerId . We want only the drawerId

            var drawerIds = new List<Guid>();

            foreach (var tuple in deviceAndDrawerIds)
            {
                if (!drawerIds.Contains(tuple.Item2))
                {
                    drawerIds.Add(tuple.Item2);
                }
            }

            return drawerIds;
        }


    }
}
