using System;
using System.Collections.Generic;

using Renrotec.DAL;
using Renrotec.DAL.DTO.TimeClock;

namespace Renrotec.TimeClockManagement
{
    /// <summary>
    /// Represents manager providing time clock related operations.
    /// </summary>
    public interface ITimeClockManager
    {
        #region Checks

        /// <summary>
        /// Determines whether user is clocked in.
        /// </summary>
        /// <param name="userId">Identifier of user for which to check clocked status.</param>        
        Boolean IsUserClockedIn(Guid userId);

        /// <summary>
        /// Determines whether user is clocked in or clocked in to break.
        /// </summary>
        /// <param name="userId">Identifier of user for which to check clocked status.</param>        
        Boolean IsUserClockedInFromBreak(Guid userId);

        #endregion Checks

        #region Punches

        /// <summary>
        /// Retrieves the current punch for a particular user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>Current punch for particular user if found, otherwise null.</returns>
        Punch GetCurrentPunch(Guid userId);

        /// <summary>
        /// Retrieves the previus punch for a particular user.
        /// </summary>
        /// <param name="userId">Identifier of user for which to retrieve punch.</param>
        /// <param name="punchTime">The punch time.</param>
        /// <returns>Previous punch for particular user if found, otherwise null.</returns>
        Punch GetPreviousPunch(Guid userId, DateTime punchTime);

        #endregion Punches

        /// <summary>
        /// Retrieves the job.
        /// </summary>
        /// <param name="jobId">Identifier of job to retrieve.</param>
        Job GetJob(Guid jobId);

        /// <summary>
        /// Clocks in user.
        /// </summary>        
        TimeClockResponse ClockIn(Guid userId, Guid jobId, Guid requestedByUserId, Guid deviceId, bool overrideSchedule, Guid overrideScheduleByUserId, int breakId = 0);

        /// <summary>
        /// Clocks in user at particular time.
        /// </summary>        
        TimeClockResponse ClockInAtTime(Guid userId, Guid jobId, Guid requestedByUserId, Guid deviceId, DateTime punchTime, bool overrideSchedule, Guid overrideScheduleByUserId, int breakId = 0);

        /// <summary>
        /// Clocks in as break on particular time.
        /// </summary>        
        Punch ClockInBreakAtTime(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId, DateTime punchTime, Guid jobId, int breakId = 0);

        /// <summary>
        /// Clocks out user.
        /// </summary>        
        TimeClockResponse ClockOut(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId, Guid jobId, decimal declaredTip, bool cashoutUser, bool overrideSchedule, Guid overrideScheduleByUserId, int breakId = 0);

        /// <summary>
        /// Clocks out user at particular time.
        /// </summary>        
        TimeClockResponse ClockOutAtTime(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId, DateTime punchTime, Guid jobId, bool overrideSchedule, Guid overrideScheduleByUserId, decimal declaredTip, bool cashoutUser, int breakId = 0);

        /// <summary>
        /// Creates time card adjustment consisting of clock in and clock out punches
        /// </summary>        
        IEnumerable<Punch> CreateClockInAndClockOut(
            Guid userId,
            Guid jobId,
            DateTime punchInTime,
            BreakType breakType,
            DateTime punchOutTime,
            decimal declaredTip,
            Guid adjustmentReasonId,
            Guid requestedByUserId,
            Guid deviceId);

        #region Cashouts

        /// <summary>
        /// Cashouts specified user
        /// </summary>        
        /// <returns>Unique identifier of cashout</returns>
        Guid CashoutUser(DateTime businessDate, Guid userId, Guid jobId, Guid clockInPunchId, Guid clockOutPunchId, bool resetTotals);

        /// <summary>
        /// Cashouts users assigned to drawer.
        /// </summary>        
        /// <returns>Unique identifier of drawer cashout</returns>
        Guid CashoutDrawer(DateTime businessDate, Guid requestedByUserId, Guid drawerId, bool resetTotals);

