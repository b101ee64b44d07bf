/*
 * Handles the "checks/addadjustments" web-ordering request by adding discounts or other
 * adjustments to one check and returning them after recalculation. Handle deserializes the
 * request, runs each incoming adjustment through the compatibility manager, and has the validation
 * service check the request. It then loads the check's session and checks each adjustment against
 * the check's order items and the configured adjustment reasons. Valid adjustments are mapped to
 * OrderAdjustment and attached either to the check or to a single order item. The check service
 * then recalculates the check, and the result is copied onto the session's master check, the vault
 * and tax are updated, added-messages are sent, and the new adjustments are read back from the
 * check for the response.
 */
using AutoMapper;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    public class CheckAddAdjustmentsHandler : IWebOrderHandler<WebOrderingAddAdjustmentsResponse>
    {
        private const string HandlerType = "checks/addadjustments";
        private readonly OrderEntryConfiguration _orderEntryConfiguration;
        private readonly ISessionManager _sessionManager;
        private readonly ICheckService _checkService;
        private readonly IWebOrderingValidationService _webOrderingValidationService;
        private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;

        public CheckAddAdjustmentsHandler(OrderEntryConfiguration orderEntryConfiguration, ISessionManager sessionManager, 
            ICheckService checkService, IWebOrderingValidationService webOrderingValidationService, IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
        {
            // Every dependency is required; ThrowIfNull rejects a null argument here rather than
            // failing later inside Handle.
            _orderEntryConfiguration = orderEntryConfiguration.ThrowIfNull(nameof(orderEntryConfiguration));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _webOrderingValidationService = webOrderingValidationService.ThrowIfNull(nameof(webOrderingValidationService));
            _webOrderingCompatibilityManager = webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager));
        }

        /// <summary>
        /// Both logging flags are on for this handler, so adjustment requests are logged and
        /// audited.
        /// </summary>
        public bool IsLoggable
        {
            get { return true; }
        }

        public bool AuditLogEnabled
        {
            get { return true; }
        }

        public string Type
        {
            get { return HandlerType; }
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            // Case-sensitive comparison, so only the exact string "checks/addadjustments" routes
            // here.
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WebOrderingAddAdjustmentsResponse Handle(JToken token)
        {
            // get request data
            WebOrderingAddAdjustmentsRequest addAdjustmentsRequest = token?.ToObject<WebOrderingAddAdjustmentsRequest>();

            // The compatibility manager updates each adjustment before the validation service sees
            // the request, so validation works on the updated values.
            addAdjustmentsRequest.Adjustments.ToList().ForEach(woa => _webOrderingCompatibilityManager.UpdateAdjustment(woa));
            _webOrderingValidationService.ThrowIfInvalidAdjustments(addAdjustmentsRequest);

            // get check
            UserSession userSession = _sessionManager.GetAndValidateCheckSession(addAdjustmentsRequest.CheckId);
            // A check with nothing left to pay cannot take adjustments. For example, a fully paid
            // check with a balance due of 0.00 is rejected before anything is changed.
            if (userSession.BalanceDue() == decimal.Zero)
            {
                throw new InvalidOperationException(CommonResource.webordering_adjustment_not_applicable);            
            }
            // All validation that follows runs before any adjustment is added, so a request that
            // fails leaves the check unchanged.
            Check check = userSession.GetCheckById(addAdjustmentsRequest.CheckId);

            // validate request
            ThrowIfInvalidAdjustments(check, addAdjustmentsRequest.Adjustments);

            // convert to full Adjustment
            OrderAdjustment[] adjustments =
                addAdjustmentsRequest.Adjustments.Select(adjustment =>
                        Mapper.Map<OrderAdjustment>(adjustment, o => o.DisableCache = true))
                    .ToArray();

            // apply adjustments
            AddCheckAdjustments(check, adjustments);
            // Check-level adjustments are added before item-level ones; each adjustment goes to
            // exactly one of the two lists, depending on whether its OrderItemId is null.
            AddOrderItemAdjustments(check, adjustments);

            // update check
            _checkService.ApplyAdjustments(check);
            // Adjustments are applied before totals are recomputed, so the totals include the new
            // amounts. Mapping onto MasterCheck comes after both, and UpdateVault depends on that
            // updated master check.
            _checkService.UpdateCheckTotals(check);
            Mapper.Map(check, userSession.MasterCheck, o => o.DisableCache = true);
            // since master check has been changed, update the payment subtotals
            _checkService.UpdateVault(userSession);

            // The IDs are captured now so the response can later select only this request's
            // adjustments from everything on the check.
            var adjustmentIds = adjustments.Select(adjustment => adjustment.AdjustmentId).ToArray();

            // finalize tax calculation
            _sessionManager.UpdateTaxForSession(userSession.SessionId,userSession.DeviceId);

            // Requires the site's DeviceId to have a value, since .Value is read directly.
            // Check-level adjustments have no order item, so they are reported with Guid.Empty
            // through GetValueOrDefault.
            _sessionManager.SendOrderItemAdjustmentAddedMessages(userSession, _orderEntryConfiguration.Site.DeviceId.Value, adjustments.Select(adj => adj.OrderItemId.GetValueOrDefault()), adjustments.ToList(), check.CheckId);
        
            // Collects item-level and check-level adjustments and treats null lists as empty. It
            // keeps only IDs from this request, so adjustments already on the check are not
            // returned. Reading them back after the service calls means the response reflects the
            // check as recalculated.
            List<WebOrderingAdjustment> updatedAdjustments = check.OrderItems.SelectMany(orderItem => orderItem.OrderItemAdjustments ?? new List<OrderAdjustment>()).Concat(check.CheckAdjustments ?? new List<OrderAdjustment>())
                .Where(adjustment => adjustmentIds.Contains(adjustment.AdjustmentId)).Select(adjustment =>
                    Mapper.Map<WebOrderingAdjustment>(adjustment, o => o.DisableCache = true)).ToList();

            // The compatibility manager processes the outgoing adjustments as well, the same way
            // it processed the incoming ones.
            updatedAdjustments.ForEach(woa => _webOrderingCompatibilityManager.UpdateAdjustment(woa));

            return new WebOrderingAddAdjustmentsResponse()
            {
                CheckId = check.CheckId,
                Adjustments = updatedAdjustments.ToArray()
            };
        }

        /// <summary>
        /// The non-generic interface call forwards to the typed Handle, so both entry points behave
        /// the same way.
        /// </summary>
        object IWebOrderHandler.Handle(JToken token)
        {
            return this.Handle(token);
        }

        /// <summary>
        /// The first invalid adjustment throws, and no later adjustments are checked. The checks
        /// run in order: the order item exists on the check, the reason exists in configuration, an
        /// amount is given only when the reason allows one, and the reason is not a program
        /// adjustment.
        /// </summary>
        private void ThrowIfInvalidAdjustments(Check check, WebOrderingAdjustment[] adjustments)
        {
            var orderItemIds = check.OrderItems.Select(orderItem => orderItem.OrderItemId).ToArray();

            foreach (var adjustment in adjustments)
            {
                // A null OrderItemId marks a check-level adjustment and skips this check. The "??
                // Guid.Empty" only makes the nullable value fit Contains, because null was already
                // ruled out.
                if (adjustment.OrderItemId != null && !orderItemIds.Contains(adjustment.OrderItemId ?? Guid.Empty))
                {
                    throw new InvalidOperationException(CommonResource.webordering_invalid_order_item_adjustment);
                }

                if (!_orderEntryConfiguration.Definitions.AdjustmentReasons.ContainsKey(adjustment.AdjustmentReasonId))
                {
                    throw new InvalidOperationException(CommonResource.webordering_invalid_adjustment_reason);
                }

                var adjustmentReason = _orderEntryConfiguration.Definitions.AdjustmentReasons[adjustment.AdjustmentReasonId];
                if (!adjustmentReason.AllowUserDefinableAmount && (adjustment.AdjustmentAmount != null))
                {
                    throw new InvalidOperationException(CommonResource.webordering_invalid_adjustment_amount);
                }

                // Program-adjustment reasons exist in configuration but are rejected with
                // NotSupportedException rather than InvalidOperationException.
                if (adjustmentReason.IsProgramAdjustment)
                {
                    throw new NotSupportedException(CommonResource.webordering_invalid_adjustment_reason);
                }
            }
        }

        /// <summary>
        /// Adjustments without an OrderItemId belong to the whole check. The early return leaves a
        /// null CheckAdjustments list null when there are none to add.
        /// </summary>
        private void AddCheckAdjustments(Check check, OrderAdjustment[] adjustments)
        {
            OrderAdjustment[] checkAdjustments = adjustments.Where(adjustment => adjustment.OrderItemId == null).ToArray();
            if (!checkAdjustments.Any())
            {
                return;
            }

            if (check.CheckAdjustments == null)
            {
                check.CheckAdjustments = new List<OrderAdjustment>();
            }

            check.CheckAdjustments.AddRange(checkAdjustments);
        }

        /// <summary>
        /// Validation has already confirmed that every non-null OrderItemId is on this check, so
        /// each item-level adjustment finds its item here. The list on an item is created only when
        /// that item receives adjustments.
        /// </summary>
        private void AddOrderItemAdjustments(Check check, OrderAdjustment[] adjustments)
        {
            foreach (var orderItem in check.OrderItems)
            {
                var orderItemAdjustments = adjustments.Where(adjustment => adjustment?.OrderItemId == orderItem.OrderItemId).ToList();

                if (orderItemAdjustments.Any())
                {
                    if (orderItem.OrderItemAdjustments == null)
                    {
                        orderItem.OrderItemAdjustments = new List<OrderAdjustment>();
                    }
                    orderItem.OrderItemAdjustments.AddRange(orderItemAdjustments);
                }
            }
        }

        /// <summary>
        /// This handler needs request data, so the parameterless entry point is not supported.
        /// </summary>
        public WOAPIResponse Handle()
        {
            throw new NotSupportedException();
        }
    }
}
