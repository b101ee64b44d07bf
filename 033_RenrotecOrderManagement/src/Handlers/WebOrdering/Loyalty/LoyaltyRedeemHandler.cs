/*
 * Redeems one loyalty program against chosen items of a check. Handle(JToken) rejects a null
 * request or an empty customer id, then finds the check through its session. It confirms the
 * program both qualifies through the qualifier engine and exists in the configured definitions,
 * and requires every named item to be one of the program's qualifying items. Then, in order, it
 * builds an adjustment, has the order manager redeem the items with it, recomputes the check's
 * totals, syncs the master check and updates the session's tax. It returns the request with the
 * redeemed amount read back from the adjustment.
 */
using System;
using System.Linq;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Loyalty
{
    /// <summary>
    /// Handles "loyalty/redeem": redeems one program of the customer against chosen items of a
    /// check (found by its number), then recalculates the check; returns the amount redeemed.
    /// </summary>
    public class LoyaltyRedeemHandler : IWebOrderHandler<WebOrderingLoyaltyRedemption>
    {
        private const string HandlerType = "loyalty/redeem";
        private readonly OrderEntryConfiguration _orderEntryConfiguration;
        private readonly ISessionManager _sessionManager;
        private readonly IOrderManager _orderManager;
        private readonly ICheckService _checkService;
        private readonly IQualifierEngine _qualifierEngine;

        public LoyaltyRedeemHandler(OrderEntryConfiguration orderEntryConfiguration, ISessionManager sessionManager,
            IOrderManager orderManager, ICheckService checkService, IQualifierEngine qualifierEngine)
        {
            _orderEntryConfiguration = orderEntryConfiguration.ThrowIfNull(nameof(orderEntryConfiguration));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _orderManager = orderManager.ThrowIfNull(nameof(orderManager));
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _qualifierEngine = qualifierEngine.ThrowIfNull(nameof(qualifierEngine));
        }

        public bool IsLoggable => true;
        public bool AuditLogEnabled => true;
        public string Type => HandlerType;

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WebOrderingLoyaltyRedemption Handle(JToken token)
        {
            var redemption = token?.ToObject<WebOrderingLoyaltyRedemption>();
            redemption.ThrowIfNull(CommonResource.webordering_invalid_loyalty_redemption);
            if (redemption.CustomerId == Guid.Empty)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_customerid);
            }

            var userSession = _sessionManager.GetAndValidateCheckSession(redemption.CheckNumber);
            // First throws InvalidOperationException when the session holds no check with this
            // number.
            var check = userSession.Checks.First(c => c.CheckNumber == redemption.CheckNumber);

            // The program must be currently available for the check's items and also defined in
            // configuration. The definition supplies the adjustment reason below.
            var program = _qualifierEngine.GetAvailableProgramsForOrderItems(check.OrderItems).FirstOrDefault(p => p.ProgramId == redemption.ProgramId);
            if (program == null || !_orderEntryConfiguration.Definitions.Programs.ContainsKey(redemption.ProgramId))
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_loyalty_program);
            }

            // Every item named must qualify for the program.
            var orderItemIds = redemption.OrderItemIds ?? new Guid[0];
            // Rejects an empty list and any id outside the qualifying ids. For example, ids {A, B}
            // against qualifying {A, C} fail because B survives Except. Duplicate ids pass the
            // check and are forwarded as given.
            if (!orderItemIds.Any() || orderItemIds.Except(program.QualifyingOrderItemIds).Any())
            {
                throw new InvalidOperationException(CommonResource.webordering_no_qualifying_order_item);
            }

            // AdjustmentAmount and Quantity are not set here. They are read back from this same
            // object after the redeem call. AdjustedOn uses local time.
            var adjustment = new OrderAdjustment
            {
                AdjustmentId = Guid.NewGuid(),
                CheckId = check.CheckId,
                ProgramId = redemption.ProgramId,
                AdjustmentReasonId = _orderEntryConfiguration.Definitions.Programs[redemption.ProgramId].AdjustmentReasonId,
                AdjustedOn = DateTime.Now
            };

            // Item ids go as nullable Guids. The device is the site's, read with .Value, so a site
            // without a device id throws before redemption.
            _orderManager.RedeemOrderItemsAsComboProgramAdjustmentByCustomerId(userSession, Guid.Empty, _orderEntryConfiguration.Site.DeviceId.Value,
                adjustment, orderItemIds.Select(id => (Guid?)id).ToList(), redemption.CustomerId);

            // Runs after the redemption changes the check: totals first, then the master check
            // sync, then tax for the whole session.
            _checkService.UpdateCheckTotals(check);
            _checkService.SyncMasterCheck(userSession, check);
            _sessionManager.UpdateTaxForSession(userSession.SessionId, userSession.DeviceId);

            // Prefers the amount. When it is null, Quantity is returned instead, so RedeemedAmount
            // may hold a count rather than money.
            redemption.RedeemedAmount = adjustment.AdjustmentAmount ?? adjustment.Quantity;
            return redemption;
        }

        object IWebOrderHandler.Handle(JToken token) => Handle(token);
    }
}
