#region Using Directives
using System;
using System.Collections.Generic;

using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.MoneyManagement.CashedoutCheck;

using CyvoFen.Core.DTO.Reporting.Dsr;
using Check = Renrotec.DAL.DTO.Payments.Check;
using DAL = Renrotec.DAL.DTO.MoneyManagement;
#endregion

namespace Renrotec.MoneyManagement
{
	/// <summary>
	/// Interface for cashout manager
	/// </summary>
	public interface ICashoutManager
	{
		/// <summary>
		/// Dumps the cashout user.
		/// </summary>
		/// <param name="businessDate">The business date.</param>
		/// <param name="userId">The user id.</param>
		/// <param name="jobId">The job id.</param>
		/// <param name="clockInId">The clock in id.</param>
		/// <param name="clockOutId">clockOutId or Null Guid if we are in the middle of shift</param>
		/// <param name="resetTotals">Resets totals if true; Otherwise, calculates the new totals</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">
		/// 	<para><paramref name="businessDate"/> must be set</para>
		/// 	<para>Or</para>
		/// 	<para><paramref name="userId"/>UserId can not be Empty</para>
		/// 	<para>Or</para>
		/// 	<para><paramref name="jobId"/>JobId can not be Empty</para>
		/// 	<para>Or</para>
		/// 	<para><paramref name="clockInId"/>ClockInId can not be Empty</para>
		/// </exception>		
		Guid CashoutUser(DateTime businessDate, Guid userId, Guid jobId, Guid clockInId, Guid clockOutId, bool resetTotals = false);

		/// <summary>
		/// Dumps the cashout drawer.
		/// </summary>
		/// <param name="businessDate">The business date.</param>
		/// <param name="drawerId">The drawer id.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentException">
		/// <paramref name="businessDate"/> must be set
		/// </exception>
		Guid CashoutDrawer(DateTime businessDate, Guid requestedByUserId, Guid drawerId, bool resetTotals);
		
		/// <summary>
		/// Get Pending Cahout Totals
		/// </summary>
		/// <param name="businessDate">Date of business</param>
		/// <param name="userId">The user id.</param>
		/// <returns>DsrData</returns>
		DsrData GetPendingCashout(DateTime businessDate, Guid userId);

		/// <summary>
		/// Get Pending Cahout Totals by drawer Id
		/// </summary>
		/// <param name="businessDate">Date of business</param>
		/// <param name="drawerId">The drawer id.</param>
		/// <returns>DsrData</returns>
		DsrData GetPendingCashoutByDrawerId(DateTime businessDate, Guid drawerId);

		/// <summary>
		/// Get pending Cashout totals on a per-businessDate basis for the entire house. Exclude any logged-out users.
		/// </summary>
		/// <param name="businessDate">The businessDate</param>
		/// <returns>Cashout object</returns>
		DsrData GetPendingCashoutForEntireHouse(DateTime businessDate);

		/// <summary>
		/// Adjusts the cashout.
		/// </summary>
		/// <param name="jobId">The job id.</param>
		/// <param name="clockInId">The clock in id.</param>
		/// <param name="adjustmentReasonId">The adjustment reason id.</param>
		/// <param name="adjustedByUserId">The adjusted by user id.</param>
		/// <exception cref="ArgumentNullException">
		/// 	<para><paramref name="jobId"/>The jobId must be set</para>
		/// 	<para>Or</para>
		/// 	<para><paramref name="clockInId"/>The clockInId must be set</para>
		/// 	<para>Or</para>
		/// 	<para><paramref name="adjustmentReasonId"/>The adjustmentReasonId must be set</para>
		/// </exception>
		void AdjustCashout(Guid jobId, Guid clockInId, Guid adjustmentReasonId, Guid adjustedByUserId);

