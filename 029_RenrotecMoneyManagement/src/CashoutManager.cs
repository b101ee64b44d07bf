/*
 * Records cashouts for one user, one drawer or the whole house, and publishes each one through
 * DataServiceBus. Every cashout stores a compressed, cumulative DSR snapshot for its business
 * date. When totals are reset, it also stores a delta against the latest earlier cashout of the
 * same scope, found in the repository by business date, type and LastModifiedDateTime. User
 * cashouts also carry cumulative tip-share totals, which the next user cashout subtracts to get
 * its own period figures. Later calls adjust or delete a stored cashout by clock-in punch, stamp
 * clock-out punches, derive declared tips from matching cashouts, and list or re-send stored
 * cashouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO.MoneyManagement;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.DAL.EntityFramework;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Renrotec.DrawerManagement;
using Renrotec.MoneyManagement.CashedoutCheck;
using Renrotec.Reporting.Application.Interface;
using Renrotec.SessionManagement;
using Renrotec.TeamManagement;
using Renrotec.TransactionManagement;
using log4net;
using CyvoFen.Core.DTO.Reporting.CheckListing;
using CyvoFen.Core.DTO.Reporting.Dsr;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.Sales;
using CyvoFen.Core.DTO.Reporting.Shared;
using Cashout = Renrotec.DAL.DTO.MoneyManagement.Cashout;
using Punch = Renrotec.DAL.DTO.TimeClock.Punch;

namespace Renrotec.MoneyManagement
{
    /// <summary>
    /// The DSR diff helpers below often change the current DsrData's lists and items in place and
    /// return them. A DsrData passed in as "current" must therefore not be reused as a cumulative
    /// snapshot after it has been diffed.
    /// </summary>
    public class CashoutManager : ICashoutManager
    {
        /// <summary>
        /// Logger keyed to the declaring type; each public cashout method logs an exception here
        /// before rethrowing it.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly ISessionManager _sessionManager;
        private readonly ITransactionManager _transactionManager;
        /// <summary>
        /// Supplies the per-job tip-share totals for user cashouts, and recomputes the tip-share
        /// amount when a cashout's job is adjusted.
        /// </summary>
        private readonly TipShare.ITipShareCalculator _tipShareCalculator;
        /// <summary>
        /// Holds the stored cashout rows. The previous-cashout lookups and the listing methods all
        /// query this repository by business date.
        /// </summary>
        private readonly ICashoutRepository _repository;
        /// <summary>
        /// Produces the cumulative DSR reports, for owner ids, for drawer names or for the whole
        /// house, that are compressed into each cashout.
        /// </summary>
        private readonly IReportHandlerService _reportService;
        private readonly ITeamManager _teamManager;
        /// <summary>
        /// Turns drawer ids into the drawer names that the report service filters by.
        /// </summary>
        private readonly IDrawerManager _drawerManager;

        public CashoutManager(ISessionManager sessionManager, ITransactionManager transactionManager, TipShare.ITipShareCalculator tipShareCalculator, ICashoutRepository repository,IReportHandlerService reportService, ITeamManager teamManager, IDrawerManager drawerManager)
        {
            // Only the first four dependencies are checked here; reportService, teamManager and
            // drawerManager are stored as given.
            if (sessionManager == null)
            {
                throw new ArgumentNullException("sessionManager");
            }
            if (transactionManager == null)
            {
                throw new ArgumentNullException("transactionManager");
            }
            if (tipShareCalculator == null)
            {
                throw new ArgumentNullException("tipShareCalculator");
            }
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            _sessionManager = sessionManager;
            _transactionManager = transactionManager;
            _tipShareCalculator = tipShareCalculator;
            _repository = repository;
            _reportService = reportService;
            _teamManager = teamManager;
            _drawerManager = drawerManager;
        }
    
        /// <summary>
        /// The checks to stamp come from NonCashedOutChecks, while tip share is computed over all
        /// checks from OwnedUserChecksAndSessions. The cashout row is added first and then updated
        /// with DSR data, so that the delta lookup can exclude this cashout by its id. Returns the
        /// new cashout id, or Guid.Empty when the user has no owned checks at all.
        /// </summary>
        public Guid CashoutUser(DateTime businessDate, Guid userId, Guid jobId, Guid clockInId, Guid clockOutId, bool resetTotals)
        {
            try
            {
                var serverId = ApplicationSettings.ServerSite.SiteId;
                var siteId = ApplicationSettings.SiteServerId;
                var sessions = new List<UserSession>();
                var checks = new List<Check>();

                // These are only the checks and sessions not yet cashed out for this user; they
                // are the ones stamped with the new cashout id further down.
                var result = NonCashedOutChecks(userId);
                checks.AddRange(result.Checks);
                sessions.AddRange(result.UserSession);

                var ownedChecks = new List<Check>();
                // Owned checks include checks that are already cashed out, so the tip-share totals
                // computed from them are cumulative for the user's current sessions.
                var ownedUserChecksAndSessions = OwnedUserChecksAndSessions(userId);
                ownedChecks.AddRange(ownedUserChecksAndSessions.Checks);
                // With no owned or team session checks there is nothing to cash out. Nothing is
                // written or sent in that case.
                if (!ownedChecks.Any())
                {
                    return Guid.Empty;
                }

                // Checks are grouped by their CashoutJobId, so each job's tip-share rule is
                // applied only to its own checks. Checks with a null CashoutJobId form one group,
                // which falls back to the jobId argument.
                var checksGroupedByCashoutJob = ownedChecks
                    .GroupBy(u => u.CashoutJobId)
                    .Select(grp => grp.ToList())
                    .ToList();
                var tipShareResult = new TipShare.TipShare();
                foreach (var cashoutJobGroups in checksGroupedByCashoutJob)
                {
                    // Each group's totals are added field by field into tipShareResult. For
                    // example, job groups with gross sales of 300 and 200 give a GrossSales of
                    // 500.
                    var jobTipShare = _tipShareCalculator.CalculateTipShare(businessDate, cashoutJobGroups.FirstOrDefault().CashoutJobId ?? jobId, cashoutJobGroups, userId);
                    tipShareResult.GrossSales += jobTipShare.GrossSales;
                    tipShareResult.NetSales += jobTipShare.NetSales;
                    tipShareResult.QualifyingSales += jobTipShare.QualifyingSales;
                    tipShareResult.TipShareAmount += jobTipShare.TipShareAmount;
                    tipShareResult.TipsPaidout += jobTipShare.TipsPaidout;
                }

                // This is read before AddNewCashout below, so the cashout being built cannot be
                // found as its own predecessor.
                var previousTipShareCumulativeTotals = GetPreviousTipShareCumulativeTotals(businessDate, userId);

                var cashoutNumber = _transactionManager.GenerateTransactionNumber();
                _tipShareCalculator.CalculateTipShare(businessDate, jobId, ownedChecks, userId);

                var tipShareCompareNextCashout = new TipShare.TipShare();
                var tipShareCumulatives = new TipShareData();

                //only set create a diff version of tipshare if previous cashout exist for same user
                if (previousTipShareCumulativeTotals != null)
                {
                    // Each field is the cumulative total now minus the cumulative total saved by
                    // the previous cashout. For example, previous GrossSales 500 and current 800
                    // give 300 for this cashout.
                    tipShareCompareNextCashout = DiffTipShare(previousTipShareCumulativeTotals, tipShareResult);
                }
                else //else just store the cumulatives for next cashout to compare.
                {
                    tipShareCompareNextCashout = tipShareResult;
                }

                // The undiffed totals are stored as TipShareCumulativeTotals, so the next cashout
                // for this user can subtract them in the same way.
                tipShareCumulatives.GrossSales = tipShareResult.GrossSales;
                tipShareCumulatives.NetSales = tipShareResult.NetSales;
                tipShareCumulatives.QualifyingSales = tipShareResult.QualifyingSales;
                tipShareCumulatives.TipShareAmount = tipShareResult.TipShareAmount;
                tipShareCumulatives.TipsPaidout = tipShareResult.TipsPaidout;

                var cashout = Cashout.Create(businessDate, cashoutNumber, userId, jobId, clockInId, clockOutId,
                    tipShareCompareNextCashout.GrossSales, tipShareCompareNextCashout.NetSales,
                    tipShareCompareNextCashout.QualifyingSales, tipShareCompareNextCashout.TipShareAmount,
                    tipShareCompareNextCashout.TipsPaidout, tipShareCumulatives, CashoutType.Partial);
                var dataStoreCashout = cashout.ToDataStoreCashout(serverId, siteId);
                // The row must exist before UpdateCashout below. Adding it first also gives the
                // delta query a row whose id it then excludes.
                _repository.AddNewCashout(dataStoreCashout);               

                // DsrData always holds the full cumulative report for the user on this business
                // date, whether or not totals are reset.
                dataStoreCashout.DsrData = GetCurrentDsrData(businessDate, userId);
                if (resetTotals)
                {
                    CyvoFen.Core.DTO.Reporting.Dsr.DsrData currentDsr;
                    // The delta is null when the user has no earlier partial cashout with DSR data
                    // for the date. currentDsr is not used here.
                    dataStoreCashout.DsrDataDeltaSinceLastReset = GetDsrDataDeltaForUser(businessDate, userId, cashout.CashoutId, out currentDsr);
                }                          
                dataStoreCashout.ResetTotals = resetTotals;
                _repository.UpdateCashout(dataStoreCashout);

                // The published cashout carries the delta when there is one, and otherwise the
                // full report. Both are re-serialized from the stored compressed bytes as a JSON
                // string.
                if (dataStoreCashout.DsrDataDeltaSinceLastReset != null)
                {
                    cashout.DsrData = ObjUtils.GetJSONString(ObjUtils.DecompressAndConvertFromJson<DsrData>(dataStoreCashout.DsrDataDeltaSinceLastReset));
                }
                else if (dataStoreCashout.DsrData != null)
                {
                    cashout.DsrData = ObjUtils.GetJSONString(ObjUtils.DecompressAndConvertFromJson<DsrData>(dataStoreCashout.DsrData));
                }

                //Updte the cashoutid for the checks that were part of this cashout 
                foreach (var check in checks)
                {
                    // Each not-yet-cashed-out check gets the new cashout id, plus a team-user
                    // entry recording that this user has cashed it out. NonCashedOutChecks tests
                    // that entry to skip team checks next time.
                    check.CashoutId = cashout.CashoutId;
                    check.CashoutTeamUsers.Add(new CashoutTeamUser()
                    {
                        CashoutId = cashout.CashoutId, 
                        UserId = userId
                    });
                }
                // Only checks with no job of their own take the cashout's jobId; an existing
                // CashoutJobId is kept.
                foreach (var check in checks.Where(o => o.CashoutJobId == null))
                {
                    check.CashoutJobId = jobId;
                }

                // This is called after the checks have been stamped and before the sessions are
                // sent.
                _sessionManager.SnapshotSession();
                Log.Debug(string.Format("Count of non cached out sessions to send to cloud: {0}", sessions.Count));
                // Each collected session is sent separately on the server's bus under the
                // cashed-out-with-session event. The list may hold the same team session more than
                // once, as NonCashedOutChecks builds it.
                sessions.ToList()
                    .ForEach(s => DataService.Agent.DataServiceBus.Send(serverId, RenrotecEvent.CheckpadCashedoutWithUserSessionQueue, s));

                DataServiceBus.SendCashoutCommand(cashout);

                return cashout.CashoutId;
            }
            catch (Exception ex)
            {
                // throw; rethrows the same exception with its stack trace, so callers still see
                // the failure after it is logged.
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// A drawer cashout is built directly, without punches or a job. Its gross and net sales
        /// come from the DSR summary rather than from tip share. The row is written once, after the
        /// DSR data is attached, so no update is needed.
        /// </summary>
        public Guid CashoutDrawer(DateTime businessDate, Guid requestedByUserId, Guid drawerId, bool resetTotals)
        {
            try
            {
                var serverId = ApplicationSettings.ServerSite.SiteId;
                var siteId = ApplicationSettings.SiteServerId;
                var cashoutNumber = _transactionManager.GenerateTransactionNumber();
                var cashout = new Cashout
                {
                    CashoutType = CashoutType.Drawer,
                    BusinessDate = businessDate.Date,
                    CashoutAdjustments = new List<CashoutAdjustment>(),
                    CashoutId = Guid.NewGuid(),
                    CashoutNumber = cashoutNumber,
                    ClockInPunchId = Guid.Empty,
                    ClockOutPunchId = Guid.Empty,
                    DateTimeStamp = DateTime.Now,
                    DsrDataSchemaVersion = 1,
                    JobId = Guid.Empty,
                    UserId = requestedByUserId,
                    DrawerId = drawerId
                };
                var dataStoreCashout = cashout.ToDataStoreCashout(serverId, siteId);

                decimal grossSales;
                decimal netSales;
                // This is the drawer's cumulative report for the date; its gross and net sales
                // summary values become the cashout's figures.
                dataStoreCashout.DsrData = this.GetCurrentDsrDataByDrawerId(businessDate, drawerId, out grossSales, out netSales);
                cashout.GrossSales = grossSales;
                cashout.NetSales = netSales;

                if (resetTotals)
                {
                    decimal drawerGrossSales;
                    decimal drawerNetSales;
                    // The delta compares against the latest stored cashout of any type for this
                    // drawer; cashout.CashoutId is not yet stored, so excluding it has no effect.
                    // The delta's own gross and net replace the cumulative figures only when a
                    // previous cashout was found.
                    dataStoreCashout.DsrDataDeltaSinceLastReset = this.GetDsrDataDeltaForDrawer(businessDate, drawerId, cashout.CashoutId, out drawerGrossSales, out drawerNetSales);
                    if (dataStoreCashout.DsrDataDeltaSinceLastReset != null)
                    {
                        cashout.GrossSales = drawerGrossSales;
                        cashout.NetSales = drawerNetSales;
                    }
                }
                dataStoreCashout.ResetTotals = resetTotals;

                // The row is added only after all DSR fields are set, unlike the user path, which
                // adds first and then updates.
                _repository.AddNewCashout(dataStoreCashout);

                if (dataStoreCashout.DsrDataDeltaSinceLastReset != null)
                {
                    cashout.DsrData = ObjUtils.GetJSONString(ObjUtils.DecompressAndConvertFromJson<DsrData>(dataStoreCashout.DsrDataDeltaSinceLastReset));
                }
                else if (dataStoreCashout.DsrData != null)
                {
                    cashout.DsrData = ObjUtils.GetJSONString(ObjUtils.DecompressAndConvertFromJson<DsrData>(dataStoreCashout.DsrData));
                }

                DataServiceBus.SendCashoutCommand(cashout);

                return cashout.CashoutId;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// A house cashout adds up the money fields of every partial (user) cashout stored for the
        /// business date. Its DSR data comes from the house-wide report instead.
        /// </summary>
        public Guid CashoutEntireHouse(DateTime businessDate, Guid requestedByUserId, bool resetTotals)
        {
            try
            {
                var serverId = ApplicationSettings.ServerSite.SiteId;
                var siteId = ApplicationSettings.SiteServerId;
                var cashoutNumber = _transactionManager.GenerateTransactionNumber();
                var cashout = new Cashout
                {
                    CashoutType = CashoutType.HouseReport,
                    BusinessDate = businessDate.Date,
                    CashoutAdjustments = new List<CashoutAdjustment>(),
                    CashoutId = Guid.NewGuid(),
                    CashoutNumber = cashoutNumber,
                    ClockInPunchId = Guid.Empty,
                    ClockOutPunchId = Guid.Empty,
                    DateTimeStamp = DateTime.Now,
                    DsrDataSchemaVersion = 1,
                    JobId = Guid.Empty,
                    UserId = requestedByUserId
                };

                // Each partial cashout already holds only its own period's tip-share figures, so
                // summing them gives the day's totals. For example, two user cashouts with net
                // sales of 120 and 80 give 200.
                var entireHouseCashouts = GetUserCashoutsByBusinessDate(businessDate);
                foreach (var userCashout in entireHouseCashouts)
                {
                    var cashoutData = userCashout.CashoutData.DeserializeCashoutData();
                    cashout.GrossSales += cashoutData.GrossSales;
                    cashout.NetSales += cashoutData.NetSales;
                    cashout.TipShareAmount += cashoutData.TipShareAmount;
                    cashout.TipShareQualifyingSales += cashoutData.TipShareQualifyingSales;
                    cashout.TipsPaidout += cashoutData.TipsPaidout;
                }

                // The summed figures are also stored as the house cashout's cumulative totals.
                cashout.TipShareCumulativeTotals = new TipShareData
                {
                    GrossSales = cashout.GrossSales,
                    NetSales = cashout.NetSales,
                    TipShareAmount = cashout.TipShareAmount,
                    QualifyingSales = cashout.TipShareQualifyingSales,
                    TipsPaidout = cashout.TipsPaidout
                };

                var dataStoreCashout = cashout.ToDataStoreCashout(serverId, siteId);
                dataStoreCashout.DsrData = this.GetCurrentDsrDataForEntireHouse(businessDate);
                if (resetTotals)
                {
                    // This is diffed against the latest earlier house cashout for the date. Only
                    // DsrData is diffed; the summed money fields above stay as full-day totals.
                    dataStoreCashout.DsrDataDeltaSinceLastReset = this.GetDsrDataDeltaForEntireHouse(businessDate, cashout.CashoutId);
                }
                dataStoreCashout.ResetTotals = resetTotals;
                _repository.AddNewCashout(dataStoreCashout);

                if (dataStoreCashout.DsrDataDeltaSinceLastReset != null)
                {
                    cashout.DsrData = ObjUtils.GetJSONString(ObjUtils.DecompressAndConvertFromJson<DsrData>(dataStoreCashout.DsrDataDeltaSinceLastReset));
                }
                else if (dataStoreCashout.DsrData != null)
                {
                    cashout.DsrData = ObjUtils.GetJSONString(ObjUtils.DecompressAndConvertFromJson<DsrData>(dataStoreCashout.DsrData));
                }

                DataServiceBus.SendCashoutCommand(cashout);

                return cashout.CashoutId;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
        
        /// <summary>
        /// Returns current minus previous for each tip-share field. Negative results pass through
        /// unchanged when cumulative totals go down.
        /// </summary>
        private TipShare.TipShare DiffTipShare(TipShareData previousTipShareCumulativeTotals, TipShare.TipShare tipShare)
        {
            return new TipShare.TipShare
            {
                GrossSales = tipShare.GrossSales - previousTipShareCumulativeTotals.GrossSales,
                NetSales = tipShare.NetSales - previousTipShareCumulativeTotals.NetSales,
                QualifyingSales = tipShare.QualifyingSales - previousTipShareCumulativeTotals.QualifyingSales,
                TipShareAmount = tipShare.TipShareAmount - previousTipShareCumulativeTotals.TipShareAmount,
                TipsPaidout = tipShare.TipsPaidout - previousTipShareCumulativeTotals.TipsPaidout
            };
        }

        /// <summary>
        /// Previews what a user cashout would report now, without writing anything. It returns the
        /// delta against the last partial cashout when one exists, and otherwise the full current
        /// report. Guid.Empty is passed as the id to exclude, since no new row is being written.
        /// </summary>
        public DsrData GetPendingCashout(DateTime businessDate, Guid userId)
        {
            DsrData currentUserDsr;
            var dsrDataDeltaBytes = GetDsrDataDeltaForUser(businessDate, userId, Guid.Empty, out currentUserDsr);
            return dsrDataDeltaBytes != null ? ObjUtils.DecompressAndConvertFromJson<DsrData>(dsrDataDeltaBytes) : currentUserDsr;
        }

        public DsrData GetPendingCashoutByDrawerId(DateTime businessDate, Guid drawerId)
        {
            decimal grossSales;
            decimal netSales;
            // Both the delta and the current report are fetched. The second call overwrites the
            // grossSales and netSales out values, which are not used here.
            var drawerDsrDataDeltaBytes = this.GetDsrDataDeltaForDrawer(businessDate, drawerId, Guid.Empty, out grossSales, out netSales);
            var currentDrawerDsrDataBytes = this.GetCurrentDsrDataByDrawerId(businessDate, drawerId, out grossSales, out netSales);
            // The delta is preferred when a previous drawer cashout exists; otherwise the current
            // cumulative report is decompressed.
            return ObjUtils.DecompressAndConvertFromJson<DsrData>(drawerDsrDataDeltaBytes ?? currentDrawerDsrDataBytes);
        }

        public DsrData GetPendingCashoutForEntireHouse(DateTime businessDate)
        {
            // As with the drawer preview, the current house report is always built even when a
            // delta exists.
            var entireHouseDsrDataDeltaBytes = GetDsrDataDeltaForEntireHouse(businessDate, Guid.Empty);
            var currentEntireHouseBytes = GetCurrentDsrDataForEntireHouse(businessDate);

            return ObjUtils.DecompressAndConvertFromJson<DsrData>(entireHouseDsrDataDeltaBytes ?? currentEntireHouseBytes);
        }

        /// <summary>
        /// Subtracts the previous figures field by field, and returns the cumulative data unchanged
        /// when there is no previous figure. Nothing in this class calls it.
        /// </summary>
        private TipShareData GetTipShareDataDelta(TipShareData cumulativeTipShareData, TipShareData previousTipShareDelta)
        {
            if (previousTipShareDelta == null)
            {
                return cumulativeTipShareData;
            }

            return new TipShareData
            {
                GrossSales = cumulativeTipShareData.GrossSales - previousTipShareDelta.GrossSales,
                NetSales = cumulativeTipShareData.NetSales - previousTipShareDelta.NetSales,
                QualifyingSales = cumulativeTipShareData.QualifyingSales - previousTipShareDelta.QualifyingSales,
                TipsPaidout = cumulativeTipShareData.TipsPaidout - previousTipShareDelta.TipsPaidout,
                TipShareAmount = cumulativeTipShareData.TipShareAmount - previousTipShareDelta.TipShareAmount
            };
        }

        /// <summary>
        /// Produces the user's cumulative DSR for the single business date as compressed JSON
        /// bytes, the form stored in the cashout row.
        /// </summary>
        private byte[] GetCurrentDsrData(DateTime businessDate, Guid userId)
        {
            var currentUserDsr = this.GetCurrentCashOutByUserId(businessDate, businessDate, userId);
            return ObjUtils.ConvertToJsonAndCompress(currentUserDsr);
        }

        /// <summary>
        /// The out values come from the first GrossSales and NetSales entries in the report
        /// summary, and default to 0 when an entry is absent.
        /// </summary>
        private byte[] GetCurrentDsrDataByDrawerId(DateTime businessDate, Guid drawerId, out decimal grossSales, out decimal netSales)
        {
            var currentUserDsr = this.GetCurrentCashOutByDrawerId(businessDate, businessDate, drawerId);

            grossSales = default(decimal);
            netSales = default(decimal);

            var grossSalesDataPoint = currentUserDsr.Summary.FirstOrDefault(o => o.DataPointType == DsrDataPointType.GrossSales);
            if (grossSalesDataPoint != null)
            {
                grossSales = grossSalesDataPoint.Value;
            }

            var netSalesDataPoint = currentUserDsr.Summary.FirstOrDefault(o => o.DataPointType == DsrDataPointType.NetSales);
            if (netSalesDataPoint != null)
            {
                netSales = netSalesDataPoint.Value;
            }

            return ObjUtils.ConvertToJsonAndCompress(currentUserDsr);
        }

        /// <summary>
        /// This is the whole-house report for one day, compressed for storage.
        /// </summary>
        private byte[] GetCurrentDsrDataForEntireHouse(DateTime businessDate)
        {
            var currentUserDsr = this.GetCurrentCashoutForEntireHouse(businessDate, businessDate);
            return ObjUtils.ConvertToJsonAndCompress(currentUserDsr);
        }

        /// <summary>
        /// Both reports are fetched in parallel; Parallel.Invoke returns only after both lambdas
        /// finish. Each lambda writes its own local, so there is no shared write. Returns null when
        /// no earlier house cashout with DSR data exists.
        /// </summary>
        private byte[] GetDsrDataDeltaForEntireHouse(DateTime businessDate, Guid currentCashoutId)
        {
            DsrData currentEntireHouseDsr = null;
            DsrData previousEntireHouseDsr = null;

            Parallel.Invoke(
                () => { currentEntireHouseDsr = GetCurrentCashoutForEntireHouse(businessDate, businessDate); },
                () => { previousEntireHouseDsr = this.GetPreviousCashoutForEntireHouse(businessDate, currentCashoutId); }
            );

            if (previousEntireHouseDsr != null)
            {
                return ObjUtils.ConvertToJsonAndCompress(DiffDsrData(previousEntireHouseDsr, currentEntireHouseDsr));
            }

            return null;
        }

        /// <summary>
        /// currentUserDsr is always filled, even when the method returns null, so GetPendingCashout
        /// can fall back to it. When a delta is built, currentUserDsr has been changed in place by
        /// the diff helpers.
        /// </summary>
        private byte[] GetDsrDataDeltaForUser(DateTime businessDate, Guid userId, Guid currentCashoutId, out DsrData currentUserDsr)
        {
            DsrData previousUserDsr = null;

            currentUserDsr = GetCurrentCashOutByUserId(businessDate, businessDate, userId);
            previousUserDsr = this.GetPreviousCashOutByUserId(businessDate, userId, currentCashoutId);
            
            if (previousUserDsr != null)
            {
                return ObjUtils.ConvertToJsonAndCompress(DiffDsrData(previousUserDsr, currentUserDsr));
            }

            return null;
        }

        /// <summary>
        /// The out values are taken from the delta's summary. They are set to 0 when there is no
        /// previous drawer cashout, in which case null is returned.
        /// </summary>
        private byte[] GetDsrDataDeltaForDrawer(DateTime businessDate, Guid drawerId, Guid currentCashoutId, out decimal grossSales, out decimal netSales)
        {
            DsrData currentDrawerDsr = null;
            DsrData previousDrawerDsr = null;

            Parallel.Invoke(
                () => { currentDrawerDsr = this.GetCurrentCashOutByDrawerId(businessDate, businessDate, drawerId); },
                () => { previousDrawerDsr = this.GetPreviousCashOutByDrawerId(businessDate, drawerId, currentCashoutId); }
            );

            if (previousDrawerDsr != null)
            {
                var drawerDsrDataDelta = DiffDsrData(previousDrawerDsr, currentDrawerDsr);

                grossSales = default(decimal);
                netSales = default(decimal);

                var grossSalesDataPoint = drawerDsrDataDelta.Summary.FirstOrDefault(o => o.DataPointType == DsrDataPointType.GrossSales);
                if (grossSalesDataPoint != null)
                {
                    grossSales = grossSalesDataPoint.Value;
                }

                var netSalesDataPoint = drawerDsrDataDelta.Summary.FirstOrDefault(o => o.DataPointType == DsrDataPointType.NetSales);
                if (netSalesDataPoint != null)
                {
                    netSales = netSalesDataPoint.Value;
                }

                return ObjUtils.ConvertToJsonAndCompress(drawerDsrDataDelta);
            }

            grossSales = default(decimal);
            netSales = default(decimal);
            return null;
        }

        /// <summary>
        /// Both arguments are cumulative snapshots for the same date, so subtracting them gives the
        /// activity since the previous cashout. Initializers run in order: Summary is diffed in
        /// place first, so DsrDataDiffForStatistics later reads the already-diffed NetSales.
        /// Metadata such as dates, names, team numbers and drawers is copied from current.
        /// </summary>
        private DsrData DiffDsrData(DsrData previousUserDsr,DsrData currentUserDsr)
        {
            return new DsrData
            {
                Summary = DsrDataDiff(previousUserDsr.Summary, currentUserDsr.Summary),
                CategorySales = CategorySalesDiff(previousUserDsr.CategorySales, currentUserDsr.CategorySales),
                SalesCategorySales = CategorySalesDiff(previousUserDsr.SalesCategorySales, currentUserDsr.SalesCategorySales),
                ReportingCategorySales = CategorySalesDiff(previousUserDsr.ReportingCategorySales, currentUserDsr.ReportingCategorySales), 
                NonRevenueSales = CategorySalesDiff(previousUserDsr.NonRevenueSales, currentUserDsr.NonRevenueSales),
                ReportingCategoryNonRevenueSales = CategorySalesDiff(previousUserDsr.ReportingCategoryNonRevenueSales, currentUserDsr.ReportingCategoryNonRevenueSales),
                CategoryLabor = CategoryLaborDiff(previousUserDsr, currentUserDsr),
                CheckPaymentListing = CheckPaymentDiff(previousUserDsr, currentUserDsr),
                Adjustments = AdjustmentsDiff(previousUserDsr, currentUserDsr),
                Media = MediaDiff(previousUserDsr, currentUserDsr),
                Paidouts = PaidoutsDiff(previousUserDsr, currentUserDsr),
                TipShare = DsrDataDiff(previousUserDsr.TipShare, currentUserDsr.TipShare),
                Taxes = DsrDataDiff(previousUserDsr.Taxes, currentUserDsr.Taxes),
                Refunds = MediaDataPointsDiff(previousUserDsr.Refunds, currentUserDsr.Refunds, false),
                CheckCount = currentUserDsr.CheckCount - previousUserDsr.CheckCount,
                AreaSales = CategorySalesDiff(previousUserDsr.AreaSales, currentUserDsr.AreaSales),
                Deposits = DsrDataDiff(previousUserDsr.Deposits, currentUserDsr.Deposits),
                CashoutSummary = CashoutDiff(previousUserDsr.CashoutSummary, currentUserDsr.CashoutSummary),
                Statistics = DsrDataDiffForStatistics(previousUserDsr,currentUserDsr),
                StartDate = currentUserDsr.StartDate,
                EndDate = currentUserDsr.EndDate,
                LocationNames = currentUserDsr.LocationNames,
                OwnerNames = currentUserDsr.OwnerNames,
                TeamNumbers = currentUserDsr.TeamNumbers,
                Drawers = currentUserDsr.Drawers
            };
        }

        /// <summary>
        /// Paidouts are diffed without dropping zero entries, and the result replaces the current
        /// summary's list.
        /// </summary>
        private PaidoutSummary PaidoutsDiff(DsrData previousDsr, DsrData currentDsr)
        {
            currentDsr.Paidouts.Paidouts = DiffDataPoints(previousDsr.Paidouts.Paidouts, currentDsr.Paidouts.Paidouts, false);
            return currentDsr.Paidouts;
        }

        /// <summary>
        /// A new summary is returned here; neither input is modified.
        /// </summary>
        private CashoutSummary CashoutDiff(CashoutSummary previousDsr, CashoutSummary currentDsr)
        {
            return new CashoutSummary
            {
                GrossSales = currentDsr.GrossSales - previousDsr.GrossSales,
                NetSales = currentDsr.NetSales - previousDsr.NetSales,
                TipShareAmount = currentDsr.TipShareAmount - previousDsr.TipShareAmount,
                TipShareQualifyingSales = currentDsr.TipShareQualifyingSales - previousDsr.TipShareQualifyingSales,
                TipsPaidout = currentDsr.TipsPaidout - previousDsr.TipsPaidout
            };
        }

        /// <summary>
        /// The payment and refund lists and their totals are rewritten on the current Media object,
        /// which is then returned. For example, payments totals of 900 now and 700 before give 200.
        /// </summary>
        private MediaSummary MediaDiff(DsrData previousDsr, DsrData currentDsr)
        {
            currentDsr.Media.Payments = MediaDataPointsDiff(previousDsr.Media.Payments, currentDsr.Media.Payments, false);
            currentDsr.Media.Refunds = MediaDataPointsDiff(previousDsr.Media.Refunds, currentDsr.Media.Refunds, false);
            currentDsr.Media.PaymentsTotal = currentDsr.Media.PaymentsTotal - previousDsr.Media.PaymentsTotal;
            currentDsr.Media.RefundsTotal = currentDsr.Media.RefundsTotal - previousDsr.Media.RefundsTotal;

            return currentDsr.Media;
        }

        /// <summary>
        /// Comps, discounts and voids use zero suppression, so an adjustment that has not changed
        /// since the previous cashout is left out of the delta.
        /// </summary>
        private CyvoFen.Core.DTO.Reporting.Adjustments.AdjustmentSummary AdjustmentsDiff(DsrData previousDsr, DsrData currentDsr)
        {
            currentDsr.Adjustments.Comps = DiffDataPoints(previousDsr.Adjustments.Comps, currentDsr.Adjustments.Comps, true);
            currentDsr.Adjustments.Discounts = DiffDataPoints(previousDsr.Adjustments.Discounts,
                currentDsr.Adjustments.Discounts, true);
            currentDsr.Adjustments.Voids = DiffDataPoints(previousDsr.Adjustments.Voids, currentDsr.Adjustments.Voids,
                true);
            return currentDsr.Adjustments;
        }

        /// <summary>
        /// Each current entry is matched to the previous entry with the same Key. SingleOrDefault
        /// throws if the previous list has more than one entry with that key. New keys are added as
        /// the same object, and keys found only in previous are dropped. With surpressZeros, a
        /// matched entry is kept only when both value and quantity changed; a value change of 0
        /// with a quantity change of 2 is dropped.
        /// </summary>
        private static List<DataPoint> DiffDataPoints(List<DataPoint> previousDataPoints, List<DataPoint> currentDataPoints,bool surpressZeros)
        {
            var diffResult = new List<DataPoint>();
            foreach (var currentDsrItem in currentDataPoints)
            {
                var previousCompsItem = previousDataPoints.SingleOrDefault(o => o.Key == currentDsrItem.Key);
                if (previousCompsItem == null)
                {
                    diffResult.Add(currentDsrItem);
                }
                else
                {
                    var diffValue = currentDsrItem.Value - previousCompsItem.Value;
                    var diffQuantity = currentDsrItem.Quantity - previousCompsItem.Quantity;
                    if ((surpressZeros && (diffValue != decimal.Zero && diffQuantity != 0d)) || !surpressZeros)
                    {
                        diffResult.Add(new DataPoint
                        {
                            Key = currentDsrItem.Key,
                            Scale = currentDsrItem.Scale,
                            Title = currentDsrItem.Title,
                            Value = diffValue,
                            Quantity = diffQuantity
                        });
                        
                    }
                }
            }
            return diffResult;
        }

        /// <summary>
        /// This works like DiffDataPoints, but also subtracts ChargedTips. New keys are copied into
        /// fresh objects rather than reused.
        /// </summary>
        private static List<MediaDataPoint> MediaDataPointsDiff(List<MediaDataPoint> previousDataPoints, List<MediaDataPoint> currentDataPoints, bool surpressZeros)
        {
            var diffResult = new List<MediaDataPoint>();
            foreach (var currentDsrItem in currentDataPoints)
            {
                var previousMediaIteM = previousDataPoints.SingleOrDefault(o => o.Key == currentDsrItem.Key);
                if (previousMediaIteM == null)
                {
                    diffResult.Add(new MediaDataPoint
                    {
                        Key = currentDsrItem.Key,
                        Scale = currentDsrItem.Scale,
                        Title = currentDsrItem.Title,
                        Value = currentDsrItem.Value,
                        Quantity = currentDsrItem.Quantity,
                        ChargedTips = currentDsrItem.ChargedTips
                    });
                }
                else
                {
                    var diffValue = currentDsrItem.Value - previousMediaIteM.Value;
                    var diffQuantity = currentDsrItem.Quantity - previousMediaIteM.Quantity;
                    var diffTips = currentDsrItem.ChargedTips - previousMediaIteM.ChargedTips;

                    if ((surpressZeros && (diffValue != decimal.Zero && diffQuantity != 0d)) || !surpressZeros)
                    {
                        // Keys containing an underscore are dropped when their value is unchanged,
                        // even if quantity or tips moved.
                        if (currentDsrItem.Key.Contains("_") && diffValue == decimal.Zero)
                            continue;

                        diffResult.Add(new MediaDataPoint
                        {
                            Key = currentDsrItem.Key,
                            Scale = currentDsrItem.Scale,
                            Title = currentDsrItem.Title,
                            Value = diffValue,
                            Quantity = diffQuantity,
                            ChargedTips = diffTips
                        });
                    }
                }
            }
            // As a last step, any entry whose Key is not a defined PaymentType name and whose
            // Value is 0 is removed. Defined payment types are kept even at 0.
            var valuesWithZeroAmount =
                diffResult.Where(d => !Enum.IsDefined(typeof (PaymentType), d.Key) && d.Value == 0);

            return diffResult.Except(valuesWithZeroAmount).ToList();
        }

        /// <summary>
        /// Per group name, only detail lines whose Key is absent from a previous group of the same
        /// name count as new. A line that existed before is dropped whole, not subtracted. If
        /// several previous groups share the name, a new line is added once for each of them that
        /// lacks its key.
        /// </summary>
        private List<CheckPaymentListingHeader> CheckPaymentDiff(DsrData previousDsr, DsrData currentDsr)
        {
            var diffResult = new List<CheckPaymentListingHeader>();

            foreach (var check in currentDsr.CheckPaymentListing)
            {
                var header = new CheckPaymentListingHeader
                {
                    GroupName = check.GroupName,
                    DisplayTipAmount = check.DisplayTipAmount,
                    CheckPaymentListingDetails = new List<CheckPaymentListingDetail>()
                };
                //find matching CheckHeader in the previous CheckPaymentListings
                var previousCheckPayment = previousDsr.CheckPaymentListing.Where(o => o.GroupName.Equals(check.GroupName)).ToList();
                if (previousCheckPayment.Any())
                {
                    foreach (var detail in check.CheckPaymentListingDetails)
                    {
                        previousCheckPayment.ForEach(o =>
                        {
                            if (!o.CheckPaymentListingDetails.Any(x => x.Key.Equals(detail.Key)))
                            {
                                header.CheckPaymentListingDetails.Add(detail);
                            }
                        });
                    }
                }
                else header.CheckPaymentListingDetails.AddRange(check.CheckPaymentListingDetails);
                // Header totals are rebuilt from the kept lines, so Amount, ChargedTips and
                // Quantity describe only the new lines. Headers left with no lines are omitted.
                if (header.CheckPaymentListingDetails.Any())
                {
                    header.Amount = header.CheckPaymentListingDetails.Sum(c => c.TotalChargeAmount);
                    header.ChargedTips = header.CheckPaymentListingDetails.Sum(c => c.TipAmount);
                    header.Quantity = header.CheckPaymentListingDetails.Count;

                    diffResult.Add(header);
                }
            }
            return diffResult;
        }

        /// <summary>
        /// The first pass totals the labor change over categories found in both snapshots. The
        /// second pass turns each into its change and its share of that total. For example,
        /// previous A 100 and B 50 with current A 160 and B 90 give a total of 100: A becomes 60 at
        /// 0.6 and B becomes 40 at 0.4.
        /// </summary>
        private List<CategoryLaborDataPoint> CategoryLaborDiff(DsrData previousDsr, DsrData currentDsr)
        {
            var laborDiff = decimal.Zero;
            foreach (var item in currentDsr.CategoryLabor)
            {
                var previousItem =
                    previousDsr.CategoryLabor.SingleOrDefault(o => o.CategoryId == item.CategoryId);
                if (previousItem != null)
                {
                    laborDiff += item.Value - previousItem.Value;
                }
            }

            foreach (var item in currentDsr.CategoryLabor)
            {
                var previousItem = previousDsr.CategoryLabor.SingleOrDefault(o => o.CategoryId == item.CategoryId);
                // Categories new since the previous cashout keep their cumulative value and
                // percentage. If the total change is 0, all items stay unchanged, which also
                // avoids dividing by zero.
                if (previousItem != null && laborDiff != decimal.Zero)
                {
                    //calculate the labor percentage based on the total labor for the current cashout (laborDiff)
                    item.Value = item.Value - previousItem.Value;
                    item.Percentage = item.Value / laborDiff;
                }
            }

            return currentDsr.CategoryLabor;
        }

        /// <summary>
        /// Percentages use the change in total category sales. For example, previous total 200 and
        /// current total 300 give 100; a category going from 120 to 180 becomes 60 at 0.6. Current
        /// items are changed in place and returned. Categories found only in previous are left out.
        /// </summary>
        private List<CategorySalesDataPoint> CategorySalesDiff(List<CategorySalesDataPoint> previousDsr, List<CategorySalesDataPoint> currentDsr)
        {
            var categorySales = new List<CategorySalesDataPoint>();
            var currentTotalSales = currentDsr.Sum(o => o.Value);
            var previousTotalSales = previousDsr.Sum(o => o.Value);
            var totalSales = currentTotalSales - previousTotalSales;

            // When total sales did not change, an empty list is returned, which also avoids a
            // division by zero below.
            if (totalSales == decimal.Zero)
            {
                return categorySales;
            }

            foreach (var item in currentDsr)
            {
                var match = previousDsr.SingleOrDefault(o => o.CategoryId == item.CategoryId);
                if (match != null)
                {
                    var value = item.Value - match.Value;
                    var netSales = item.NetSales - match.NetSales;
                    var comps = item.Comps - match.Comps;
                    var discounts = item.Discounts - match.Discounts;
                    var voids = item.Voids - match.Voids;
                    var quantity = item.Quantity - match.Quantity;

                    item.Value = value;
                    item.NetSales = netSales;
                    item.Comps = comps;
                    item.Discounts = discounts;
                    item.Voids = voids;
                    item.Quantity = quantity;
                    item.Percentage = item.Value / totalSales;
                    categorySales.Add(item);
                }
                else
                {
                    // A category with no previous match keeps its full values, and its percentage
                    // is still taken against the period total.
                    item.Percentage = item.Value / totalSales;
                    categorySales.Add(item);
                }
                
            }
            return categorySales;
        }

        /// <summary>
        /// Current entries are rewritten in place as current minus previous by Key, and unmatched
        /// entries keep their cumulative numbers. A null previous list returns current untouched.
        /// </summary>
        private List<DsrDataPoint> DsrDataDiff(List<DsrDataPoint> previousDsr, List<DsrDataPoint> currentDsr)
        {
            if (previousDsr == null)
            {
                return currentDsr;
            }

            foreach (var dataPoint in currentDsr)
            {
                var match = previousDsr.SingleOrDefault(o => o.Key == dataPoint.Key);
                if (match != null)
                {
                    dataPoint.Value = dataPoint.Value - match.Value;
                    dataPoint.Quantity = dataPoint.Quantity - match.Quantity;
                }
            }
            return currentDsr;
        }

        /// <summary>
        /// Each statistic's Value is recomputed as sales divided by its Quantity, for example 600
        /// net sales over a quantity change of 20 gives 30. The local named grossSales holds the
        /// NetSales summary value, which defaults to 0 when it is absent.
        /// </summary>
        private List<DsrDataPoint> DsrDataDiffForStatistics(DsrData previousDsr,DsrData currentDsr)
        {
            var grossSales = currentDsr.Summary.FirstOrDefault(d => d.DataPointType == DsrDataPointType.NetSales)?.Value ?? 0;

            //if theirIsNoPreviousCashout, then it's like a reset, so the Statistics from the current cashout will be used
            if (previousDsr == null)
            {
                // With no previous snapshot, every value is recomputed from the full quantity.
                // TotalTimes entries and entries with a quantity of 0 or less are set to 0.
                foreach (var dataPoint in currentDsr.Statistics)
                {
                    dataPoint.Value = dataPoint.Quantity > 0 && dataPoint.DataPointType != DsrDataPointType.TotalTimes ? grossSales / (decimal)dataPoint.Quantity : 0;
                }
                return currentDsr.Statistics;
            }

            // Matched statistics first become a quantity change; TotalTimes entries keep their
            // Value, and the others are divided again. Unmatched statistics are left as they are.
            foreach (var dataPoint in currentDsr.Statistics)
            {
                var match = previousDsr.Statistics.SingleOrDefault(o => o.Key == dataPoint.Key);
                if (match != null)
                {
                    dataPoint.Quantity = dataPoint.Quantity - match.Quantity;
                    if (dataPoint.DataPointType != DsrDataPointType.TotalTimes)
                    {
                        dataPoint.Value = dataPoint.Quantity > 0 ? grossSales / (decimal)dataPoint.Quantity : 0;
                    }
                }
            }
            return currentDsr.Statistics;
        }

        /// <summary>
        /// This finds the most recently modified house cashout for the date other than
        /// currentCashoutId. It returns its stored cumulative DsrData, or null when there is none
        /// or that row has no DSR data.
        /// </summary>
        private DsrData GetPreviousCashoutForEntireHouse(DateTime businessdate, Guid currentCashoutId)
        {
            var lastEntireHouseCashout = _repository.GetCashoutsByBusinessDate(businessdate)
                .Where(o=> o.CashoutId != currentCashoutId)
                .OrderByDescending(o => o.LastModifiedDateTime)
                .FirstOrDefault(o => o.CashoutType == CashoutType.HouseReport);
            if (lastEntireHouseCashout?.DsrData == null)
            {
                return null;
            }
            return ObjUtils.DecompressAndConvertFromJson<DsrData>(lastEntireHouseCashout.DsrData);
        }

        /// <summary>
        /// The same search limited to partial cashouts belonging to userId.
        /// </summary>
        private DsrData GetPreviousCashOutByUserId(DateTime businessdate, Guid userId, Guid currentCashoutId)
        {
            var lastUserCashout = _repository.GetCashoutsByBusinessDate(businessdate)
                .Where(o=> o.CashoutId != currentCashoutId)
                .OrderByDescending(o => o.LastModifiedDateTime)
                .Where(o => o.CashoutType == CashoutType.Partial)
                .FirstOrDefault(o => o.UserId == userId);
            if (lastUserCashout?.DsrData == null)
            {
                return null;
            }

            return ObjUtils.DecompressAndConvertFromJson<DsrData>(lastUserCashout.DsrData);
        }

        /// <summary>
        /// Here no cashout type is filtered; any row with this DrawerId counts as the drawer's
        /// previous cashout.
        /// </summary>
        private DsrData GetPreviousCashOutByDrawerId(DateTime businessdate, Guid drawerId, Guid currentCashoutId)
        {
            var lastDrawerCashout = this._repository.GetCashoutsByBusinessDate(businessdate)
                .Where(o => o.CashoutId != currentCashoutId)
                .OrderByDescending(o => o.LastModifiedDateTime)
                .FirstOrDefault(o => o.DrawerId == drawerId);
            if (lastDrawerCashout?.DsrData == null)
            {
                return null;
            }

            return ObjUtils.DecompressAndConvertFromJson<DsrData>(lastDrawerCashout.DsrData);
        }

        private DsrData GetCurrentCashOutByUserId(DateTime startDate, DateTime endDate, Guid ownerId)
        {
            var ownerIds = new List<Guid>
                        {
                            ownerId
                        };
            return _reportService.GetDsrByOwnerIds(startDate, endDate, ownerIds);
        }

        /// <summary>
        /// The report service filters by drawer names, so the id is first mapped through the drawer
        /// manager.
        /// </summary>
        private DsrData GetCurrentCashOutByDrawerId(DateTime startDate, DateTime endDate, Guid drawerId)
        {
            var drawerIds = new List<Guid>
                        {
                            drawerId
                        };
            var entireHouseDrawers = this._drawerManager.GetDsrDrawerNames(drawerIds);
            return _reportService.GetDsrByDrawers(entireHouseDrawers, startDate, endDate);
        }

        private DsrData GetCurrentCashoutForEntireHouse(DateTime startDate, DateTime endDate) 
        {
            return _reportService.GetDsr(startDate, endDate);
        }

        /// <summary>
        /// Takes the most recent partial cashout whose UserId matches.
        /// </summary>
        private TipShareData GetPreviousTipShareCumulativeTotals(DateTime businessdate, Guid userId)
        {
            // This query does not exclude any cashout id. CashoutUser calls it before adding the
            // new row, so only earlier cashouts can match. It returns null when there is none;
            // TipShareCumulativeTotals itself may also be null.
            var lastUserCashout = _repository.GetCashoutsByBusinessDate(businessdate)
                .Where(o => o.CashoutType == CashoutType.Partial)
                .OrderByDescending(o => o.LastModifiedDateTime)
                .FirstOrDefault(o => o.UserId == userId);
            if (lastUserCashout == null)
            {
                return null;
            }

            var deserializedCashout = DataStoreCashoutExtensions.DeserializeCashoutData(lastUserCashout.CashoutData);
            return deserializedCashout.TipShareCumulativeTotals;
        }

        private List<Renrotec.DAL.EntityFramework.Cashout> GetUserCashoutsByBusinessDate(DateTime businessDate)
        {
            // Only partial, per-user cashouts are returned; drawer and house cashouts are left
            // out, so the house totals are not counted twice.
            return _repository.GetCashoutsByBusinessDate(businessDate).Where(o => o.CashoutType == CashoutType.Partial).ToList();
        }

        /// <summary>
        /// Finds the cashout by clock-in punch, and does nothing when there is none. The tip share
        /// is recomputed for the new job from the stored qualifying sales, then the data is
        /// reserialized, saved and republished.
        /// </summary>
        public void AdjustCashout(Guid jobId, Guid clockInId, Guid adjustmentReasonId, Guid adjustedByUserId)
        {
            var dataStoreCashout = _repository.GetCashoutByPunchInId(clockInId);
            if (dataStoreCashout == null)
            {
                return;
            }

            var deserializedCashout = DataStoreCashoutExtensions.DeserializeCashoutData(dataStoreCashout.CashoutData);
            var newTipShare = _tipShareCalculator.CalculateTipShareAmount(jobId, deserializedCashout.TipShareQualifyingSales);
            deserializedCashout.AdjustJob(adjustmentReasonId, adjustedByUserId, jobId, newTipShare);

            dataStoreCashout.UpdateCashoutData(DataStoreCashoutExtensions.SerializeCashoutData(deserializedCashout));
            _repository.UpdateCashout(dataStoreCashout);

            DataServiceBus.SendCashoutCommand(deserializedCashout);
        }

        /// <summary>
        /// The cashout row is kept and updated; the delete is recorded inside the serialized
        /// cashout data and published like any other change.
        /// </summary>
        public void DeleteCashout(Guid clockInId, Guid adjustmentReasonId, Guid adjustedByUserId)
        {
            var dataStoreCashout = _repository.GetCashoutByPunchInId(clockInId);
            if (dataStoreCashout == null)
            {
                return;
            }

            var deserializedCashout = DataStoreCashoutExtensions.DeserializeCashoutData(dataStoreCashout.CashoutData);
            deserializedCashout.Delete(adjustmentReasonId, adjustedByUserId);

            dataStoreCashout.UpdateCashoutData(DataStoreCashoutExtensions.SerializeCashoutData(deserializedCashout));
            _repository.UpdateCashout(dataStoreCashout);

            DataServiceBus.SendCashoutCommand(deserializedCashout);
        }

        /// <summary>
        /// Re-sends every stored cashout for the user, day by day over the pay period, including
        /// both end days. With a one-week period that is 8 calendar days from 7 days before the
        /// end; otherwise 15 days from 14 days before.
        /// </summary>
        public void SendCashoutsForPayPeriodToDataService(Guid userId, DateTime periodEndDateTime)
        {
            foreach (var day in EachDay(ApplicationSettings.ServerSite.OneWeekPayPeriod ? periodEndDateTime.AddDays(-7) : periodEndDateTime.AddDays(-14), periodEndDateTime))
            {
                var cashouts = _repository.GetCashoutsByBusinessDate(day.Date, userId);
                foreach (var cashout in cashouts)
                {
                    DataServiceBus.SendCashoutCommand(cashout.CashoutData.DeserializeCashoutData());
                }
            }
        }

        public DsrData GetCashoutById(Guid cashoutId)
        {
            try
            {
                // Single throws when no cashout or more than one cashout has this id. The delta is
                // returned when the cashout reset totals, and otherwise the full DSR.
                var cashout = _repository.GetAll().Single(o => o.CashoutId == cashoutId);
                return ObjUtils.DecompressAndConvertFromJson<DsrData>(cashout.DsrDataDeltaSinceLastReset ?? cashout.DsrData);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lists the day's house cashouts, oldest first, with 1-based labels built from the
        /// last-modified time in the current culture's short time format, such as "Cashout 2 - 3:40
        /// PM". BusinessDate must equal the argument exactly, time part included.
        /// </summary>
        public List<KeyValuePair<Guid, string>> GetCashoutIdsForEntireHouseByBusinessDate(DateTime businessDate)
        {
            var cashouts = new List<KeyValuePair<Guid, string>>();
            var allCashouts = _repository.GetAll()
                .Where(o => o.BusinessDate == businessDate)
                .Where(o => o.CashoutType == CashoutType.HouseReport)
                .OrderBy(o => o.LastModifiedDateTime);
            var index = 0;
            foreach (var cashout in allCashouts)
            {
                cashouts.Add(new KeyValuePair<Guid, string>(cashout.CashoutId, "Cashout " + (index + 1) + " - " + cashout.LastModifiedDateTime.ToShortTimeString()));
                index++;
            }
            return cashouts;
        }

        /// <summary>
        /// The same listing for one user's partial cashouts.
        /// </summary>
        public List<KeyValuePair<Guid, string>> GetCashoutIdsByBusinessDate(DateTime businessDate, Guid userId)
        {
            var cashouts = new List<KeyValuePair<Guid, string>>();
            var allCashouts = _repository.GetAll()
                .Where(o => o.BusinessDate == businessDate)
                .Where(o => o.CashoutType == CashoutType.Partial)
                .Where(o => o.UserId == userId)
                .OrderBy(o => o.LastModifiedDateTime);
            var index = 0;
            foreach (var cashout in allCashouts)
            {
                cashouts.Add(new KeyValuePair<Guid, string>(cashout.CashoutId, "Cashout " + (index + 1) + " - " + cashout.LastModifiedDateTime.ToShortTimeString()));
                index++;
            }
            return cashouts;
        }

        /// <summary>
        /// The same listing for one drawer's drawer cashouts.
        /// </summary>
        public List<KeyValuePair<Guid, string>> GetCashoutIdsForDrawerByBusinessDate(DateTime businessDate, Guid drawerId)
        {
            var cashouts = new List<KeyValuePair<Guid, string>>();
            var allCashouts = _repository.GetAll()
                .Where(o => o.BusinessDate == businessDate)
                .Where(o => o.DrawerId == drawerId)
                .Where(o => o.CashoutType == CashoutType.Drawer)
                .OrderBy(o => o.LastModifiedDateTime);
            var index = 0;
            foreach (var cashout in allCashouts)
            {
                cashouts.Add(new KeyValuePair<Guid, string>(cashout.CashoutId, "Cashout " + (index + 1) + " - " + cashout.LastModifiedDateTime.ToShortTimeString()));
                index++;
            }
            return cashouts;
        }

        /// <summary>
        /// Yields each midnight date from from.Date through thru.Date, both included. It yields
        /// nothing when from falls after thru, and runs lazily.
        /// </summary>
        public IEnumerable<DateTime> EachDay(DateTime from, DateTime thru)
        {
            var day = from.Date;
            while (day.Date <= thru.Date)
            {
                yield return day;
                day = day.AddDays(1);
            }
        }

        /// <summary>
        /// Owned sessions contribute only their checks without a CashoutId, and each session is
        /// added once. Team sessions the user belongs to contribute every check whose team-user
        /// list lacks this user, whatever its CashoutId. That session is added again for each such
        /// check. An owned session whose checks are all cashed out falls through to the team test.
        /// </summary>
        public ChecksAndUserSessions NonCashedOutChecks(Guid userId)
        {
            var teamNumbers = _teamManager.GetTeamNumbersForUserId(userId);
            var sessions = new List<UserSession>();
            var checks = new List<Check>();
            foreach (var session in _sessionManager.GetAllSessions(true))
            {
                if (session.OwnerId == userId && session.Checks.Any(c => !c.CashoutId.HasValue))
                {
                    sessions.Add(session);
                    foreach (var check in session.Checks)
                    {
                        if (!check.CashoutId.HasValue)
                        {
                            checks.Add(check);
                        }
                    }
                }
                else if (teamNumbers.Contains(session.TeamNumber) && session.TeamUsers != null)
                {
                    if (session.TeamUsers.Any(o => o.UserId == userId))
                    {
                        foreach (var check in session.Checks)
                        {
                            // Checks whose CashoutTeamUsers list is null are skipped.
                            if (check.CashoutTeamUsers != null)
                            {
                                if (check.CashoutTeamUsers.All(c => c.UserId != userId))
                                {
                                    sessions.Add(session);
                                    checks.Add(check);
                                }
                            }
                        }
                    }
                }
            }
            var checksAndUserSessions = new ChecksAndUserSessions();
            checksAndUserSessions.Checks.AddRange(checks);
            checksAndUserSessions.UserSession.AddRange(sessions);
            return checksAndUserSessions;
        }

        /// <summary>
        /// Unlike NonCashedOutChecks, every check in owned or joined team sessions is returned,
        /// cashed out or not. Each session is added once.
        /// </summary>
        public ChecksAndUserSessions OwnedUserChecksAndSessions(Guid userId)
        {
            var teamNumbers = _teamManager.GetTeamNumbersForUserId(userId);
            var sessions = new List<UserSession>();
            var checks = new List<Check>();
            foreach (var session in _sessionManager.GetAllSessions(true))
            {
                if (session.OwnerId == userId)
                {
                    sessions.Add(session);
                    foreach (var check in session.Checks)
                    {
                        checks.Add(check);
                    }
                }
                else if (teamNumbers.Contains(session.TeamNumber) && session.TeamUsers != null)
                {
                    if (session.TeamUsers.Any(o => o.UserId == userId))
                    {
                        sessions.Add(session);
                        foreach (var check in session.Checks)
                        {
                            checks.Add(check);
                        }
                    }
                }
            }
            var checksAndUserSessions = new ChecksAndUserSessions();
            checksAndUserSessions.Checks.AddRange(checks);
            checksAndUserSessions.UserSession.AddRange(sessions);
            return checksAndUserSessions;
        }

        /// <summary>
        /// Every cashout for this clock-in punch gets PunchOutId set on its row. UpdateCashout is
        /// called only for those whose serialized ClockOutPunchId is still Guid.Empty, which then
        /// take the new clock-out id as well.
        /// </summary>
        public void UpdateCashoutsClockOutPunchId(Guid clockOutPunchId, Punch clockInPunch)
        {
            _repository.GetAll()
                .Where(o => o.UserId == clockInPunch.UserId && o.PunchInId == clockInPunch.PunchId)
                .AsEnumerable()
                .ToList().ForEach(
                    dataStoreCashout =>
                    {
                        dataStoreCashout.PunchOutId = clockOutPunchId;
                        var deserializedCashout = dataStoreCashout.CashoutData.DeserializeCashoutData();
                        if (deserializedCashout.ClockOutPunchId == Guid.Empty)
                        {
                            deserializedCashout.ClockOutPunchId = clockOutPunchId;
                            dataStoreCashout.CashoutData = deserializedCashout.SerializeCashoutData();
                            _repository.UpdateCashout(dataStoreCashout);
                        }
                    }
                );
        }

        public Punch GetDeclaredTipsForClockOut(Punch clockInPunch)
        {
            // The cashouts selected are those on or after the punch's business date whose
            // ClockOutPunchId has not yet been stamped by UpdateCashoutsClockOutPunchId.
            var cashouts = GetCashoutDataByClockOutPunch(clockInPunch.UserId, clockInPunch.PunchBusinessDate, Guid.Empty);
            return GetMinimumDeclaredTip(clockInPunch, cashouts);
        }

        public Punch GetDeclaredTipsForTimeCardAdjustment(Punch clockOutPunch)
        {
            // Here the cashouts selected are those already linked to this clock-out punch.
            var cashouts = GetCashoutDataByClockOutPunch(clockOutPunch.UserId, clockOutPunch.PunchBusinessDate, clockOutPunch.PunchId);
            return GetMinimumDeclaredTip(clockOutPunch, cashouts);
        }

        /// <summary>
        /// Only cashouts for the user whose business date is on or after punchBusinessDate, and
        /// whose serialized ClockOutPunchId equals the argument, are returned.
        /// </summary>
        private List<Renrotec.DAL.DTO.MoneyManagement.Cashout> GetCashoutDataByClockOutPunch(Guid userId, DateTime punchBusinessDate, Guid clockOutPunchId)
        {
            var deserializedCashouts = new List<Renrotec.DAL.DTO.MoneyManagement.Cashout>();
            var cashouts = _repository.GetAll()
                .Where(o => o.UserId == userId && (o.BusinessDate >= punchBusinessDate))
                .ToList();

            foreach (var cashout in cashouts)
            {
                var deserializedCashout = cashout.CashoutData.DeserializeCashoutData();
                if (deserializedCashout.ClockOutPunchId == clockOutPunchId)
                {
                    deserializedCashouts.Add(cashout.CashoutData.DeserializeCashoutData());
                }
            }

            return deserializedCashouts;
        }

        private Punch GetMinimumDeclaredTip(Punch punch, IEnumerable<Renrotec.DAL.DTO.MoneyManagement.Cashout> cashouts)
        {
            // Totals are added onto any TipDeclarationInfo already on the punch, so a pre-filled
            // punch accumulates on top of its existing values. The punch passed in is changed and
            // returned.
            punch.TipDeclarationInfo = punch.TipDeclarationInfo ?? new TipDeclarationInfo();

            foreach (var deserializedCashout in cashouts)
            {
                punch.TipDeclarationInfo.TipShare += deserializedCashout.TipShareAmount;
                punch.TipDeclarationInfo.ChargedTip += deserializedCashout.TipsPaidout;
            }

            // The job's tip declaration rule sets the minimum tip to declare. Rules not listed
            // leave MinimumDeclaredTip as it was.
            var job = new JobDal().SelectRecordById(punch.JobId);
            switch (job.TipDeclarationRule)
            {
                case Renrotec.DAL.Commons.Enumerators.TipDeclarationRuleEnum.NoTips:
                    punch.TipDeclarationInfo.MinimumDeclaredTip = 0;
                    break;
                case Renrotec.DAL.Commons.Enumerators.TipDeclarationRuleEnum.ChargedTipsOnly:
                    punch.TipDeclarationInfo.MinimumDeclaredTip = punch.TipDeclarationInfo.ChargedTip;
                    break;
                case Renrotec.DAL.Commons.Enumerators.TipDeclarationRuleEnum.Custom:
                    // For Custom with charged tips of 40 and tip share of 10, the minimum is 30.
                    // With no charged tips it is -10. TipShare is then negated to -10 in both
                    // cases.
                    punch.TipDeclarationInfo.MinimumDeclaredTip = (punch.TipDeclarationInfo.ChargedTip > 0) ? punch.TipDeclarationInfo.ChargedTip - punch.TipDeclarationInfo.TipShare : punch.TipDeclarationInfo.TipShare * -1;
                    punch.TipDeclarationInfo.TipShare = punch.TipDeclarationInfo.TipShare * -1;
                    break;
            }

            return punch;
        }

        /// <summary>
        /// This is a lazy iterator: nothing is read until it is enumerated. Each record is
        /// deserialized and given its full cumulative DSR as a JSON string. A record that
        /// deserializes to null is still yielded as null.
        /// </summary>
        public IEnumerable<Renrotec.DAL.DTO.MoneyManagement.Cashout> GetCashOuts(DateTime businessdate)
        {
            var cashouts = _repository.GetCashoutsByBusinessDate(businessdate);

            foreach (var record in cashouts)
            {
                var localCashout = record.CashoutData.DeserializeCashoutData();

                if (localCashout != null)
                {
                    localCashout.DsrData = ObjUtils.GetJSONString(ObjUtils.DecompressAndConvertFromJson<DsrData>(record.DsrData));
                }
                yield return localCashout;
            }
        }
    }
}
