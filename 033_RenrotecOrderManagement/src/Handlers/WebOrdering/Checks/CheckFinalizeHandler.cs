/*
 * Handles the "checks/finalize" web ordering request. It finds the session that is not yet
 * finalized, by check id when one is given and otherwise by check number. It refuses to finalize
 * unless the balance is exactly zero, every regular menu item and ticket on each check has been
 * sent for prep, and the session has no deposit. Only after all of these checks pass does it
 * finalize the session through the order manager. It then maps every check in the session to a
 * WebOrderingCheck, lets the compatibility manager adjust each one, and returns them.
 */
using CyvoFen.Framework.Core.Extensions;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Renrotec.Common.Session;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    public class CheckFinalizeHandler : IWebOrderHandler<WebOrderingCheck[]>
    {
        #region Variables
        private const string HandlerType = "checks/finalize";
        private readonly ICheckService _checkService;
        private readonly ISessionManager _sessionManager;
        private readonly IWebOrderingValidationService _webOrderingValidationService;
        private readonly IOrderManager _orderManager;
        private readonly ICacheManager _cacheManager;
        private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;
        #endregion

        public CheckFinalizeHandler(ICheckService checkService, ISessionManager sessionManager, IWebOrderingValidationService webOrderingValidationService,
                                    IOrderManager orderManager, ICacheManager cacheManager, IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
        {
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _webOrderingValidationService = webOrderingValidationService.ThrowIfNull(nameof(webOrderingValidationService));
            _orderManager = orderManager.ThrowIfNull(nameof(orderManager));
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
            _webOrderingCompatibilityManager = webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager));
        }

        #region Interface Implementation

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

        /// <summary>
        /// A web ordering call to finalize a check from the POS.
        /// 
        /// JTokens:
        /// checkNumber
        /// checkId
        /// 
        /// Response:
        /// WebOrderingCheck array
        /// </summary>
        public WebOrderingCheck[] Handle(JToken token)
        {
            var webOrderingCheck = token?.ToObject<WebOrderingCheck>();
            
            UserSession session;
            // A number or a non-empty id is required, and Guid.Empty counts as missing: CheckId
            // Guid.Empty with CheckNumber 12 passes here and goes to the number lookup.
            if (webOrderingCheck.CheckNumber == null && (webOrderingCheck.CheckId == null || webOrderingCheck.CheckId == Guid.Empty))
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_check);
            }
            // The id wins over the number. Passing includeFinalizedSessions false means an already
            // finalized session is not found, so the null test below reports an invalid check.
            if (webOrderingCheck.CheckId != null && webOrderingCheck.CheckId != Guid.Empty)
            {
                session = _sessionManager.GetAndValidateCheckSession(webOrderingCheck.CheckId.Value, includeFinalizedSessions: false);
            }
            else
            {
                session = _sessionManager.GetAndValidateCheckSession(webOrderingCheck.CheckNumber.Value, includeFinalizedSessions: false);
            }
            if (session == null)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_check);
            }
            // Any non-zero balance blocks finalizing, whether 0.01 is still owed or 0.50 was
            // overpaid.
            if (session.BalanceDue() != decimal.Zero)
            {
                throw new InvalidOperationException(CommonResource.webordering_existing_balance);
            }

            foreach (var check in session.Checks)
            {
                // SentForPrepOn is refreshed before the test below reads it.
                _checkService.UpdateOrderItemSentForPrepOn(check);
                
                // Only regular menu items and tickets have to reach the kitchen, and other item
                // types are ignored. One unsent item on any check stops the whole request before
                // the session is closed.
                var webOrderCheckItems = check.OrderItems.Where(oi => oi.MenuItemType == MenuItemType.RegularMenuItem || oi.MenuItemType == MenuItemType.Ticket);
                if (webOrderCheckItems.Any(oi => oi.SentForPrepOn == null))
                {
                    throw new InvalidOperationException(CommonResource.webordering_existing_order_item_not_sent_to_kitchen);
                }
            }
            // The deposit test reads the user session again from the session manager by SessionId.
            // Either the deposit flag or a non-zero deposit total blocks finalizing.
            if (_sessionManager.GetUserSession(session.SessionId).HasDepositOnCheck || _sessionManager.GetUserSession(session.SessionId).DepositPaymentTotal != decimal.Zero)
            {
                throw new InvalidOperationException(CommonResource.webordering_cannot_finalize_with_deposit_on_check);
            }

            // The true or false result is not used, and failures arrive as the
            // InvalidOperationException thrown by the helper.
            CloseSessionForDeviceBySessionId(session.DeviceId, session.SessionId);

            // Mapping runs after finalizing, so the response shows the checks as they are once the
            // session has been closed.
            var webOrderingChecks = Mapper.Map<List<Renrotec.DAL.DTO.Payments.Check>, List<WebOrderingCheck>>(session.Checks.ToList(), opt => opt.DisableCache = true);

            webOrderingChecks.ForEach(woc => _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(woc));

            return webOrderingChecks.ToArray();
        }

        /// <summary>
        /// The defaults clear the existing order and do not allow finalizing with a balance due,
        /// and the only caller uses those defaults. Guid.Empty is passed as the third argument.
        /// </summary>
        private bool CloseSessionForDeviceBySessionId(Guid deviceId, Guid sessionId, bool clearExistingOrder = true, bool finalizeWithBalanceDue = false)
        {
            var isFinalized = false;
            try
            {
                isFinalized = _orderManager.FinalizeActiveSessionBySessionIdAsync(sessionId, deviceId, Guid.Empty, clearExistingOrder: clearExistingOrder, finalizeWithBalanceDue: finalizeWithBalanceDue);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as InvalidOperationException carrying only the message
                // text, so the original exception type and stack trace are dropped.
                throw new InvalidOperationException(ex.Message);
            }
            return isFinalized;
        }

        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
        #endregion
    }
}