		/// <summary>
		/// Deletes the cashout.
		/// </summary>
		/// <param name="clockInId">The clock in id.</param>
		/// <param name="adjustmentReasonId">The adjustment reason id.</param>
		/// <param name="adjustedByUserId">The adjusted by user id.</param>
		/// <exception cref="ArgumentNullException">
		/// 	<para><paramref name="clockInId"/>The clockInId must be set</para>
		/// 	<para>Or</para>
		/// 	<para><paramref name="adjustmentReasonId"/>The adjustmentReasonId must be set</para>
		/// </exception>
		void DeleteCashout(Guid clockInId, Guid adjustmentReasonId, Guid adjustedByUserId);

		/// <summary>
		/// Sends the cashouts for pay period to data service.
		/// </summary>
		/// <param name="userId">The user id.</param>
		/// <param name="periodEndDateTime">The period end date time.</param>
		/// <exception cref="ArgumentNullException">
		/// 	<list type="bullet">
		/// 		<item><paramref name="userId"/>UserId can not be empty</item>
		/// 		<item><paramref name="periodEndDateTime"/>Period End Date Time must be set</item>
		/// 	</list>
		/// </exception>
		void SendCashoutsForPayPeriodToDataService(Guid userId, DateTime periodEndDateTime);

		/// <summary>
		/// Get Cashout as DsrData object
		/// </summary>
		/// <param name="cashoutId">Cashout Id.</param>
		/// <returns>Returns DsrDara of cashout</returns>
		DsrData GetCashoutById(Guid cashoutId);

		/// <summary>
		/// Get List of CashoutId For Entire House 
		/// </summary>
		/// <param name="businessDate">businessDate.</param>
		/// <returns>pending cahouts of guid and userName</returns>
		List<KeyValuePair<Guid, string>> GetCashoutIdsForEntireHouseByBusinessDate(DateTime businessDate);

        /// <summary>
        /// Get List of CashoutId for certain user
        /// </summary>
        /// <param name="businessDate">businessDate.</param>
        /// <param name="userId">UserId.</param>
        /// <returns>pending cahouts of guid and userName</returns>
        List<KeyValuePair<Guid, string>> GetCashoutIdsByBusinessDate(DateTime businessDate, Guid userId);

		/// <summary>
		/// Get List of CashoutId for certain drawer
		/// </summary>
		/// <param name="businessDate">businessDate.</param>
		/// <param name="drawerId">DrawerId.</param>
		/// <returns>pending cahouts of guid and userName</returns>
		List<KeyValuePair<Guid, string>> GetCashoutIdsForDrawerByBusinessDate(DateTime businessDate, Guid drawerId);

		/// <summary>
		/// Gets Non CashedOut Checks
		/// </summary>
		/// <param name="userId">UserId.</param>
		/// <returns>Object.</returns>
		ChecksAndUserSessions NonCashedOutChecks(Guid userId);

		/// <summary>
		/// Gets the declared tips.
		/// </summary>
		/// <param name="punch">The punch.</param>
		/// <returns>the tips</returns>
		Punch GetDeclaredTipsForClockOut(Punch punch);

		/// <summary>
		/// Gets the declared tips for clock in.
		/// </summary>
		/// <param name="punch">The punch.</param>
		/// <returns>the tip share</returns>
		Punch GetDeclaredTipsForTimeCardAdjustment(Punch punch);

		/// <summary>
		/// Updates the cashout's clock out punch id.
		/// </summary>
		/// <param name="clockOutPunchId">The clock out punch id.</param>
		/// <param name="clockInPunch">The clock in punch discovered by means external to this method call.</param>
		void UpdateCashoutsClockOutPunchId(Guid clockOutPunchId, Punch clockInPunch);

		/// <summary>
		/// Dumps the cashouts for entire house together with Draws.
		/// </summary>
		/// <param name="businessDate">businessDate should always be set</param>
		/// <param name="requestedByUserId">The requestedByUserId should always be set</param>
		/// <param name="resetTotals">Resets totals if true; Otherwise, calculates the new totals</param>
		/// <returns></returns>
		Guid CashoutEntireHouse(DateTime businessDate, Guid requestedByUserId, bool resetTotals);


		/// <summary>
		/// Returns the cashout records of the DAL type for the given business date.
		/// </summary>
		IEnumerable<DAL::Cashout> GetCashOuts(DateTime businessdate);
	}
}
