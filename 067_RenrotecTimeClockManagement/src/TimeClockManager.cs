/*
 * Implements the time-clock service operations: live clock-in, clock-out and break punches, manual
 * punch pairs, punch deletion and job, time and break-type adjustments, tip adjustments, and the
 * adjustment-acknowledgement workflow. Punch storage and lookup go through the
 * TimeCardManager.Instance singleton. Cashout work is delegated to the injected ICashoutManager,
 * job and user names and the cashout-use permission come from the injected ICacheManager, and
 * other user and job checks read the database through UserDal and JobDal. Live punches round the
 * requested time, reject users whose jobs grant the cashout-use permission, require the new time
 * to be strictly after the user's last punch, and optionally run a schedule check before the punch
 * is created. Punch edits append a PunchAdjustment to the punch and save it with UpdatePunch.
 * Paired edits cross-link adjustment ids and punch ids, so the acknowledgement views can show a
 * pair once and acknowledge both sides together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.DAL;
using Renrotec.DAL.Commons.Enumerators;
using Renrotec.DAL.DTO;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.Common.Utilities;
using Renrotec.CacheManagement;
using Renrotec.MoneyManagement;
using Renrotec.TimeClockManagement.Overrides;
using log4net;
using System.Reflection;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;

namespace Renrotec.TimeClockManagement
{

    public class TimeClockManager : ITimeClockManager 
    {
        /// <summary>
        /// One logger, named after the declaring type found by reflection, is shared by all
        /// instances. Most public methods log their arguments at debug level, and many log an
        /// exception before rethrowing it unchanged.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType); 

        /// <summary>
        /// Receives all cashout work: cashing out a user, drawer or house, linking cashouts to
        /// clock-out punches, deleting or re-pointing cashouts when punches are deleted or change
        /// job, and tip figures for clock-outs.
        /// </summary>
        private readonly ICashoutManager _cashoutManager;
        /// <summary>
        /// Supplies cached user job rates for the cashout-use permission check, and job and user
        /// names for acknowledgement responses. The DAL-based checks in this class read the
        /// database instead.
        /// </summary>
        private readonly ICacheManager _cacheManager;

        public TimeClockManager(ICashoutManager cashoutManager, ICacheManager cacheManager)
        {
            // Both collaborators are required. A null fails construction at once, so no later call
            // can meet a null dependency.
            if (cashoutManager == null)
                throw new ArgumentNullException("cashoutManager");
            if (cacheManager == null)
                throw new ArgumentNullException("cacheManager");
            _cashoutManager = cashoutManager;
            _cacheManager = cacheManager;
        }

        #region ITimeClockService Implementation

        /// <summary>
        /// This method and the next three pass straight through to the time card singleton, with no
        /// validation, rounding or logging.
        /// </summary>
        public bool IsUserClockedIn(Guid userId)
        {
            return TimeCardManager.Instance.IsUserClockedIn(userId);
        }

        public bool IsUserClockedInFromBreak(Guid userId)
        {
            return TimeCardManager.Instance.IsUserClockedInFromBreak(userId);
        }

        public Punch GetCurrentPunch(Guid userId)
        {
            return TimeCardManager.Instance.GetCurrentPunch(userId);
        }

        public Punch GetPreviousPunch(Guid userId, DateTime punchTime)
        {
            return TimeCardManager.Instance.GetPreviousPunch(userId, punchTime);
        }

        /// <summary>
        /// Records a clock-in at a given time, which also ends a pending break. The steps run in a
        /// fixed order: round, check that the user may punch and holds the job, check against the
        /// last punch, run the schedule check, then create the punch. A schedule refusal comes back
        /// as a response with Error set. Every other refusal is thrown, logged and rethrown.
        /// </summary>
        public TimeClockResponse ClockInAtTime(Guid userId, Guid jobId, Guid requestedByUserId, Guid deviceId, DateTime punchTime, bool overrideSchedule, Guid overrideScheduleByUserId,int breakId = 0)
        {
            try
            {
                Log.DebugFormat("ClockInAtTime called: userId={0}, jobId={1}, requestedByUserId={2}, deviceId={3}, punchTime={4}, breakId={5}, overrideSchedule={6}, overrideScheduleByUserId={7}", userId, jobId, requestedByUserId, deviceId, punchTime, breakId, overrideSchedule,
                    overrideScheduleByUserId);
                // The raw time is kept so the punch stores both the requested and the rounded
                // time. All comparisons below use the rounded value.
                DateTime punchTimePreAdjusted = punchTime;
                // Rounding depends on the configured PunchRoundingType and on the punch type, so a
                // clock-out at the same raw time may round differently.
                punchTime = Rounding.RoundPunchDateTime(punchTime, PunchType.ClockIn, TimeClockSettings.PunchRoundingType);

                // Users whose jobs grant the cashout-use permission never punch. They get a plain
                // Exception here, not a typed FaultException like the other refusals.
                ValidateUserIsTimeClockUserWithThrowException(userId);
                // Fails unless the user record exists, has a job list and holds a rate for jobId.
                ValidateUserJobWithThrowExceptioin(userId, jobId);

                Punch currentPunch = new Punch();
                currentPunch = null;
                // A user with no punch history skips both checks below and starts with no break
                // pending.
                if (TimeCardManager.Instance.HasPunch(userId))
                {
                    currentPunch = TimeCardManager.Instance.GetCurrentPunch(userId);
                    // The rounded time must be strictly later than the last punch. For example, a
                    // last punch at 9:00:00 and a request that rounds to 9:00:00 is rejected. This
                    // test runs first, so a clocked-in user who sends a backdated time gets the
                    // time fault, not the already-clocked-in fault.
                    if ((punchTime <= TimeCardManager.Instance.GetCurrentPunchDateTime(userId)))
                    {
                        throw new FaultException<RenrotecTimeClockNowIsLessThanLastPunchTime>(new RenrotecTimeClockNowIsLessThanLastPunchTime(CommonResource.timeclock_now_is_less_than_last_punch_time), CommonResource.timeclock_now_is_less_than_last_punch_time);
                    }
                    // Only reached when the time is later than the last punch. A second clock-in
                    // without a clock-out in between is refused.
                    if (TimeCardManager.Instance.IsUserClockedIn(userId))
                    {
                        Log.WarnFormat("User is already clocked in, userId={0}, jobId={1}, requestedByUserId={2}, deviceId={3}, punchTime={4}", userId, jobId, requestedByUserId, deviceId, punchTime);
                        throw new FaultException<RenrotecTimeClockUserAlreadyClockedInException>(new RenrotecTimeClockUserAlreadyClockedInException(CommonResource.timeclock_user_already_clocked_in), CommonResource.timeclock_user_already_clocked_in);
                    }
                }

                TimeClockResponse response = new TimeClockResponse();
                // When the current punch is a break clock-out, the new clock-in takes its break
                // type and so ends that break. With no current punch the type stays None, which
                // marks a shift start.
                BreakType breakType = BreakType.None;
                if (currentPunch != null)
                    breakType = currentPunch.BreakType;

                // The schedule check runs only for a shift start without override. Ending a break
                // or an override skips it, and the response stays a fresh one with Error unset.
                if (!overrideSchedule && breakType == BreakType.None)
                {
                    response = TimeCardManager.Instance.CanUserClockIn(userId, jobId, punchTime);
                    if (response.Error)
                    {
                        // Returned rather than thrown, so no punch is created and the caller reads
                        // the refusal from the response.
                        return response;
                    }
                }

                // A new punch id is generated here. The inherited break type and breakId are
                // stored on the punch along with both times and the override details.
                Punch punch = TimeCardManager.Instance.CreateClockInPunch(userId, Guid.NewGuid(), jobId, punchTime, punchTimePreAdjusted, requestedByUserId, overrideSchedule, overrideScheduleByUserId,breakId,breakType);
                response.Punch = punch;

                return response;
            }
            catch (Exception exception)
            {
                // A bare throw keeps the original stack trace. The log entry is extra and does not
                // replace the fault the caller sees.
                Log.Error(exception);
                throw;
            }
        }

        /// <summary>
        /// Guard shared by all live punch paths and by manual pair creation. It relies entirely on
        /// UserCanUsePosWithoutClockIn.
        /// </summary>
        private void ValidateUserIsTimeClockUserWithThrowException(Guid userId)
        {
            // Users with Cashout will not clock in/out
            if (UserCanUsePosWithoutClockIn(userId))
                throw new Exception("User is not required to use the Time Clock");
        }

        /// <summary>
        /// Reads the cached job rates for the user. Returns true when any of the user's jobs grants
        /// usecashoutfeature. Entries whose Job or permission list is null are skipped rather than
        /// failing, and an empty job list gives false.
        /// </summary>
        public bool UserCanUsePosWithoutClockIn(Guid userId)
        {
            try
            {
                if (_cacheManager.CALSAVOJson.CacheData.UserJobRates.GetItemsByUserIdJobOnly(userId).Where(userJob => userJob.Job != null && userJob.Job.JobPermissions != null)
                        .Any(userJob => userJob.Job.JobPermissions.Any(jobPermission => jobPermission.Permission.PermissionCode == PermissionLogicalNameEnum.usecashoutfeature)))
                {
                    return true;
                }
                return false;
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                throw;
            }
        }

        /// <summary>
        /// Reads the user from the database, not the cache, and looks only at the given job.
        /// Returns true when that job grants totalcashoutfeature. A missing user, a missing job
        /// list, or a user without this job all give false.
        /// </summary>
        public bool UserCanClockOutWithoutCashout(Guid userId, Guid jobId)
        {
            try
            {
                var userDal = new UserDal();
                var user = userDal.SelectRecordById(userId);
                if (user == null || user.UserJobRates == null)
                {
                    return false;
                }

                foreach (var ujr in user.UserJobRates)
                {
                    if (ujr.JobId == jobId && ujr.Job.JobPermissions != null)
                    {
                        if (ujr.Job.JobPermissions.Any(o => o.Permission.PermissionCode == PermissionLogicalNameEnum.totalcashoutfeature))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                throw;
            }
        }

        /// <summary>
        /// Fresh database read. The result may be null, and ClockOutAtTime then takes the branch
        /// that cashes out at once.
        /// </summary>
        public Job GetJob(Guid jobId)
        {
            try
            {
                var jobDal = new JobDal();
                return jobDal.SelectRecordById(jobId);
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                throw;
            }
        }

        /// <summary>
        /// Each failure logs its reason and throws RenrotecInvalidUserJobException. A missing user
        /// uses the invalid-user text. A missing job list or job uses the invalid-job text. The
        /// method returns normally only when the user holds a rate for jobId.
        /// </summary>
        private static void ValidateUserJobWithThrowExceptioin(Guid userId, Guid jobId)
        {
            var userDal = new UserDal();
            var user = userDal.SelectRecordById(userId);
            if (user == null)
            {
                Log.ErrorFormat("User does not exist userId={0}", userId);
                throw new FaultException<RenrotecInvalidUserJobException>(new RenrotecInvalidUserJobException(CommonResource.faultreason_InvalidUser), CommonResource.faultreason_InvalidUser);
            }
            if (user.UserJobRates == null)
            {
                Log.ErrorFormat("User has no jobs, UserJobRates are null. Configure jobs for the user. userId={0}", userId);
                throw new FaultException<RenrotecInvalidUserJobException>(new RenrotecInvalidUserJobException(CommonResource.faultreason_InvalidJob), CommonResource.faultreason_InvalidJob);
            }
            var userJobRate = user.UserJobRates.FirstOrDefault(o => o.JobId == jobId);
            if (userJobRate == null)
            {
                Log.ErrorFormat("User does not have job in their available jobs userId={0} jobId={1}", userId, jobId);
                throw new FaultException<RenrotecInvalidUserJobException>(new RenrotecInvalidUserJobException(CommonResource.faultreason_InvalidJob), CommonResource.faultreason_InvalidJob);
            }
        }

        #region ClockIn

        /// <summary>
        /// Stamps the request with the server's local current time and defers to ClockInAtTime.
        /// That method repeats the time-clock-user check after rounding.
        /// </summary>
        public TimeClockResponse ClockIn(Guid userId, Guid jobId, Guid requestedByUserId, Guid deviceId, bool overrideSchedule, Guid overrideScheduleByUserId, int breakId = 0)
        {
            Log.DebugFormat("ClockIn called: userId={0}, jobId={1}, requestedByUserId={2}, deviceId={3}, breakId={4}, overrideSchedule={5}, overrideScheduleByUserId={6}", userId, jobId, requestedByUserId, deviceId, breakId, overrideSchedule,overrideScheduleByUserId);
            ValidateUserIsTimeClockUserWithThrowException(userId);
            return ClockInAtTime(userId, jobId, requestedByUserId, deviceId, DateTime.Now, overrideSchedule, overrideScheduleByUserId, breakId);
        }
        #endregion ClockIn

        #region ClockOut

        /// <summary>
        /// Records a clock-out at a given time, either ending the shift (breakType None) or
        /// starting a break. The new pair id becomes the clock-out punch's id and also the
        /// clock-out id given to cashouts, so punch and cashout refer to each other. A schedule
        /// refusal comes back in the response. Other refusals throw and are logged and rethrown.
        /// </summary>
        public TimeClockResponse ClockOutAtTime(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId,
                                                DateTime punchTime, Guid jobId, bool overrideSchedule, Guid overrideScheduleByUserId, decimal declaredTip = 0, bool cashoutUser = false, int breakId = 0)
        {
            try
            {
                Log.DebugFormat("ClockOutAtTime called: userId={0}, breakType={1}, requestedByUserId={2}, deviceId={3}, punchTime={4}, declaredTip={5}, cashoutUser={6}, breakId={7}, overrideSchedule={8}, overrideScheduleByUserId={9}",
                                            userId, breakType, requestedByUserId, deviceId, punchTime, declaredTip, cashoutUser, breakId, overrideSchedule, overrideScheduleByUserId);
                DateTime punchTimePreAdjusted = punchTime;
                // Rounded as a clock-out. The raw value goes onto the punch alongside the rounded
                // one.
                punchTime = Rounding.RoundPunchDateTime(punchTime, PunchType.ClockOut,
                        TimeClockSettings.PunchRoundingType);

                // Runs after rounding, so a cashout-permission user fails here before any punch
                // state is read.
                ValidateUserIsTimeClockUserWithThrowException(userId);

                // As with clock-in, a user with no punches skips the order and state checks.
                if (TimeCardManager.Instance.HasPunch(userId))
                {
                    // The rounded time must be strictly after the last punch. An equal time is
                    // refused.
                    if ((punchTime <= TimeCardManager.Instance.GetCurrentPunchDateTime(userId)))
                    {
                        throw new FaultException<RenrotecTimeClockNowIsLessThanLastPunchTime>(new RenrotecTimeClockNowIsLessThanLastPunchTime(CommonResource.timeclock_now_is_less_than_last_punch_time), CommonResource.timeclock_now_is_less_than_last_punch_time);
                    }
                    // Checked only after the time passes, so a stale time from a clocked-out user
                    // reports the time fault.
                    if (TimeCardManager.Instance.IsUserClockedOut(userId))
                    {
                        Log.WarnFormat("User is already clocked out: userId={0}, breakType={1}, requestedByUserId={2}, deviceId={3}, punchTime={4}", userId, breakType, requestedByUserId, deviceId, punchTime);
                        throw new FaultException<RenrotecTimeClockUserAlreadyClockedOutException>(new RenrotecTimeClockUserAlreadyClockedOutException(CommonResource.timeclock_user_already_clocked_out), CommonResource.timeclock_user_already_clocked_out);
                    }
                }

                // Serves both as the id of the new clock-out punch and as the clock-out id
                // attached to cashouts below.
                var pairId = Guid.NewGuid();

                // Derived from the rounded punch time. It is used only if a cashout is made below.
                var currentBusinessDate = ApplicationSettings.GetConfiguredBusinessDateLegacy(punchTime);
                // The punch before the rounded time. Its JobId drives the schedule check and the
                // immediate cashout, and its UserId drives the last-non-break-punch lookups. The
                // jobId argument drives the permission and tip-rule checks and is stored on the
                // new punch.
                Punch previousPunch = TimeCardManager.Instance.GetPreviousPunch(userId, punchTime);

                var response = new TimeClockResponse();
                // Same rule as clock-in: break starts and overrides skip the schedule check.
                if (!overrideSchedule && breakType == BreakType.None)
                {
                    response = TimeCardManager.Instance.CanUserClockOut(userId, previousPunch.JobId, punchTime);
                    if (response.Error)
                    {
                        return response;
                    }
                }
                // Stays Guid.Empty unless a cashout is made below. It is stored on the clock-out
                // punch as its cashout link.
                var adjustedCashoutUserId = Guid.Empty;
                var job = GetJob(jobId);
                // Cashout handling applies only when the caller asks for it and the job does not
                // grant totalcashoutfeature. Otherwise the punch is created with no cashout link.
                // The tip-rule branch needs a loaded job. A null job falls to the
                // immediate-cashout branch.
                if (cashoutUser && !UserCanClockOutWithoutCashout(userId, jobId))
                {
                    // if user has tip declaration rule it has been set any, we are not able to finalize cashout because it will show the tip declaration modal when the user is not clocked out yet.
                    // when has tip declaration rule then must have a previous cashout that is not finalized, otherwise the modal will be canceled and the cash out not clocked out correctly due to missing punch out.

                    if (job != null && job.TipDeclarationRule != TipDeclarationRuleEnum.FinalizeCashOutWithoutApplyingTipShareRule)
                    {
                        // Cashout must be finalized without the modal to declare the tip share
                        if (HasNonCashedOutChecks(userId))
                        {
                            // Under a tip declaration rule, open checks block the clock-out
                            // completely. Nothing is saved and no punch is created.
                            throw new Exception("Due to a tip declaration requirement you must finalize your cashout before clocking out.");
                        }

                        // With no open checks under a tip rule, the existing cashouts are
                        // re-pointed at this clock-out's id. They are found through the user's
                        // last non-break punch, before the clock-out punch itself exists.
                        var lastClockInPunch = GetLastNonBreakPunch(previousPunch.UserId);
                        _cashoutManager.UpdateCashoutsClockOutPunchId(pairId, lastClockInPunch);
                    }
                    else
                    {

                        // With no job, or a rule that finalizes without tip share, open checks are
                        // cashed out now. The cashout is keyed to the last non-break punch id and
                        // this clock-out id, and ResetTotalsOnFinalizeCashout decides whether
                        // totals reset. With no open checks nothing is cashed out and the link
                        // stays empty.
                        if (HasNonCashedOutChecks(userId))
                        {
                            adjustedCashoutUserId = CashoutUser(currentBusinessDate, userId, previousPunch.JobId,
                                GetLastNonBreakPunch(previousPunch.UserId).PunchId, pairId, ServerSystemSetting.ResetTotalsOnFinalizeCashout);
                        }
                    }
                }
                // The response may already hold a schedule result without error. Only its Punch is
                // set here.
                response.Punch = TimeCardManager.Instance.CreateClockOutPunch(userId, pairId, breakType, punchTime, punchTimePreAdjusted, declaredTip, requestedByUserId, adjustedCashoutUserId, jobId, breakId, overrideSchedule, overrideScheduleByUserId);
                return response;
            }
            catch (Exception exception)
            {
                // Includes the tip-rule Exception above, which is a plain Exception rather than a
                // FaultException.
                Log.Error(exception);
                throw;
            }
        }

        #endregion ClockOut

        #region Break

        /// <summary>
        /// Records a break punch, rounded as a clock-in. Unlike ClockInAtTime it checks neither the
        /// job nor the schedule. The only state it refuses is a user already clocked in from break.
        /// It has no try/catch, so failures propagate without being logged here.
        /// </summary>
        public Punch ClockInBreakAtTime(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId,
                                        DateTime punchTime, Guid jobId, int breakId = 0)
        {
            Log.DebugFormat("ClockOutAtTime called: userId={0}, breakType={1}, requestedByUserId={2}, deviceId={3}, punchTime={4}", userId, breakType, requestedByUserId, deviceId, punchTime);
            DateTime punchTimePreAdjusted = punchTime;
            punchTime = Rounding.RoundPunchDateTime(punchTime, PunchType.ClockIn,
                TimeClockSettings.PunchRoundingType);
            ValidateUserIsTimeClockUserWithThrowException(userId);

            // A user with no punch history skips both checks.
            if (TimeCardManager.Instance.HasPunch(userId))
            {
                // The same strict later-than-last-punch rule as the other live punches.
                if ((punchTime <= TimeCardManager.Instance.GetCurrentPunchDateTime(userId)))
                {
                    throw new FaultException<RenrotecTimeClockNowIsLessThanLastPunchTime>(new RenrotecTimeClockNowIsLessThanLastPunchTime(CommonResource.timeclock_now_is_less_than_last_punch_time), CommonResource.timeclock_now_is_less_than_last_punch_time);
                }
                // Checked after the time rule, so an out-of-order time reports the time fault
                // first.
                if (TimeCardManager.Instance.IsUserClockedInFromBreak(userId))
                {
                    Log.WarnFormat("User is already clocked in from break: userId={0}, breakType={1}, requestedByUserId={2}, deviceId={3}, punchTime={4}", userId, breakType, requestedByUserId, deviceId, punchTime);
                    throw new FaultException<RenrotecTimeClockUserAlreadyClockedInException>(new RenrotecTimeClockUserAlreadyClockedInException(CommonResource.timeclock_user_already_clocked_in), CommonResource.timeclock_user_already_clocked_in);
                }
            }


            // Creates the punch with a fresh id, both times, the job and breakId. The
            // cashout-related argument is always Guid.Empty for break punches.
            return TimeCardManager.Instance.CreateClockInBreakPunch(userId, Guid.NewGuid(), breakType, punchTime, punchTimePreAdjusted, requestedByUserId, Guid.Empty, jobId,breakId);
        }

        #endregion

        #region Cashout

        /// <summary>
        /// Pure delegation. ClockOutAtTime stores the returned id on the clock-out punch as its
        /// cashout link.
        /// </summary>
        public Guid CashoutUser(DateTime businessDate, Guid userId, Guid jobId, Guid clockInPunchId, Guid clockOutPunchId, bool resetTotals)
        {
            return _cashoutManager.CashoutUser(businessDate, userId, jobId, clockInPunchId, clockOutPunchId, resetTotals);
        }

        /// <summary>
        /// Pure delegation to the cashout manager for one drawer.
        /// </summary>
        public Guid CashoutDrawer(DateTime businessDate, Guid requestedByUserId, Guid drawerId, bool resetTotals)
        {
            return _cashoutManager.CashoutDrawer(businessDate, requestedByUserId, drawerId, resetTotals);
        }

        /// <summary>
        /// Pure delegation to the cashout manager for every drawer in the house.
        /// </summary>
        public Guid CashoutEntireHouse(DateTime businessDate, Guid requestedByUserId, bool resetTotals)
        {
            return _cashoutManager.CashoutEntireHouse(businessDate, requestedByUserId, resetTotals);
        }

        #endregion Cashout

        #region Punch 
        /// <summary>
        /// Inserts a complete manual shift, a clock-in plus a clock-out, into past history. Both
        /// punches carry the adjustment reason and cross-linked adjustment and punch ids, so the
        /// acknowledgement views treat them as one entry. It returns the two punches in the order
        /// in, then out.
        /// </summary>
        public IEnumerable<Punch> CreateClockInAndClockOut(Guid userId, Guid jobId, DateTime punchInTime, BreakType breakType, DateTime punchOutTime, decimal declaredTip, Guid adjustmentReasonId, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("CreateClockInAndClockOut called, userId={0}, jobId={1}, punchInTime={2}, breakType={3}, punchOutTime={4},  declaredTip={5}, adjustmentReasonId={6}, requestedByUserId={7}, deviceId={8}", userId, jobId, punchInTime.ToShortTimeString(), breakType, punchOutTime.ToShortTimeString(), declaredTip, adjustmentReasonId, requestedByUserId, deviceId);
            // Equal times get a one-second gap: in 9:00:00 and out 9:00:00 become out 9:00:01, so
            // a zero-length entry is accepted. An out time earlier than the in time still fails
            // below.
            if (punchInTime == punchOutTime)
            {
                punchOutTime = punchInTime.AddSeconds(1);
            }
            // Runs before the try block, so this fault is not logged by the catch below.
            if (punchInTime >= punchOutTime)
            {
                throw new FaultException<RenrotecTimeClockNowIsLessThanLastPunchTime>(new RenrotecTimeClockNowIsLessThanLastPunchTime(CommonResource.timeclock_is_same_or_after_out), CommonResource.timeclock_is_same_or_after_out);
            }
            try
            {
                // The same guards as a live clock-in: the user may punch and holds jobId.
                ValidateUserIsTimeClockUserWithThrowException(userId);
                ValidateUserJobWithThrowExceptioin(userId, jobId);
                // With no history there is nothing to collide with, so the neighbour checks are
                // skipped.
                if (TimeCardManager.Instance.HasPunch(userId))
                {
                    // The new pair must fall in a gap between shifts. The punch just before
                    // punchInTime, if any, must be a clock-out.
                    Punch previousPunch = TimeCardManager.Instance.GetPreviousPunch(userId, punchInTime);
                    if (previousPunch != null && previousPunch.PunchType != PunchType.ClockOut)
                    {
                        Log.ErrorFormat("The previous punch is not of type clockOut previous (punchId={0} punchDateTime={1})", previousPunch.PunchId, previousPunch.PunchDateTime);
                        throw new FaultException<RenrotecTimeClockTimesNotWithinPunchesException>(new RenrotecTimeClockTimesNotWithinPunchesException(CommonResource.timeclock_times_not_within_punches), CommonResource.timeclock_times_not_within_punches);
                    }
                    // The punch just after punchInTime, if any, must be a clock-in. Together with
                    // the check above, this places the pair outside any open shift or break.
                    Punch nextPunch = TimeCardManager.Instance.GetNextPunch(userId, punchInTime);
                    if (nextPunch != null && nextPunch.PunchType != PunchType.ClockIn)
                    {
                        Log.ErrorFormat("The next punch is not of type clockIn next (punchId={0} punchDateTime={1})", nextPunch.PunchId, nextPunch.PunchDateTime);
                        throw new FaultException<RenrotecTimeClockTimesNotWithinPunchesException>(new RenrotecTimeClockTimesNotWithinPunchesException(CommonResource.timeclock_times_not_within_punches), CommonResource.timeclock_times_not_within_punches);
                    }
                    // are there any punches within the in and out times, if so we need to throw exception about this because this breaks punch creation rules
                    // pairs may be in clock out and clock in pairs
                    var betweenTimePeriodPunchList = TimeCardManager.Instance.GetPunchesBetweenTimePeriod(userId, punchInTime, punchOutTime);
                    // Any punch inside the window fails the request, even a complete clock-out and
                    // clock-in pair lying wholly inside it.
                    if (betweenTimePeriodPunchList.Count > 0)
                    {
                        Log.ErrorFormat("Punch records were found between the InTime={0} and OutTime={1}. This is a violation of business rules for this method. Violating record count={2}", punchInTime, punchOutTime, betweenTimePeriodPunchList.Count);
                        throw new FaultException<RenrotecTimeClockTimesNotWithinPunchesException>(new RenrotecTimeClockTimesNotWithinPunchesException(CommonResource.timeclock_times_not_within_punches), CommonResource.timeclock_times_not_within_punches);
                    }
                }
                // All four ids are made up front, so each punch and each adjustment can name its
                // partner before either is saved.
                Guid punchInId = Guid.NewGuid();
                Guid punchOutId = Guid.NewGuid();
                Guid clockInPunchAdjustmentId = Guid.NewGuid();
                Guid clockOutPunchAdjustmentId = Guid.NewGuid();

                // The raw and stored times are the same because manual entries are not rounded.
                // There is no override, breakId is 0 and the break type is None. The punch
                // receives its own adjustment id, the partner adjustment id and the clock-out
                // punch id.
                var clockInPunch = TimeCardManager.Instance.CreateClockInPunch(userId, punchInId, jobId, punchInTime, punchInTime, requestedByUserId, false, Guid.Empty, 0, BreakType.None, adjustmentReasonId, clockInPunchAdjustmentId, clockOutPunchAdjustmentId, punchOutId);
                // The clock-out reuses the clock-in's PunchPairId and mirrors the cross-links. It
                // has no cashout link and carries the given break type and declared tip.
                var clockOutPunch = TimeCardManager.Instance.CreateClockOutPunch(userId, punchOutId, breakType, punchOutTime, punchOutTime, declaredTip, requestedByUserId, Guid.Empty, jobId, 0, false, Guid.Empty, clockInPunch.PunchPairId, adjustmentReasonId, clockOutPunchAdjustmentId, clockInPunchAdjustmentId, punchInId);

                return new List<Punch>() {clockInPunch, clockOutPunch};
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                throw;
            }
        }

        /// <summary>
        /// Replaces the declared tip amount on one punch and keeps the history. For example, a
        /// declared 20.00 adjusted to 25.00 appends a TipAdjustment recording 20.00 before and
        /// 25.00 after, with who and when, and the tip then reads 25.00.
        /// </summary>
        public Tip AdjustPunchTip(Guid punchId, Guid tipId, decimal tipAmount, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("AdjustPunchTip called: punchId={0}, tipId={1}, tipAmount={2}, requestedByUserId={3}, deviceId={4}", punchId, tipId, tipAmount, requestedByUserId, deviceId);
            var punch = TimeCardManager.Instance.GetPunch(punchId);
            // Fails when the punch has no declared tip or its tip id differs from tipId. The tip
            // must belong to exactly this punch.
            if (punch.DeclaredTip == null || punch.DeclaredTip.TipId != tipId)
            {
                Log.ErrorFormat("Tip declaration does not exist for tipId {0}. Use DeclareTip instead or try a different tipId. Note: TimeClock searches the current pay period only for this call.", tipId);
                throw new FaultException<RenrotecTimeClockCannotAdjustTipException>(new RenrotecTimeClockCannotAdjustTipException(CommonResource.timeclock_tip_not_declared), CommonResource.timeclock_tip_not_declared);
            }

            var tipAdjustment = new TipAdjustment(Guid.NewGuid())
            {
                AdjustedByUserId = requestedByUserId,
                DateTimeStamp = DateTime.Now,
                TipAmountBeforeAdjustment = punch.DeclaredTip.TipAmount,
                TipAmountAfterAdjustment = tipAmount
            };

            // The new amount is written only after the old one was captured in the adjustment
            // above. Reversing the order would record the new amount as the before value.
            punch.DeclaredTip.TipAmount = tipAdjustment.TipAmountAfterAdjustment;
            punch.DeclaredTip.TipAdjustments.Add(tipAdjustment);
            // Saves the punch and returns the same tip object that was changed.
            TimeCardManager.Instance.UpdatePunch(punch, requestedByUserId);
            return punch.DeclaredTip;
        }

        /// <summary>
        /// The older form: the tip is looked up among the user's punches of the current pay period.
        /// </summary>
        [Obsolete("", true)]
        public Tip AdjustTip(Guid userId, Guid tipId, decimal tipAmount, Guid requestedByUserId, Guid deviceId)
        {
            // Passing true to Obsolete makes any reference to this method a compile error. The
            // body finds the first punch on the user's time card with this tip id and delegates to
            // AdjustPunchTip.
            var punch = TimeCardManager.Instance.GetTimeCard(userId).Punches.FirstOrDefault(p => p.DeclaredTip != null && p.DeclaredTip.TipId == tipId);
            if (punch == null)
            {
                throw new FaultException<RenrotecTimeClockCannotAdjustTipException>(new RenrotecTimeClockCannotAdjustTipException(CommonResource.timeclock_tip_not_declared), CommonResource.timeclock_tip_not_declared);
            }
            return AdjustPunchTip(punch.PunchId, tipId, tipAmount, requestedByUserId, deviceId);
        }

        /// <summary>
        /// The older form, without an adjustment reason.
        /// </summary>
        [Obsolete()]
        public Punch ChangePunchJob(Guid userId, Guid punchId, Guid jobId, Guid requestedByUserId, Guid deviceId)
        {
            // Delegates with Guid.Empty as the adjustment reason, so the job adjustment records no
            // reason.
            return AdjustPunchJob(userId, punchId, Guid.Empty, jobId, requestedByUserId, deviceId);
        }

        /// <summary>
        /// The older form, without an adjustment reason.
        /// </summary>
        [Obsolete()]
        public Punch ChangePunchBreakType(Guid userId, Guid punchId, BreakType breakType, Guid requestedByUserId, Guid deviceId)
        {
            // Delegates with an empty reason and a fresh adjustment id. AdjustPunchBreakType still
            // refuses clock-in punches.
            return AdjustPunchBreakType(userId, punchId, Guid.Empty, Guid.NewGuid(), breakType, requestedByUserId, deviceId);
        }

        /// <summary>
        /// Stamps the request with the server's local current time and defers to ClockOutAtTime.
        /// That method repeats the time-clock-user check.
        /// </summary>
        public TimeClockResponse ClockOut(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId, Guid jobId, decimal declaredTip, bool cashoutUser, bool overrideSchedule, Guid overrideScheduleByUserId, int breakId = 0)
        {
            Log.DebugFormat("ClockOut called: userId={0}, breakType={1}, requestedByUserId={2}, deviceId={3}, declaredTip={4}, cashoutUser={5}, breakId={6}, overrideSchedule={7}, overrideScheduleByUserId={8}", userId, breakType, requestedByUserId, deviceId, declaredTip, cashoutUser, breakId, overrideSchedule, overrideScheduleByUserId);
            ValidateUserIsTimeClockUserWithThrowException(userId);
            return ClockOutAtTime(userId, breakType, requestedByUserId, deviceId, DateTime.Now, jobId, overrideSchedule, overrideScheduleByUserId, declaredTip, cashoutUser, breakId);
        }

        /// <summary>
        /// Users whose jobs grant the cashout-use permission get a default BreakStatus without a
        /// time card lookup.
        /// </summary>
        public BreakStatus GetBreakStatus(Guid userId, Guid deviceId)
        {
            if(UserCanUsePosWithoutClockIn(userId))
                return new BreakStatus();

            return TimeCardManager.Instance.GetBreakStatus(userId, deviceId);
        }

        /// <summary>
        /// Pass-through. Null dates are forwarded as given.
        /// </summary>
        public List<BreakStatus> GetBreakList(DateTime? startDate, DateTime? endDate)
        {
            return TimeCardManager.Instance.GetBreakList(startDate, endDate);
        }

        /// <summary>
        /// Marks one break notification on a punch as acknowledged and, for an expired break the
        /// user chose to skip, records the skip. If no notification matches, nothing is saved and
        /// no error is raised.
        /// </summary>
        public void AcknowledgeBreakAlert(Guid punchId, Guid userId, Guid deviceId, NotificationType alertType, Guid requestedByUserId, int breakId, DateTime messageTimestamp, bool skipBreak)
        {
            Punch punch = TimeCardManager.Instance.GetPunch(punchId);
            // Matches on alert type, break id and timestamp down to whole seconds, so milliseconds
            // are ignored. A stored 10:15:30.250 matches a message stamped 10:15:30.900. The first
            // match wins.
            BreakNotification notification = punch.BreakNotifications.FirstOrDefault(s =>
                                                                                                s.NotificationType.Equals(alertType) && s.BreakId == breakId
                                                                                                && s.TimeStamp.Year.Equals(messageTimestamp.Year)
                                                                                                && s.TimeStamp.Month.Equals(messageTimestamp.Month)
                                                                                                && s.TimeStamp.Day.Equals(messageTimestamp.Day)
                                                                                                && s.TimeStamp.Hour.Equals(messageTimestamp.Hour)
                                                                                                && s.TimeStamp.Minute.Equals(messageTimestamp.Minute)
                                                                                                && s.TimeStamp.Second.Equals(messageTimestamp.Second)
                );
            int index = punch.BreakNotifications.IndexOf(notification);
            if (index > -1)
            {
                // An alert acknowledged by the employee it belongs to sets AcknowledgedByUser.
                // Anyone else is recorded by id in AcknowledgedByManager, and no skip is recorded.
                if (userId.Equals(requestedByUserId))
                {
                    notification.AcknowledgedByUser = true;

                    // The non-short-circuit & evaluates both sides but gives the same result as
                    // &&. A skip is recorded only for an expired break alert with skipBreak set.
                    if (alertType.Equals(NotificationType.BreakTimeExpired) & skipBreak)
                    {
                         // The skip entry is created already acknowledged, stamped now and tied to
                         // the same break id.
                         var skippedNotification = new BreakNotification
                                                             {
                                                                 Message = "Break time skipped",
                                                                 TimeStamp = DateTime.Now,
                                                                 UserId = userId,
                                                                 AcknowledgedByUser = true,
                                                                 NotificationType = NotificationType.BreakSkipped,
                                                                 BreakId = notification.BreakId
                                                             };
                        punch.BreakNotifications.Add(skippedNotification);
                    }
                }
                else
                {
                    notification.AcknowledgedByManager = requestedByUserId;
                }
                // The notification is written back to its slot, then the punch is saved once with
                // all changes.
                punch.BreakNotifications[index] = notification;
                TimeCardManager.Instance.UpdatePunch(punch, requestedByUserId);
            }
        }


        /// <summary>
        /// Fills the tip figures on non-break clock-outs before returning. This means one cashout
        /// manager call per such punch.
        /// </summary>
        public TimeCard GetTimeCard(Guid userId, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("GetTimeCard started for userId={0} requestedByUserId={1} deviceId={2}", userId, requestedByUserId, deviceId);
            var timeCard = TimeCardManager.Instance.GetTimeCard(userId);
            UpdateDeclaredTipsForTimeCardClockOuts(timeCard);
            Log.DebugFormat("GetTimeCard returning for userId={0} requestedByUserId={1} deviceId={2}", userId, requestedByUserId, deviceId);
            return timeCard;
        }

        public Punch GetPunch(Guid punchId, Guid requestedByUserId)
        {
            Log.DebugFormat("GetPunch called for punchId={0} requestedByUserId={1}", punchId, requestedByUserId);
            return TimeCardManager.Instance.GetPunch(punchId);
        }

        /// <summary>
        /// Deletes a punch, together with its partner when it forms an in/out pair with the
        /// adjacent punch. The only guards are that the punch exists and is not already deleted.
        /// </summary>
        public bool DeletePunch(Guid userId, Guid punchId, Guid adjustmentReasonId, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("DeletePunch called, userId={0}, punchId={1}, adjustmentReasonId={2}, requestedByUserId={3}, deviceId={4}", userId, punchId, adjustmentReasonId, requestedByUserId, deviceId);

            var punch = TimeCardManager.Instance.GetPunch(punchId);
            if (punch == null)
            {
                throw new FaultException<RenrotecInvalidPunchException>(new RenrotecInvalidPunchException(CommonResource.faultreason_InvalidPunch), CommonResource.faultreason_InvalidPunch);
            }
            if (punch.Deleted)
            {
                throw new FaultException<RenrotecTimeClockCannotDeletePunchException>(new RenrotecTimeClockCannotDeletePunchException(CommonResource.timeclock_punch_already_deleted), CommonResource.timeclock_punch_already_deleted);
            }

            switch (punch.PunchType)
            {
                // A clock-in followed directly by a clock-out is deleted as a pair.
                // DeletePunchInAndOut then applies the shift or break pairing rule and may delete
                // a cashout.
                case PunchType.ClockIn:
                    {
                        var nextPunch = TimeCardManager.Instance.GetNextPunch(userId, punch.PunchDateTime);
                        if (nextPunch != null && nextPunch.PunchType == PunchType.ClockOut)
                        {
                            DeletePunchInAndOut(userId, punch.PunchId, nextPunch.PunchId, adjustmentReasonId, requestedByUserId, deviceId);
                            return true;
                        }
                    } break;
                // A clock-out preceded directly by a clock-in is deleted as a pair, with the same
                // pairing rules.
                case PunchType.ClockOut:
                    {
                        var previousPunch = TimeCardManager.Instance.GetPreviousPunch(userId, punch.PunchDateTime);
                        if (previousPunch != null && previousPunch.PunchType == PunchType.ClockIn)
                        {
                            DeletePunchInAndOut(userId, previousPunch.PunchId, punch.PunchId, adjustmentReasonId, requestedByUserId, deviceId);
                            return true;
                        }
                    } break;
            }

            // Fallback for a punch with no adjacent partner. It is marked with an unlinked delete
            // adjustment and saved, then handed to DeletePunch. This mark-then-delete order is
            // used everywhere in this class.
            MarkPunchDeleted(adjustmentReasonId, requestedByUserId, punch, Guid.NewGuid(), null, null);
            TimeCardManager.Instance.DeletePunch(punch, requestedByUserId);
            return true;
        }

        /// <summary>
        /// Builds a Delete adjustment whose before and after times both equal the punch time, sets
        /// Deleted and DeletedByUserId, and saves the punch. The caller still calls
        /// TimeCardManager.DeletePunch afterwards.
        /// </summary>
        private static void MarkPunchDeleted(Guid adjustmentReasonId, Guid requestedByUserId, Punch punch,
                                             Guid punchAdjustmentId, Guid? relatedPunchAdjustmentId, Guid? relatedPunchId)
        {
            PunchAdjustment punchAdjustment = new PunchAdjustment(punchAdjustmentId)
            {
                PunchDateTimeBeforeAdjustment = punch.PunchDateTime,
                PunchDateTimeAfterAdjustment = punch.PunchDateTime,
                DateTimeStamp = DateTime.Now,
                AdjustedByUserId = requestedByUserId,
                AdjustmentReasonId = adjustmentReasonId,
                AdjustmentType = AdjustmentType.PunchAdjustment,
                PunchAdjustmentType = PunchAdjustmentType.Delete,
                PunchDeleted = true,
                PunchId = punch.PunchId,
                AcknowledgmentStatus = TimeCardManager.GetDefaultAcknowledgmentStatus()
            };
            // The relative ids are optional. Pair deletions pass each other's adjustment id and
            // punch id, and single deletions pass null.
            if (relatedPunchAdjustmentId.HasValue)
            {
                punchAdjustment.RelatedPunchAdjustmentId.Add(relatedPunchAdjustmentId.Value);
            }
            if (relatedPunchId.HasValue)
            {
                punchAdjustment.RelatedPunchId.Add(relatedPunchId.Value);
            }
            punch.DeletedByUserId = punchAdjustment.AdjustedByUserId;
            punch.Deleted = true;
            punch.Adjustments.Add(punchAdjustment);
            TimeCardManager.Instance.UpdatePunch(punch, requestedByUserId);
        }

        /// <summary>
        /// Deletes a matched clock-in and clock-out together, with cross-linked delete adjustments.
        /// Fails if either punch is missing or already deleted, or if the two do not form one shift
        /// or one break.
        /// </summary>
        public bool DeletePunchInAndOut(Guid userId, Guid punchInId, Guid punchOutId, Guid adjustmentReasonId, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("DeletePunchInAndOut called, userId={0}, punchInId={1},  punchOutId={2}, adjustmentReasonId={3}, requestedByUserId={4}, deviceId={5}", userId, punchInId, punchOutId, adjustmentReasonId, requestedByUserId, deviceId);
            var punchIn = TimeCardManager.Instance.GetPunch(punchInId);
            var punchOut = TimeCardManager.Instance.GetPunch(punchOutId);
            if (punchIn == null || punchOut == null)
            {
                throw new FaultException<RenrotecInvalidPunchException>(new RenrotecInvalidPunchException(CommonResource.faultreason_InvalidPunch), CommonResource.faultreason_InvalidPunch);
            }
            if (punchIn.Deleted || punchOut.Deleted)
            {
                throw new FaultException<RenrotecTimeClockCannotDeletePunchException>(new RenrotecTimeClockCannotDeletePunchException(CommonResource.timeclock_punch_already_deleted), CommonResource.timeclock_punch_already_deleted);
            }
            // A shift pair has BreakType None on the clock-in: the shift punch before the
            // clock-out must be this clock-in. The shift's cashout, keyed by the clock-in id, is
            // then deleted before either punch.
            if (punchIn.BreakType == BreakType.None)
            {
                var prevPunch = TimeCardManager.Instance.GetPreviousShiftPunch(userId, punchOut.PunchDateTime);
                if (prevPunch == null || prevPunch.PunchId != punchInId)
                {
                    throw new FaultException<RenrotecTimeClockCannotDeletePunchException>(new RenrotecTimeClockCannotDeletePunchException(CommonResource.timeclock_punch_records_not_for_same_shift), CommonResource.timeclock_punch_records_not_for_same_shift);
                }
                _cashoutManager.DeleteCashout(prevPunch.PunchId, adjustmentReasonId, requestedByUserId);
            }
            else
            {
                // A break starts with a clock-out and ends with a clock-in, so the punch just
                // before the clock-in must be this clock-out. No cashout is touched.
                var prevPunch = TimeCardManager.Instance.GetPreviousPunch(userId, punchIn.PunchDateTime);
                if (prevPunch == null || prevPunch.PunchId != punchOutId)
                {
                    throw new FaultException<RenrotecTimeClockCannotDeletePunchException>(new RenrotecTimeClockCannotDeletePunchException(CommonResource.timeclock_punch_records_not_for_same_break), CommonResource.timeclock_punch_records_not_for_same_break);
                }
            }
            // Both ids are made first, so each delete adjustment can name the other's id and the
            // other punch.
            Guid punchInAdustmentId = Guid.NewGuid();
            Guid punchOutAdjustmentId = Guid.NewGuid();

            MarkPunchDeleted(adjustmentReasonId, requestedByUserId, punchIn, punchInAdustmentId, punchOutAdjustmentId, punchOut.PunchId);
            TimeCardManager.Instance.DeletePunch(punchIn, requestedByUserId);

            MarkPunchDeleted(adjustmentReasonId, requestedByUserId, punchOut, punchOutAdjustmentId, punchInAdustmentId, punchIn.PunchId);
            TimeCardManager.Instance.DeletePunch(punchOut, requestedByUserId);

            return true;
        }

        /// <summary>
        /// Deletes a punch and, for shift punches, the rest of its shift and its cashout. Break
        /// punches are deleted alone.
        /// </summary>
        public bool DeletePunchSingleOrGroup(Guid userId, Guid punchId, Guid adjustmentReasonId, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("DeletePunchGroup called, userId={0}, punchId={1}, adjustmentReasonId={2}, requestedByUserId={3}, deviceId={4}", userId, punchId, adjustmentReasonId, requestedByUserId, deviceId);

            var punch = TimeCardManager.Instance.GetPunch(punchId);
            if (punch == null)
            {
                throw new FaultException<RenrotecInvalidPunchException>(new RenrotecInvalidPunchException(CommonResource.faultreason_InvalidPunch), CommonResource.faultreason_InvalidPunch);
            }
            if (punch.Deleted)
            {
                throw new FaultException<RenrotecTimeClockCannotDeletePunchException>(new RenrotecTimeClockCannotDeletePunchException(CommonResource.timeclock_punch_already_deleted), CommonResource.timeclock_punch_already_deleted);
            }
            if (punch.BreakType == BreakType.None)
            {
                switch (punch.PunchType)
                {
                    case PunchType.ClockIn:
                        {
                            // For a shift clock-in, each punch returned by GetNextPunches is
                            // deleted with its own unlinked adjustment. The shift's cashout, keyed
                            // by this clock-in id, is then deleted.
                            var nextPunchList = TimeCardManager.Instance.GetNextPunches(userId, punch.PunchDateTime, false);
                            if (nextPunchList != null && nextPunchList.Count > 0)
                            {
                                foreach (var nextPunch in nextPunchList)
                                {
                                    MarkPunchDeleted(adjustmentReasonId, requestedByUserId, nextPunch, Guid.NewGuid(), null, null);
                                    TimeCardManager.Instance.DeletePunch(nextPunch, requestedByUserId);
                                }
                            }
                            _cashoutManager.DeleteCashout(punch.PunchId, adjustmentReasonId, requestedByUserId);
                        }
                        break;
                    case PunchType.ClockOut:
                        {
                            // For a shift clock-out, grouping happens only when some punch follows
                            // it. Then the earlier punches of the shift are deleted, and the
                            // cashout keyed by the first punch in that list is deleted. With no
                            // following punch, only the clock-out goes.
                            var nextPunch = TimeCardManager.Instance.GetNextPunch(userId, punch.PunchDateTime);
                            if (nextPunch != null)
                            {
                                var prevPunchList = TimeCardManager.Instance.GetPreviousPunchesInShift(userId, punch.PunchDateTime);
                                foreach (var prevPunch in prevPunchList)
                                {
                                    MarkPunchDeleted(adjustmentReasonId, requestedByUserId, prevPunch, Guid.NewGuid(), null, null);
                                    TimeCardManager.Instance.DeletePunch(prevPunch, requestedByUserId);
                                }
                                var earliestPunchOfShift = prevPunchList.FirstOrDefault();
                                if (earliestPunchOfShift != null)
                                {
                                    _cashoutManager.DeleteCashout(earliestPunchOfShift.PunchId, adjustmentReasonId, requestedByUserId);
                                }
                            }
                        }
                        break;
                }
            }
            // In every case the requested punch itself is marked and deleted last.
            MarkPunchDeleted(adjustmentReasonId, requestedByUserId, punch, Guid.NewGuid(), null, null);
            TimeCardManager.Instance.DeletePunch(punch, requestedByUserId);

            return true;
        }

        /// <summary>
        /// Moves one punch to a new time, recorded as a Time adjustment. Fails if the punch is
        /// missing or the new time breaks the ordering rules.
        /// </summary>
        public Punch AdjustPunchTime(Guid userId, Guid punchId, Guid adjustmentReasonId, DateTime punchTime, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("AdjustPunchTime called, userId={0}, punchId={1},  adjustmentReasonId={2}, punchTime={3}, requestedByUserId={4}, deviceId={5}", userId, punchId, adjustmentReasonId, punchTime, requestedByUserId, deviceId);
            var punch = TimeCardManager.Instance.GetPunch(punchId);
            if (punch == null)
            {
                throw new FaultException<RenrotecInvalidPunchException>(new RenrotecInvalidPunchException(CommonResource.faultreason_InvalidPunch), CommonResource.faultreason_InvalidPunch);
            }

            // A time already used by another punch of the user is nudged forward once. Another
            // punch at 14:00:00 and a request for 14:00:00 gives 14:00:01. If 14:00:01 is also
            // taken, the validation below fails.
            if (TimeCardManager.Instance.DoesPunchWithSameTimeExist(punch.UserId, punch.PunchId, punchTime))
            {
                punchTime = punchTime.AddSeconds(1);
                Log.DebugFormat("punchAdjustTime same as different punch, adding one second setting to : {0}",
                                punchTime);
            }

            // The same-time test is repeated inside the validation on the nudged value.
            if (!ValidatePunchAdjustmentDateTime(punch, punchTime))
            {
                throw new FaultException<RenrotecTimeClockCannotAdjustPunchDateTimeException>(new RenrotecTimeClockCannotAdjustPunchDateTimeException(CommonResource.timeclock_cannot_adjust_punch_datetime), CommonResource.timeclock_cannot_adjust_punch_datetime);
            }

            MakeTimeAdjustment(punch, punchTime, adjustmentReasonId,requestedByUserId, Guid.NewGuid());

            // Returns the same punch object, now carrying the new time and the appended
            // adjustment.
            return punch;
        }

        /// <summary>
        /// Accepts a new time only if no other punch of the user has that exact time, and it lies
        /// strictly between the neighbours of the punch's current time and is not later than server
        /// local now. For example, with a previous punch at 8:00, this one at 9:00 and the next at
        /// 12:00, only times after 8:00 and before 12:00 pass.
        /// </summary>
        public bool ValidatePunchAdjustmentDateTime(Punch punch, DateTime punchAdjustedDateTime)
        {
            // if punch to adjust is the exact same as another punch then return false
            if (TimeCardManager.Instance.DoesPunchWithSameTimeExist(punch.UserId, punch.PunchId, punchAdjustedDateTime))
            {
                return false;
            }

            // check if time of this punch is after previous punch
            var previousPunch = TimeCardManager.Instance.GetPreviousPunch(punch.UserId, punch.PunchDateTime);
            if (previousPunch != null)
            {
                // is the previous punch datetime after this punch, or is the time equal to the time of the same punch
                if (previousPunch.PunchDateTime >= punchAdjustedDateTime)
                {
                    return false;
                }
            }
            // check if time of this punch is before next punch
            var nextPunch = TimeCardManager.Instance.GetNextPunch(punch.UserId, punch.PunchDateTime);
            if (nextPunch != null)
            {
                if (nextPunch.PunchDateTime <= punchAdjustedDateTime)
                {
                    return false;
                }
            }
            // check if time of this punch is less than datetime.now
            if (punchAdjustedDateTime > DateTime.Now)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moves a shift clock-in and the punches after it to another job. It moves the cashout
        /// first, then writes one parent Job adjustment linked to one child adjustment per
        /// following punch.
        /// </summary>
        public Punch AdjustPunchJob(Guid userId, Guid punchId, Guid adjustmentReasonId, Guid jobId, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("AdjustPunchJob called, userId={0}, punchId={1}, adjustmentReasonId={2},  jobId={3}, requestedByUserId={4}, deviceId={5}", userId, punchId, adjustmentReasonId, jobId, requestedByUserId, deviceId);

            var userDal = new UserDal();
            var user = userDal.SelectRecordById(userId);
            // The user must hold a rate for the target job. The lookup reads the database.
            var userJobRate = user.UserJobRates.FirstOrDefault(o => o.JobId == jobId);
            if (userJobRate == null)
            {
                throw new FaultException<RenrotecInvalidUserJobException>(new RenrotecInvalidUserJobException(CommonResource.faultreason_InvalidJob), CommonResource.faultreason_InvalidJob);
            }
            var punch = TimeCardManager.Instance.GetPunch(punchId);
            if (punch == null)
            {
                throw new FaultException<RenrotecInvalidPunchException>(new RenrotecInvalidPunchException(CommonResource.faultreason_InvalidPunch), CommonResource.faultreason_InvalidPunch);
            }
            // Clock-outs are refused here, and break punches are refused just below, so only a
            // shift clock-in can be retargeted.
            if (punch.PunchType == PunchType.ClockOut)
            {
                throw new FaultException<RenrotecInvalidPunchTypeException>(new RenrotecInvalidPunchTypeException(CommonResource.faultreason_InvalidPunchType), CommonResource.faultreason_InvalidPunchType);
            }
            if (punch.BreakType != BreakType.None)
            {
                throw new FaultException<RenrotecInvalidBreakTypeException>(new RenrotecInvalidBreakTypeException(CommonResource.faultreason_InvalidBreakType), CommonResource.faultreason_InvalidBreakType);
            }
            // The cashout tied to this clock-in is moved before any punch changes. A later failure
            // leaves the cashout already moved.
            _cashoutManager.AdjustCashout(jobId, punchId, adjustmentReasonId, requestedByUserId);

            // Clock in only so we need to adjust all next breaks, assuming it is not already a break
            List<Guid> relatedPunchAdjustmentIds = new List<Guid>();
            List<Guid> relatedPunchIds = new List<Guid>();
            // The parent adjustment id is made before the loop, so each child adjustment can point
            // back to it.
            Guid punchAdjustmentId = Guid.NewGuid();

            // Every punch returned here is retargeted. Each gets its own adjustment id, and both
            // that id and the punch id are collected for the parent.
            List<Punch> nextPunchList = TimeCardManager.Instance.GetNextPunches(userId, punch.PunchDateTime, true);
            if (nextPunchList != null && nextPunchList.Count > 0)
            {
                foreach (var nextPunch in nextPunchList)
                {
                    Guid adjustmentId = Guid.NewGuid();
                    relatedPunchAdjustmentIds.Add(adjustmentId);
                    relatedPunchIds.Add(nextPunch.PunchId);
                    MakeJobAdjustment(nextPunch, jobId, adjustmentReasonId, requestedByUserId, adjustmentId, punchAdjustmentId, punch.PunchId);
                }
            }
            // The parent links to all children. With no following punches, both lists are empty
            // and the adjustment has no relatives.
            MakeJobAdjustment(punch, jobId, adjustmentReasonId, requestedByUserId, punchAdjustmentId, relatedPunchAdjustmentIds, relatedPunchIds);
            return punch;
        }

        /// <summary>
        /// Convenience overload that wraps the single parent id and punch id into one-element
        /// lists.
        /// </summary>
        private void MakeJobAdjustment(Punch punch, Guid newJobId, Guid adjustmentReasonId,
                                       Guid adjustedByUserId, Guid adjustmentId, Guid relatedPunchAdjustmentId, Guid relatedPunchId)
        {
            var relatedPunchAdjustmentIdList = new List<Guid>() { relatedPunchAdjustmentId };
            var relatedPunchIdList = new List<Guid>() { relatedPunchId };
            MakeJobAdjustment(punch, newJobId, adjustmentReasonId, adjustedByUserId, adjustmentId, relatedPunchAdjustmentIdList,relatedPunchIdList);
        }

        private void MakeJobAdjustment(Punch punch, Guid newJobId, Guid adjustmentReasonId,
                                       Guid adjustedByUserId, Guid adjustmentId, List<Guid> relatedPunchAdjustmentId, List<Guid> relatedPunchId)
        {
            // Records the old and new job, replaces the adjustment's relative lists with the given
            // ones, switches the punch's job and saves. There are no validation checks, so callers
            // must validate first.
            var punchAdjustment = CreatePunchAdjustment(adjustmentId, adjustmentReasonId, adjustedByUserId, punch.PunchId);
            punchAdjustment.PunchAdjustmentType = PunchAdjustmentType.Job;
            punchAdjustment.JobIdBeforeAdjustment = punch.JobId;
            punchAdjustment.JobIdAfterAdjustment = newJobId;
            punchAdjustment.RelatedPunchAdjustmentId = relatedPunchAdjustmentId;
            punchAdjustment.RelatedPunchId = relatedPunchId;
            punch.JobId = punchAdjustment.JobIdAfterAdjustment;
            punch.Adjustments.Add(punchAdjustment);
            TimeCardManager.Instance.UpdatePunch(punch, adjustedByUserId);

        }

        /// <summary>
        /// Changes the break type of a clock-out punch and records a BreakType adjustment under the
        /// given id. Clock-in punches are refused.
        /// </summary>
        public Punch AdjustPunchBreakType(Guid userId, Guid punchId, Guid adjustmentReasonId, Guid punchAdjustmentId, BreakType breakType, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("AdjustPunchBreakType called, userId={0}, punchId={1},adjustmentReasonId={2},  breakType={3}, requestedByUserId={4}, deviceId={5}", userId, punchId, adjustmentReasonId, breakType, requestedByUserId, deviceId);
            var punch = TimeCardManager.Instance.GetPunch(punchId);
            if (punch == null)
            {
                throw new FaultException<RenrotecInvalidPunchException>(new RenrotecInvalidPunchException(CommonResource.faultreason_InvalidPunch), CommonResource.faultreason_InvalidPunch);
            }
            if (punch.PunchType == PunchType.ClockIn)
            {
                throw new FaultException<RenrotecInvalidPunchTypeException>(new RenrotecInvalidPunchTypeException(CommonResource.faultreason_InvalidPunchType), CommonResource.faultreason_InvalidPunchType);
            }
            MakeBreakTypeAdjustment(punch, breakType, adjustmentReasonId, requestedByUserId, punchAdjustmentId);

            return punch;
        }

        private void MakeBreakTypeAdjustment(Punch punch, BreakType newBreakType, Guid adjustmentReasonId,
                                       Guid adjustedByUserId, Guid punchAdjustmentId)
        {
            // Records the old and new break type, updates the punch and saves. There are no
            // further checks.
            var punchAdjustment = CreatePunchAdjustment(punchAdjustmentId, adjustmentReasonId, adjustedByUserId, punch.PunchId);
            punchAdjustment.PunchAdjustmentType = PunchAdjustmentType.BreakType;
            punchAdjustment.BreakTypeBeforeAdjustment = punch.BreakType;
            punchAdjustment.BreakTypeAfterAdjustment = newBreakType;
            punch.BreakType = punchAdjustment.BreakTypeAfterAdjustment;
            punch.Adjustments.Add(punchAdjustment);
            TimeCardManager.Instance.UpdatePunch(punch, adjustedByUserId);
        }
        #endregion Punch 
        #region TIMECARD

        /// <summary>
        /// For the pay period that contains now, the first overload is used. Other periods are
        /// looked up by end date. The comparison uses the current end's Date, so a
        /// periodEndDateTime with any time of day other than midnight always goes to the second
        /// overload.
        /// </summary>
        public Dictionary<Guid, TimeCard> GetTimeCardsByPeriodEndDateTime(DateTime periodEndDateTime, bool includeDeleted = false)
        {
            if (TimeCardManager.GetPeriodEndDateTime(DateTime.Now).Date == periodEndDateTime)
            {
                return TimeCardManager.Instance.GetAllTimeCards(includeDeleted);
            }
            return TimeCardManager.Instance.GetAllTimeCards(periodEndDateTime, includeDeleted);
        #endregion TIMECARD

        }

        /// <summary>
        /// Records the old and new time, moves the punch and saves. There are no checks here,
        /// because AdjustPunchTime validates beforehand.
        /// </summary>
        private void MakeTimeAdjustment(Punch punch, DateTime newPunchDateTime, Guid adjustmentReasonId,
                                       Guid adjustedByUserId, Guid punchAdjustmentId)
        {
            var punchAdjustment = CreatePunchAdjustment(punchAdjustmentId, adjustmentReasonId, adjustedByUserId, punch.PunchId);
            punchAdjustment.PunchAdjustmentType = PunchAdjustmentType.Time;
            punchAdjustment.PunchDateTimeBeforeAdjustment = punch.PunchDateTime;
            punchAdjustment.PunchDateTimeAfterAdjustment = newPunchDateTime;
            punch.PunchDateTime = punchAdjustment.PunchDateTimeAfterAdjustment;
            punch.Adjustments.Add(punchAdjustment);
            TimeCardManager.Instance.UpdatePunch(punch, adjustedByUserId);
        }

        /// <summary>
        /// Fills the fields common to every punch adjustment: timestamp now, who, reason, punch id,
        /// and the default acknowledgement status. Callers set the adjustment type and the before
        /// and after values.
        /// </summary>
        private PunchAdjustment CreatePunchAdjustment(Guid punchAdjustmentId, Guid adjustmentReasonId,
                                                      Guid adjustedByUserId, Guid punchId)
        {
            return new PunchAdjustment(punchAdjustmentId)
            {
                DateTimeStamp = DateTime.Now,
                AdjustedByUserId = adjustedByUserId,
                AdjustmentReasonId = adjustmentReasonId,
                AdjustmentType = AdjustmentType.PunchAdjustment,
                PunchId = punchId,
                AcknowledgmentStatus = TimeCardManager.GetDefaultAcknowledgmentStatus(),
            };
        }

        #endregion
        #region Legacy

        public string ConfigurationName { get; set; }

        /// <summary>
        /// Looks up a single user's card for the given period end, with no tip figures filled in.
        /// </summary>
        public TimeCard GetTimeCardByUserByPeriodEndDateTime(Guid userId, DateTime periodEndDateTime)
        {
            Log.DebugFormat("GetTimeCardByUserByPeriodEndDateTime called for userId:{0} periodEndDateTime:{1}", userId, periodEndDateTime);
            return TimeCardManager.Instance.GetTimeCard(userId, periodEndDateTime);
        }

        /// <summary>
        /// Punches are sent before cashouts. If the first call throws, the cashouts are not sent.
        /// </summary>
        public void SendPunchesToDataServiceForUserByPayPeriod(Guid userId, DateTime periodEndDateTime)
        {
            TimeCardManager.Instance.SendPunchesToDataServiceForUserByPayPeriod(userId, periodEndDateTime);
            _cashoutManager.SendCashoutsForPayPeriodToDataService(userId, periodEndDateTime);
        }

        public IEnumerable<Punch> GetCurrentPunches(DateTime startDateTime, DateTime endDateTime)
        {
            return TimeCardManager.Instance.GetCurrentPunches(startDateTime, endDateTime);
        }

        /// <summary>
        /// Hands the lock from the time card singleton back to the caller, who then owns the
        /// returned IDisposable. Failures are logged and rethrown.
        /// </summary>
        public IDisposable LockObjectId(Guid objectId)
        {
            try
            {
                return TimeCardManager.Instance.LockObjectId(objectId);
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                throw;
            }
        }

        /// <summary>
        /// True when the cashout manager reports at least one check not yet cashed out for the
        /// user.
        /// </summary>
        public bool HasNonCashedOutChecks(Guid userid)
        {
            return _cashoutManager.NonCashedOutChecks(userid).Checks.Any();
        }

        /// <summary>
        /// Tip figures are keyed by the user's last non-break punch.
        /// </summary>
        public Punch GetDeclaredTipsForClockOut(Guid userId)
        {
            var lastClockInPunch = GetLastNonBreakPunch(userId);
            return _cashoutManager.GetDeclaredTipsForClockOut(lastClockInPunch);
        }

        public Punch GetDeclaredTipsForTimeCardAdjustment(Punch clockOutPunch)
        {
            return _cashoutManager.GetDeclaredTipsForTimeCardAdjustment(clockOutPunch);
        }

        /// <summary>
        /// Set a valid declared tip for each clock out punch in the time card request regardless tip declaration rule.
        /// </summary>
        public void UpdateDeclaredTipsForTimeCardClockOuts(TimeCard timeCard)
        {
            // Null punches and break punches are skipped. For each shift clock-out, a
            // TipDeclarationInfo is created if missing, and three figures are copied from the
            // cashout manager's result. Other fields on the info are left as they were.
            foreach (var p in timeCard.Punches)
            {
                // for clock-out look-up the totals and calulate the tip share amount.
                if (p != null && p.PunchType == PunchType.ClockOut && p.BreakType == BreakType.None)
                {
                    p.TipDeclarationInfo = p.TipDeclarationInfo ?? new TipDeclarationInfo();
                    var declaredTip = GetDeclaredTipsForTimeCardAdjustment(p);

                    p.TipDeclarationInfo.ChargedTip = declaredTip.TipDeclarationInfo.ChargedTip;
                    p.TipDeclarationInfo.TipShare = declaredTip.TipDeclarationInfo.TipShare;
                    p.TipDeclarationInfo.MinimumDeclaredTip = declaredTip.TipDeclarationInfo.MinimumDeclaredTip;
                }
            }
        }

        /// <summary>
        /// Pass-through used by the clock-out and tip paths to find the punch their cashout is
        /// keyed by.
        /// </summary>
        public Punch GetLastNonBreakPunch(Guid userId)
        {
            return TimeCardManager.Instance.GetLastNonBreakPunch(userId);
        }

        public List<ShiftSchedule> GetUserScheduleByPeriodEndDateTime(Guid userId, DateTime periodEndDateTime)
        {
            // The caller's date is normalized through the configured pay-period end before lookup.
            var localPayPeriodEndDateTime = ApplicationSettings.GetPayPeriodEndDateTime(periodEndDateTime);
            return TimeCardManager.Instance.GetUserScheduleByPeriodEndDateTime(userId, localPayPeriodEndDateTime);
        }

        public List<ShiftSchedule> GetAllUsersScheduleByPeriodEndDateTime(DateTime periodEndDateTime)
        {
            // Same normalization as the single-user form, applied to all users.
            var localPayPeriodEndDateTime = ApplicationSettings.GetPayPeriodEndDateTime(periodEndDateTime);
            return TimeCardManager.Instance.GetAllUsersScheduleByPeriodEndDateTime(localPayPeriodEndDateTime);
        }
        #endregion Legacy

        #region Adjustment Acknowledgement 
        /// <summary>
        /// Builds one user's acknowledgement entries. Each punch contributes at most one entry per
        /// adjustment type, taken from its top adjustment of that type. The linked half of pairs is
        /// skipped so a pair is listed once. The remaining entries are filtered by status.
        /// </summary>
        private AdjustmentAcknowledgementHeaderResponse CreateAdjustmentAcknowledgementResponse(Guid userId,
            List<Punch> punches, bool declinedOnly)
        {
            var adjustmentAcknowledgementHeaderResponse = new AdjustmentAcknowledgementHeaderResponse()
            {
                UserId = userId,
                UserName = GetUserName(userId)
            };

            // Users in the override repository are flagged, and the flag is sent along with the
            // entries.
            adjustmentAcknowledgementHeaderResponse.UserOverride = UserHasOverrideForAdjustmentAcknowledgments(userId);

            foreach (var punch in punches)
            {
                // Walks every enum value. Time and BreakType adjustments are never skipped by the
                // switch below.
                foreach (PunchAdjustmentType punchAdjustmentType in Enum.GetValues(typeof(PunchAdjustmentType)))
                {
                    var adjustment = punch.TopAdjustment(punchAdjustmentType);
                    if (adjustment != null)
                    {
                        switch (punchAdjustmentType)
                        {
                            case PunchAdjustmentType.Create:
                            case PunchAdjustmentType.Delete:
                                // Inside the switch, continue moves to the next adjustment type of
                                // the same punch. For linked Create or Delete pairs, every
                                // clock-out side is dropped, whatever its break type, so only the
                                // clock-in side is listed.
                                if (adjustment.RelatedPunchAdjustmentId.Any() && punch.PunchType == PunchType.ClockOut && punch.BreakType == BreakType.None)
                                {
                                    continue;
                                }
                                if (adjustment.RelatedPunchAdjustmentId.Any() && punch.PunchType == PunchType.ClockOut && punch.BreakType != BreakType.None)
                                {
                                    continue;
                                }
                                break;
                            case PunchAdjustmentType.Job:
                                // Linked Job adjustments are dropped on shift clock-outs and on
                                // any break punch. This leaves the shift clock-in's parent entry.
                                if (adjustment.RelatedPunchAdjustmentId.Any() && punch.PunchType == PunchType.ClockOut && punch.BreakType == BreakType.None || 
                                   (adjustment.RelatedPunchAdjustmentId.Any() && punch.BreakType != BreakType.None)) 
                                {
                                    continue;
                                }
                                break;
                        }
                        // The declines view lists only Declined entries. The other view also lists
                        // Unacknowledged ones. Acknowledged and NotApplicable entries are never
                        // listed.
                        if (declinedOnly)
                        {
                            if (adjustment.AcknowledgmentStatus == PunchAdjustmentAcknowledgmentStatus.Declined)
                            {
                                var adjustmentAcknowledgementDetailResponse =
                                    CreateAdjustmentAcknowledgementDetailResponse(punch, adjustment);
                                adjustmentAcknowledgementHeaderResponse.AdjustmentAcknowledgementDetailResponse.Add(adjustmentAcknowledgementDetailResponse);
                            }
                        }
                        else
                        {
                            if (adjustment.AcknowledgmentStatus == PunchAdjustmentAcknowledgmentStatus.Declined
                                || adjustment.AcknowledgmentStatus ==
                                PunchAdjustmentAcknowledgmentStatus.Unacknowledged)
                            {
                                var adjustmentAcknowledgementDetailResponse =
                            CreateAdjustmentAcknowledgementDetailResponse(punch, adjustment);
                                adjustmentAcknowledgementHeaderResponse.AdjustmentAcknowledgementDetailResponse.Add(adjustmentAcknowledgementDetailResponse);
                            }
                        }
                    }
                }
            }
            return adjustmentAcknowledgementHeaderResponse;
        }


        /// <summary>
        /// A membership test on the override repository's user id list.
        /// </summary>
        private bool UserHasOverrideForAdjustmentAcknowledgments(Guid userId)
        {
            if (OverrideRepository.Instance.UserIds.Contains(userId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds fixed sample data with no real user: one entry per adjustment type, each with its
        /// own status and description.
        /// </summary>
        private AdjustmentAcknowledgementHeaderResponse CreateMockAdjustmentAcknowledgementHeaderResponse()
        {
            var adjustmentAcknowledgementHeaderResponse = new AdjustmentAcknowledgementHeaderResponse()
            {
                UserId = Guid.Empty,
                UserName = "TEST DATA FOR DEVELOPERS"
            };
            AddMockAdjustmentDetailData(adjustmentAcknowledgementHeaderResponse);
            return adjustmentAcknowledgementHeaderResponse;
        }

        private void AddMockAdjustmentDetailData(AdjustmentAcknowledgementHeaderResponse headerResponse)
        {
            headerResponse.AdjustmentAcknowledgementDetailResponse.Add(CreateMockAdjustmentResponseData(PunchAdjustmentType.Create));
            headerResponse.AdjustmentAcknowledgementDetailResponse.Add(CreateMockAdjustmentResponseData(PunchAdjustmentType.Delete));
            headerResponse.AdjustmentAcknowledgementDetailResponse.Add(CreateMockAdjustmentResponseData(PunchAdjustmentType.Time));
            headerResponse.AdjustmentAcknowledgementDetailResponse.Add(CreateMockAdjustmentResponseData(PunchAdjustmentType.Job));
            headerResponse.AdjustmentAcknowledgementDetailResponse.Add(CreateMockAdjustmentResponseData(PunchAdjustmentType.BreakType));
        }

        private AdjustmentAcknowledgementDetailResponse CreateMockAdjustmentResponseData(PunchAdjustmentType type)
        {
            var adjustmentAcknowledgementDetailResponse = new AdjustmentAcknowledgementDetailResponse()
            {
                AdjustmentToLine1 = "AdjustmentToLine1",
                AdjustmentToLine2 = "AdjustmentToLine2",
                AdjustmentFromLine1 = "AdjustmentFromLine1",
                AdjustmentFromLine2 = "AdjustmentFromLine2",
                PunchId = Guid.Empty,
                PunchAdjustmentId = Guid.Empty,
                PunchAdjustmentType = type,
                Description = "Description",
                JobName = "JobName",
                PunchBusinessDate = DateTime.Now
            };

            // Delete is NotApplicable, BreakType is Unacknowledged, Job is Acknowledged, and
            // Create and Time are Declined.
            switch (type)
            {
                case PunchAdjustmentType.Delete:
                    adjustmentAcknowledgementDetailResponse.AcknowledgmentStatus =
                        PunchAdjustmentAcknowledgmentStatus.NotApplicable;
                    adjustmentAcknowledgementDetailResponse.AcknowledgmentStatusText =
                        GetAcknowledgementStatusText(adjustmentAcknowledgementDetailResponse.AcknowledgmentStatus);
                    adjustmentAcknowledgementDetailResponse.Description = "Deleted NA";
                    break;
                case PunchAdjustmentType.BreakType:
                    adjustmentAcknowledgementDetailResponse.AcknowledgmentStatus =
                        PunchAdjustmentAcknowledgmentStatus.Unacknowledged;
                    adjustmentAcknowledgementDetailResponse.AcknowledgmentStatusText =
                                            GetAcknowledgementStatusText(adjustmentAcknowledgementDetailResponse.AcknowledgmentStatus);
                    adjustmentAcknowledgementDetailResponse.Description = "Break Needs Ack";
                    break;
                case PunchAdjustmentType.Job:
                    adjustmentAcknowledgementDetailResponse.AcknowledgmentStatus =
                        PunchAdjustmentAcknowledgmentStatus.Acknowledged;
                    adjustmentAcknowledgementDetailResponse.AcknowledgmentStatusText =
                                                                GetAcknowledgementStatusText(adjustmentAcknowledgementDetailResponse.AcknowledgmentStatus);
                    adjustmentAcknowledgementDetailResponse.Description = "Job Acknowledged";
                    break;
                case PunchAdjustmentType.Create:
                    adjustmentAcknowledgementDetailResponse.AcknowledgmentStatus =
                        PunchAdjustmentAcknowledgmentStatus.Declined;
                    adjustmentAcknowledgementDetailResponse.AcknowledgmentStatusText =
                                                                GetAcknowledgementStatusText(adjustmentAcknowledgementDetailResponse.AcknowledgmentStatus);
                    adjustmentAcknowledgementDetailResponse.Description = "Created Declined";
                    break;
                case PunchAdjustmentType.Time:
                    adjustmentAcknowledgementDetailResponse.AcknowledgmentStatus =
                        PunchAdjustmentAcknowledgmentStatus.Declined;
                    adjustmentAcknowledgementDetailResponse.AcknowledgmentStatusText =
                                                                GetAcknowledgementStatusText(adjustmentAcknowledgementDetailResponse.AcknowledgmentStatus);
                    adjustmentAcknowledgementDetailResponse.Description = "Time Declined";
                    break;
            }
            return adjustmentAcknowledgementDetailResponse;
        }

        private AdjustmentAcknowledgementDetailResponse CreateAdjustmentAcknowledgementDetailResponse(Punch punch, 
            PunchAdjustment punchAdjustment)
        {
            var adjustmentAcknowledgementDetailResponse =
                new AdjustmentAcknowledgementDetailResponse()
                {
                    PunchId = punch.PunchId,
                    PunchAdjustmentId = punchAdjustment.PunchAdjustmentId,
                    PunchBusinessDate = punch.PunchBusinessDate,
                    PunchAdjustmentType = punchAdjustment.PunchAdjustmentType,
                    JobName = GetJobName(punch, punchAdjustment),
                    Description = GetAdjustmentDescription(punch, punchAdjustment),
                    AcknowledgmentStatus = punchAdjustment.AcknowledgmentStatus,
                    AcknowledgmentStatusText = GetAcknowledgementStatusText(punchAdjustment.AcknowledgmentStatus)
            };
            // A 12-hour time with an AM/PM marker, then month/day and a year of up to two digits.
            const string formatDateTime = "h:mm tt M/d/y";
            // A linked pair seen from its shift clock-in or break clock-out shows the span: from
            // this punch's time to the related punch's time.
            if (IsAdjustmentWithRelatives(punchAdjustment) && (IsClockInForShift(punch) || IsClockOutForBreak(punch)))
            {
                adjustmentAcknowledgementDetailResponse.AdjustmentFromLine1 = punch.PunchDateTime.ToString(formatDateTime);

                Punch relative;
                // With one relative, that punch gives the end time. With several, as after a job
                // change with many children, the last id in the list is used. A related punch that
                // is no longer found leaves the To line empty.
                if (HasOneRelative(punchAdjustment))
                {
                    relative = TimeCardManager.Instance.GetPunch(punchAdjustment.RelatedPunchId.First());
                    if (relative != null)
                        adjustmentAcknowledgementDetailResponse.AdjustmentToLine1 = relative.PunchDateTime.ToString(formatDateTime);
                }
                else
                {
                    relative = TimeCardManager.Instance.GetPunch(punchAdjustment.RelatedPunchId.Last());
                    if (relative != null)
                        adjustmentAcknowledgementDetailResponse.AdjustmentToLine1 = relative.PunchDateTime.ToString(formatDateTime);
                }
            }
            else
            {
                // Unlinked Time adjustments show before and after times. Other adjustments show
                // only the punch's current time.
                if (punchAdjustment.PunchAdjustmentType == PunchAdjustmentType.Time)
                {
                    adjustmentAcknowledgementDetailResponse.AdjustmentFromLine1 =
                        punchAdjustment.PunchDateTimeBeforeAdjustment.ToString(formatDateTime);
                    adjustmentAcknowledgementDetailResponse.AdjustmentToLine1 =
                        punchAdjustment.PunchDateTimeAfterAdjustment.ToString(formatDateTime);
                }else
                {
                    adjustmentAcknowledgementDetailResponse.AdjustmentFromLine1 = punch.PunchDateTime.ToString(formatDateTime);
                }
            }
            if (punchAdjustment.PunchAdjustmentType == PunchAdjustmentType.Job ||
                punchAdjustment.PunchAdjustmentType == PunchAdjustmentType.BreakType)
            {
                adjustmentAcknowledgementDetailResponse.AdjustmentFromLine2 = adjustmentAcknowledgementDetailResponse.AdjustmentFromLine1;
                adjustmentAcknowledgementDetailResponse.AdjustmentToLine2 = adjustmentAcknowledgementDetailResponse.AdjustmentToLine1;

                switch (punchAdjustment.PunchAdjustmentType)
                {
                    case PunchAdjustmentType.Job:
                        adjustmentAcknowledgementDetailResponse.AdjustmentFromLine1 = GetJobName(punchAdjustment.JobIdBeforeAdjustment);
                        adjustmentAcknowledgementDetailResponse.AdjustmentToLine1 = GetJobName(punchAdjustment.JobIdAfterAdjustment);
                        break;
                    case PunchAdjustmentType.BreakType:
                        adjustmentAcknowledgementDetailResponse.AdjustmentFromLine1 = GetBreakType(punchAdjustment.BreakTypeBeforeAdjustment);
                        adjustmentAcknowledgementDetailResponse.AdjustmentToLine1 = GetBreakType(punchAdjustment.BreakTypeAfterAdjustment);
                        break;
                }
            }
            return adjustmentAcknowledgementDetailResponse;
        }

        /// <summary>
        /// True only when both relative lists are non-empty and exactly one related punch id is
        /// present.
        /// </summary>
        private static bool HasOneRelative(PunchAdjustment punchAdjustment)
        {
            return punchAdjustment.RelatedPunchAdjustmentId.Any()
                   && punchAdjustment.RelatedPunchId.Any()
                   && punchAdjustment.RelatedPunchId.Count == 1;
        }

        /// <summary>
        /// Both lists must be non-empty. A list with only punch ids or only adjustment ids does not
        /// count as linked.
        /// </summary>
        private static bool IsAdjustmentWithRelatives(PunchAdjustment punchAdjustment)
        {
            return punchAdjustment.RelatedPunchAdjustmentId.Any()
                   && punchAdjustment.RelatedPunchId.Any();
        }

        /// <summary>
        /// Only paid and unpaid breaks count. A clock-out of type None ends a shift.
        /// </summary>
        private static bool IsClockOutForBreak(Punch punch)
        {
            return punch.PunchType == PunchType.ClockOut
                   && (punch.BreakType == BreakType.PaidBreak ||
                       punch.BreakType == BreakType.UnpaidBreak);
        }

        private static bool IsClockInForShift(Punch punch)
        {
            return punch.PunchType == PunchType.ClockIn
                   && punch.BreakType == BreakType.None;
        }

        /// <summary>
        /// Display text for each status. Any value outside the four known ones reads UNKNOWN.
        /// </summary>
        private string GetAcknowledgementStatusText(PunchAdjustmentAcknowledgmentStatus punchAdjustmentAcknowledgmentStatus)
        {
            switch (punchAdjustmentAcknowledgmentStatus)
            {
                case PunchAdjustmentAcknowledgmentStatus.Declined:
                    return "Declined";
                case PunchAdjustmentAcknowledgmentStatus.Unacknowledged:
                    return "Unacknowledged";
                case PunchAdjustmentAcknowledgmentStatus.Acknowledged:
                    return "Acknowledged";
                case PunchAdjustmentAcknowledgmentStatus.NotApplicable:
                    return "Not Applicable";
                default:
                    return "UNKNOWN";
            }
        }
        /// <summary>
        /// An unpaid break shows as Break. None and any unlisted value show NA.
        /// </summary>
        private string GetBreakType(BreakType breakType)
        {
            switch (breakType)
            {
                case BreakType.PaidBreak:
                    return "Paid Break";
                case BreakType.UnpaidBreak:
                    return "Break";
                case BreakType.None:
                    return "NA";
                default:
                    return "NA";
            }
        }

        /// <summary>
        /// For a Job adjustment, shows the job after the change. Otherwise it shows the punch's own
        /// job. A clock-out without a job borrows the job of the punch before it, and anything else
        /// reads UNKNOWN.
        /// </summary>
        private string GetJobName(Punch punch, PunchAdjustment punchAdjustment)
        {
            if (punchAdjustment.PunchAdjustmentType == PunchAdjustmentType.Job)
            {
                return GetJobName(punchAdjustment.JobIdAfterAdjustment); 
            }
            if (punch.JobId != Guid.Empty)
            {
                return GetJobName(punch.JobId);
            }
            if (punch.PunchType == PunchType.ClockOut)
            {
                return GetJobName(GetPreviousPunch(punch.UserId, punch.PunchDateTime).JobId);
            }
            return "UNKNOWN";
        }

        private string GetJobName(Guid jobId)
        {
            if (jobId != Guid.Empty)
            {
                // Looks up the name in the cached job list. An empty id, an unknown id or a null
                // name gives UNKNOWN.
                var job = _cacheManager.Jobs.Where(j => j.JobId == jobId).FirstOrDefault();
                return job?.Name ?? "UNKNOWN";
            }
            return "UNKNOWN";
        }

        /// <summary>
        /// The order of tests matters. A linked shift clock-in reads Clock In/Out before the plain
        /// Clock In test. Linked break clock-outs read Paid Break or Break before the Start labels.
        /// Break clock-ins read End labels. Any other combination falls through to UNKNOWN.
        /// </summary>
        private string GetAdjustmentDescription(Punch punch, PunchAdjustment punchAdjustment)
        {
            switch (punchAdjustment.PunchAdjustmentType)
            {
                case PunchAdjustmentType.Create:
                case PunchAdjustmentType.Delete:
                case PunchAdjustmentType.Time:
                    if (punchAdjustment.RelatedPunchAdjustmentId.Any() && punch.PunchType == PunchType.ClockIn && punch.BreakType == BreakType.None)
                    {
                        return "Clock In/Out";
                    }
                    if (punch.PunchType == PunchType.ClockIn && punch.BreakType == BreakType.None)
                    {
                        return "Clock In";
                    }
                    if (punch.PunchType == PunchType.ClockOut && punch.BreakType == BreakType.None)
                    {
                        return "Clock Out";
                    }
                    if (punchAdjustment.RelatedPunchAdjustmentId.Any() && punch.PunchType == PunchType.ClockOut && punch.BreakType == BreakType.PaidBreak)
                    {
                        return "Paid Break";
                    }
                    if (punchAdjustment.RelatedPunchAdjustmentId.Any() && punch.PunchType == PunchType.ClockOut && punch.BreakType == BreakType.UnpaidBreak)
                    {
                        return "Break";
                    }
                    if (punch.PunchType == PunchType.ClockOut && punch.BreakType == BreakType.PaidBreak)
                    {
                        return "Start Paid Break";
                    }
                    if (punch.PunchType == PunchType.ClockOut && punch.BreakType == BreakType.UnpaidBreak)
                    {
                        return "Start Break";
                    }
                    if (punch.PunchType == PunchType.ClockIn && punch.BreakType == BreakType.PaidBreak)
                    {
                        return "End Paid Break";
                    }
                    if (punch.PunchType == PunchType.ClockIn && punch.BreakType == BreakType.UnpaidBreak)
                    {
                        return "End Break";
                    }
                    break;
                case PunchAdjustmentType.BreakType:
                    return "Break Type";
                case PunchAdjustmentType.Job:
                    return "Job";
                default:
                    return "UNKNOWN";
            }
            return "UNKNOWN";
        }

        /// <summary>
        /// Looks up the name in the cached user list. An empty or unknown id gives UNKNOWN.
        /// </summary>
        private string GetUserName(Guid userId)
        {
            if (userId != Guid.Empty)
            {
                var user = _cacheManager.Users.Where(u => u.UserId == userId).FirstOrDefault();
                return user?.UserName ?? "UNKNOWN";
            }
            return "UNKNOWN";
        }

        /// <summary>
        /// One header per key returned by the time card singleton, each key being the user id. Only
        /// declined adjustments are listed.
        /// </summary>
        public AdjustmentAcknowledgementsResponse GetAdjustmentDeclines(Guid deviceId, Guid requestedByUserId)
        {
            var adjustmentAcknowledgementsResponse = new AdjustmentAcknowledgementsResponse();

            foreach (var keyvaluePair in TimeCardManager.Instance.GetAllPunchesWithAdjustmentDeclines())
            {
                adjustmentAcknowledgementsResponse.AdjustmentAcknowledgementHeaderResponse.Add(
                    CreateAdjustmentAcknowledgementResponse(keyvaluePair.Key, keyvaluePair.Value, true)
                    );
            }
            return adjustmentAcknowledgementsResponse;
        }

        /// <summary>
        /// Lists declined and unacknowledged adjustments for the punches the singleton returns for
        /// this user.
        /// </summary>
        public AdjustmentAcknowledgementsResponse GetUnacknowledgedAdjustments(Guid userId, Guid deviceId, Guid requestedByUserId)
        {

            var adjustmentAcknowledgementsResponse = new AdjustmentAcknowledgementsResponse();
            foreach (var keyvaluePair in TimeCardManager.Instance.GetAllPunchesWithAdjustmentUnacknowledged(userId))
            {
                adjustmentAcknowledgementsResponse.AdjustmentAcknowledgementHeaderResponse.Add(
                    CreateAdjustmentAcknowledgementResponse(keyvaluePair.Key, keyvaluePair.Value, false)
                    );
            }
            return adjustmentAcknowledgementsResponse;
        }

        /// <summary>
        /// Applies each requested acknowledgement in order and reports one success flag for the
        /// whole batch.
        /// </summary>
        public AcknowledgeAdjustmentsResponse AcknowledgeAdjustments(Guid deviceId, Guid requestedByUserId, AdjustmentAcknowledgementsRequests adjustmentAcknowledgementsRequests)
        {
            var acknowledgeAdjustmentsResponse = new AcknowledgeAdjustmentsResponse();
            try
            {
                foreach (var adjustmentAcknowledgementsRequest in adjustmentAcknowledgementsRequests.AdjustmentAcknowledgementsRequest)
                {
                    // Entries with an empty punch id are skipped without error.
                    if (adjustmentAcknowledgementsRequest.PunchId != Guid.Empty)
                    {
                        SetAdjustmentAcknowledgementState(requestedByUserId, adjustmentAcknowledgementsRequest.PunchId, adjustmentAcknowledgementsRequest.PunchAdjustmentId, adjustmentAcknowledgementsRequest.AcknowledgementState);
                    }
                }
                // SetAdjustmentAcknowledgementState handles its own failures, so this flag
                // reflects only whether the request list could be walked, not whether each item
                // was applied.
                acknowledgeAdjustmentsResponse.Success = true;
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                acknowledgeAdjustmentsResponse.Success = false;
            }

            return acknowledgeAdjustmentsResponse;
        }

        /// <summary>
        /// Sets an adjustment to Acknowledged or Declined and gives each linked adjustment on
        /// related punches the same status. Any failure, including an unknown punch or adjustment
        /// id, is logged and the method returns normally.
        /// </summary>
        public static void SetAdjustmentAcknowledgementState(Guid requestedByUserId, Guid punchId, Guid punchAdjustmentId, Renrotec.DAL.DTO.TimeClock.AcknowledgementState acknowledgementState)
        {
            try
            {
                var punch = TimeCardManager.Instance.GetPunch(punchId);
                if (punch == null)
                {
                    throw new FaultException<RenrotecInvalidPunchException>(new RenrotecInvalidPunchException(CommonResource.faultreason_InvalidPunch), CommonResource.faultreason_InvalidPunch);
                }
                var adjustment = punch.Adjustments.FirstOrDefault(o => o.PunchAdjustmentId == punchAdjustmentId);

                if (adjustment == null)
                {
                    throw new FaultException<RenrotecInvalidPunchException>(new RenrotecInvalidPunchException(CommonResource.faultreason_InvalidPunchAdjustment), CommonResource.faultreason_InvalidPunchAdjustment);
                }

                // States other than Acknowledge and Decline leave the status unchanged, but the
                // punch is still saved below.
                if (acknowledgementState == AcknowledgementState.Acknowledge)
                {
                    adjustment.AcknowledgmentStatus = PunchAdjustmentAcknowledgmentStatus.Acknowledged;
                }
                else if (acknowledgementState == AcknowledgementState.Decline)
                {
                    adjustment.AcknowledgmentStatus = PunchAdjustmentAcknowledgmentStatus.Declined;
                }

                // Only adjustments with both kinds of relatives are propagated. Each related
                // punch's adjustments are matched against the related adjustment ids.
                if (adjustment.RelatedPunchAdjustmentId.Any() && adjustment.RelatedPunchId.Any())
                {
                    foreach (var relatedPunchId in adjustment.RelatedPunchId)
                    {
                        var relatedPunch = TimeCardManager.Instance.GetPunch(relatedPunchId);

                        if (relatedPunch.HasAdjustments)
                        {
                            foreach (var relatedPunchAdjustment in relatedPunch.Adjustments.Where(relatedPunchAdjustment => adjustment.RelatedPunchAdjustmentId.Contains(relatedPunchAdjustment.PunchAdjustmentId)))
                            {
                                if (acknowledgementState == AcknowledgementState.Acknowledge)
                                {
                                    relatedPunchAdjustment.AcknowledgmentStatus = PunchAdjustmentAcknowledgmentStatus.Acknowledged;
                                }
                                else if (acknowledgementState == AcknowledgementState.Decline)
                                {
                                    relatedPunchAdjustment.AcknowledgmentStatus = PunchAdjustmentAcknowledgmentStatus.Declined;
                                }
                                // The related punch is saved once for each matching adjustment,
                                // not once per punch.
                                TimeCardManager.Instance.UpdatePunch(relatedPunch, requestedByUserId);
                            }
                        }
                    }
                }
                // The main punch is saved after its relatives. A failure while handling a relative
                // skips this save, and that failure is only logged.
                TimeCardManager.Instance.UpdatePunch(punch, requestedByUserId);
            }
            catch (Exception exception)
            {
                Log.Error(exception);
                return;
            }
        }


        /// <summary>
        /// Adds the user once, so repeated calls do not duplicate the id, and saves the repository
        /// on every call.
        /// </summary>
        public void OverrideAdjustmentAcknowledgements(Guid userId)
        {
            if (!OverrideRepository.Instance.UserIds.Contains(userId))
            {
                OverrideRepository.Instance.UserIds.Add(userId);
            }
            OverrideRepository.Instance.Save();
        }
        
        /// <summary>
        /// Pass-through to the time card singleton.
        /// </summary>
        public void HealDeletedPunchesV1()
        {
            TimeCardManager.Instance.HealDeletedPunchesV1();
        }
        #endregion
    }
}
