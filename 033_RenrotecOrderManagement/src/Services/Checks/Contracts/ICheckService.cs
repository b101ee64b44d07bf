/*
 * Declares the steps that turn a WebOrderingCheck into a Check and keep it current: copying items,
 * applying adjustments, combos, gratuities and payments, attaching a customer, accruing rewards,
 * setting submit times and totals, and syncing into the session, scheduler and vault. It also
 * offers lookups for web ordering defaults, site volume time, unassigned locations and dispatch
 * state. The interface fixes no call order between these steps.
 */
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Data.WebOrdering;
using System;

namespace Renrotec.OrderManagement.Services.Checks.Contracts
{
    public interface ICheckService
    {
        
        void AddItemsToCheck(WebOrderingCheck webOrderingCheck, Check check);

        void ApplyAdjustments(Check check);

        void ApplyCombos(UserSession userSession, Check check);

        void ApplyGratuities(Check check);

        /// <summary>
        /// Unlike the other Apply members, payments also need the device id.
        /// </summary>
        void ApplyPayments(Check check, Guid deviceId);

        /// <summary>
        /// NOTE: Only applies to Program Account. In the future, this may be refactored.
        /// 
        /// Accrues adjustments for Program Account.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="check"></param>
        void RedeemProgramAdjustmentByCustomerId(UserSession session, Check check);

        void AttachCustomerToCheck(UserSession userSession, Check check);

        void AccrueRewards(UserSession userSession, Check check);

        void CalculateSubmitTimes(WebOrderingCheck check);

        void UpdateCheckSubmitTimes(WebOrderingCheck webOrderingCheck, Check check);

        void UpdateCheckTotals(Check check);

        void UpdateOrderItemSentForPrepOn(Check check);

        void UpdateOrderItemInfo(Check check);

        /// <summary>
        /// Needs session and device ids in addition to the check.
        /// </summary>
        void UpdatePaymentInfo(Check check, Guid sessionId, Guid deviceId);

        /// <summary>
        /// Returns a decimal instead of throwing, despite the Validate prefix.
        /// </summary>
        decimal ValidatePaymentsNotApplied(Check check);

        void UpdateLoctionByArea(Check check, UserSession userSession, Guid areaId, Guid locationId);

        Location GetUnassignedLocationByAreaId(Guid areaId);

        void SyncMasterCheck(UserSession userSession, Check check);

        void UpdateScheduler(UserSession userSession);

        void UpdateVault(UserSession userSession);

        Guid GetDefaultWebOrderingAreaId();
        Guid GetWebOrderingMenuId();

        /// <summary>
        /// resturns pick up offset in minutes for the site
        /// </summary>
        /// <returns>pickup offset in minutes </returns>
        int GetSiteVolumeTime();

        bool CheckInDispatchArea(Guid locationId);

        void UpdateCheckForDispatchProperties(WebOrderingCheck check);

        void UpdateArrivalStatus(Check check, WebOrderingCheck woCheck);

        void CheckDispatched(Check check);

        /// <summary>
        /// Takes no input; the checks are gathered from user sessions.
        /// </summary>
        System.Collections.Generic.List<Check> GetChecksForDispatchFromUserSessions();

        /// <summary>
        /// Spells out DAL.DTO.Payments.Check, the same Check type the other members use through the
        /// using directive.
        /// </summary>
        DAL.DTO.Payments.Check GetCheckById(Guid checkId);
    }
}