        /// <summary>
        /// Cashouts entire house.
        /// </summary>        
        /// <returns>Unique identifier of entire house cashout</returns>
        Guid CashoutEntireHouse(DateTime businessDate, Guid requestedByUserId, bool resetTotals);

        #endregion Cashouts

        #region Tips

        /// <summary>
        /// Adjusts the tip.
        /// </summary>        
        [Obsolete("", true)]
        Tip AdjustTip(Guid userId, Guid tipId, decimal tipAmount, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Adjusts the tip.
        /// </summary>        
        Tip AdjustPunchTip(Guid punchId, Guid tipId, decimal tipAmount, Guid requestedByUserId, Guid deviceId);

        #endregion Tips

        #region Punches

        /// <summary>
        /// Retrieves the time card
        /// </summary>        
        TimeCard GetTimeCard(Guid userId, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Retrieves the punch.
        /// </summary>        
        Punch GetPunch(Guid punchId, Guid requestedByUserId);

        /// <summary>
        /// Deletes the punch.
        /// </summary>        
        Boolean DeletePunch(Guid userId, Guid punchId, Guid adjustmentReasonId, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Deletes the punch or group of punches when the supplied punch is a clockin/clockout punch.
        /// </summary>        
        Boolean DeletePunchSingleOrGroup(Guid userId, Guid punchId, Guid adjustmentReasonId, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Deletes the punch in and punch out together with all break punches.
        /// </summary>        
        Boolean DeletePunchInAndOut(Guid userId, Guid punchInId, Guid punchOutId, Guid adjustmentReasonId, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Adjusts the punch time.
        /// </summary>        
        Punch AdjustPunchTime(Guid userId, Guid punchId, Guid adjustmentReasonId, DateTime punchTime, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Changes the punch job.
        /// </summary>        
        [Obsolete()]
        Punch ChangePunchJob(Guid userId, Guid punchId, Guid jobId, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Adjusts the punch job.
        /// </summary>        
        Punch AdjustPunchJob(Guid userId, Guid punchId, Guid adjustmentReasonId, Guid jobId, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Changes the break type of the break punch.
        /// </summary>        
        [Obsolete()]
        Punch ChangePunchBreakType(Guid userId, Guid punchId, BreakType breakType, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Changes the break type of the break punch.
        /// </summary>        
        Punch AdjustPunchBreakType(Guid userId, Guid punchId, Guid adjustmentReasonId, Guid punchAdjustmentId, BreakType breakType, Guid requestedByUserId, Guid deviceId);
        #endregion Punches

        /// <summary>
        /// Gets all time cards for period which is ending on the specified date.
        /// This method can be called with any datetime, and it will retrieve the correct pay-period start and end date.
        /// </summary>
        /// <param name="periodEndDateTime">The period end date.</param>
        /// <returns>Dictionary of all time cards whose period end date corresponds to the requested period end date.</returns>
        Dictionary<Guid, TimeCard> GetTimeCardsByPeriodEndDateTime(DateTime periodEndDateTime, bool includeDeleted = false);

        /// <summary>
        /// Identifies which configuration this manager instance was built from.
        /// </summary>
        String ConfigurationName { get; }
        /// <summary>
        /// Returns one user's time card for the pay period that ends on the given date.
        /// </summary>
        TimeCard GetTimeCardByUserByPeriodEndDateTime(Guid userId, DateTime periodEndDateTime);
        /// <summary>
        /// Pushes one user's punches for the pay period ending on the given date to the data
        /// service.
        /// </summary>
        void SendPunchesToDataServiceForUserByPayPeriod(Guid userId, DateTime periodEndDateTime);
        /// <summary>
        /// Returns the open punches whose times fall between the two bounds.
        /// </summary>
        IEnumerable<Punch> GetCurrentPunches(DateTime startDateTime, DateTime endDateTime);
        /// <summary>
        /// Validates the user's role and pos setting to see if they are allowed to user
        /// the pos without being clocked in.
        /// </summary>
        Boolean UserCanUsePosWithoutClockIn(Guid userId);
        /// <summary>
        /// Validates to see if the user has a role assigned that allows them to Clock Out before Cashing Out from the given job
        /// </summary>
        Boolean UserCanClockOutWithoutCashout(Guid userId, Guid jobId);
        /// <summary>
        /// Dispose the returned handle to release the lock; holding it past the operation blocks
        /// other work on the same object id.
        /// </summary>
        IDisposable LockObjectId(Guid objectId);

        /// <summary>
        /// breakId and messageTimestamp tie the acknowledgement to one specific alert; skipBreak
        /// records that the user chose to skip the break rather than take it.
        /// </summary>
        void AcknowledgeBreakAlert(Guid punchId, Guid userId, Guid deviceId, NotificationType alertType, Guid requestedByUserId, int breakId, DateTime messageTimestamp, bool skipBreak);

        BreakStatus GetBreakStatus(Guid userId, Guid deviceId);
        /// <summary>
        /// Either bound may be null, leaving that side of the date range open.
        /// </summary>
        List<BreakStatus> GetBreakList(DateTime? startDate, DateTime? endDate);
        /// <summary>
        /// Reports whether the user still holds checks that have not been cashed out.
        /// </summary>
        Boolean HasNonCashedOutChecks(Guid userid);
        /// <summary>
        /// Returns a punch that carries the tips the user declares at clock out.
        /// </summary>
        Punch GetDeclaredTipsForClockOut(Guid userId);
        /// <summary>
        /// Returns a punch that carries the declared tips for a time card adjustment based on the
        /// given punch.
        /// </summary>
        Punch GetDeclaredTipsForTimeCardAdjustment(Punch punch);
        /// <summary>
        /// Updates declared tips on the clock out punches of the given time card.
        /// </summary>
        void UpdateDeclaredTipsForTimeCardClockOuts(TimeCard timeCard);

        /// <summary>
        /// Finds the user's most recent punch, ignoring break punches.
        /// </summary>
        Punch GetLastNonBreakPunch(Guid userId);
        #region Schedules

        /// <summary>
        /// Gets all schedules for particular user for pay period which is ending on the specified date.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="periodEndDateTime">The period end date.</param>
        /// <returns>List of all schedules for particular user and time period.</returns>
        List<ShiftSchedule> GetUserScheduleByPeriodEndDateTime(Guid userId, DateTime periodEndDateTime);

        /// <summary>
        /// Gets all users schedules for period which is ending on the specified date.
        /// </summary>
        /// <param name="periodEndDateTime">The period end date.</param>        
        List<ShiftSchedule> GetAllUsersScheduleByPeriodEndDateTime(DateTime periodEndDateTime);

        #endregion Schedules

        #region Acknowledgements

        /// <summary>
        /// Gets lists of adjustments which were declined from acknowledging previously but only from particular device
        /// </summary>
        AdjustmentAcknowledgementsResponse GetAdjustmentDeclines(Guid deviceId, Guid requestedByUserId);

        /// <summary>
        /// Gets lists of adjustments which remains user's acknowledgement
        /// </summary>
        AdjustmentAcknowledgementsResponse GetUnacknowledgedAdjustments(Guid userId, Guid deviceId, Guid requestedByUserId);

        /// <summary>
        /// Acknowledges supplied adjustments if exists, otherwise it will decline them.
        /// </summary>
        AcknowledgeAdjustmentsResponse AcknowledgeAdjustments(Guid deviceId, Guid requestedByUserId, AdjustmentAcknowledgementsRequests adjustmentAcknowledgementsRequests);

        /// <summary>
        /// Used to mark adjustments from the past as overridden by compliance so the user
        /// can clock in and out again.
        /// </summary>
        void OverrideAdjustmentAcknowledgements(Guid userId);

        #endregion Acknowledgements

        /// <summary>
        /// Heals changes to the timeCards and timeCardPunches database tables that were caused by a previous bug.
        /// Note: This function MUST only be called when running the second part of an upgrade that involved
        /// running version 4.4 of the TimeClockService (TimeClockService_v4.4.ps1), and then upgrading to
        /// a higher version.
        /// </summary>
        void HealDeletedPunchesV1();
    }
}
