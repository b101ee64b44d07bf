using System;
using System.Collections.Generic;

using Renrotec.DAL.DTO.TimeClock;

namespace Renrotec.TimeClockManagement
{
    /// <summary>
    /// Time card, punch and schedule lookups keyed by user and pay period; overloads without a date
    /// use the current period.
    /// </summary>
    public interface ITimeCardManager
    {
        #region Time Cards

        /// <summary>
        /// Gets the current time card for a user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>Element describing current time card.</returns>
        TimeCard GetTimeCard(Guid userId);

        /// <summary>
        /// Gets the time card for a user by pay period ending on the period end datetime.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="periodEndDateTime">Element describing pay period which is ending on this date.</param>
        /// <returns>Element describing time card for particular user and pay period.</returns>
        TimeCard GetTimeCard(Guid userId, DateTime periodEndDateTime);

        #endregion Time Cards

        #region Punches

        /// <summary>
        /// Create clockin punch
        /// </summary>        
        Punch CreateClockInPunch(
            Guid userId,
            Guid punchId,
            Guid jobId,
            DateTime clockInTime,
            DateTime clockInTimeBeforeRounding,
            Guid requestedByUserId,
            bool overrideSchedule,
            Guid overrideScheduleByUserId,
            int breakId,
            BreakType breakType = BreakType.Work,
            Guid? adjustmentReasonId = null,
            Guid? punchAdjustmentId = null,
            Guid? relatedPunchAdjustmentId = null,
            Guid? relatedPunchId = null);

        /// <summary>
        /// Create clockout punch
        /// </summary>        
        Punch CreateClockOutPunch(
            Guid userId,
            Guid punchId,
            BreakType breakType,
            DateTime clockOutTime,
            DateTime clockOutTimeBeforeRounding,
            Decimal declaredTip,
            Guid requestedByUserId,
            Guid cashoutId,
            Guid jobId,
            int breakId,
            bool overrideSchedule,
            Guid overrideScheduleByUserId,
            Guid? punchPairId = null,
            Guid? adjustmentReasonId = null,
            Guid? punchAdjustmentId = null,
            Guid? relatedPunchAdjustmentId = null,
            Guid? relatedPunchId = null);

        #endregion Punches

        #region Time Cards

        /// <summary>
        /// Gets all time cards for current period.
        /// </summary>
        /// <param name="includeDeleted">Flag indicating weather to include deleted time card entries.</param>
        /// <returns>Dictionary containing time cards.</returns>
        Dictionary<Guid, TimeCard> GetAllTimeCards(bool includeDeleted = false);

        /// <summary>
        /// Gets all time cards for pay period which is ending on the specified date.
        /// </summary>
        /// <param name="periodEndDate">The period end date.</param>
        /// <param name="includeDeleted">Flag indicating weather to include deleted time card entries.</param>
        /// <returns>Dictionary containing time cards.</returns>
        Dictionary<Guid, TimeCard> GetAllTimeCards(DateTime periodEndDate, bool includeDeleted = false);

        #endregion Time Cards

        #region Breaks

        /// <summary>
        /// Retrieves the break status for specified user on specified device.
        /// </summary>
        /// <param name="userId">Identifier of user for which to retrieve break status.</param>
        /// <param name="deviceId">Identifier of device on which was break issued.</param>
        BreakStatus GetBreakStatus(Guid userId, Guid deviceId);

        #endregion Breaks

        #region Schedules

        /// <summary>
        /// Gets all user schedules for period ending on particular date.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="periodEndDate">The period end date.</param>
        List<ShiftSchedule> GetUserScheduleByPeriodEndDateTime(Guid userId, DateTime periodEndDate);

        /// <summary>
        /// Gets all users schedules for period which is ending on the specified date.
        /// </summary>
        /// <param name="periodEndDate">The period end date.</param>        
        List<ShiftSchedule> GetAllUsersScheduleByPeriodEndDateTime(DateTime periodEndDate);

        #endregion Schedules
    }
}
