/*
 * Accepts a check from web ordering, validates it, and creates a new session and check for it when
 * it has no id. It then applies the request to the server-side check and returns the recalculated
 * result. Handle deserializes the token, fills compatibility fields and submit times, and runs a
 * chain of validators that each throw on failure before any session state is touched. The incoming
 * data is mapped onto the stored Check, which the check service updates step by step. The session
 * tax, master check and scheduler are refreshed afterwards, and the updated Check is mapped back
 * into a fresh WebOrderingCheck for the reply.
 */
using System;
using AutoMapper;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.ScheduleManagement;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    public class CheckSubmitHandler : IWebOrderHandler<WebOrderingCheck>
    {
        /// <summary>
        /// Request type this handler answers, and CanHandle compares it case-sensitively with the
        /// request's Type.
        /// </summary>
        private const string HandlerType = "checks/submit";
        private readonly ICheckService _checkService;
        private readonly ISessionManager _sessionManager;
        private readonly IOrderManager _orderManager;
        private readonly IWebOrderingValidationService _webOrderingValidationService;
        private readonly ScheduleManager _scheduleManager;
        private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;

        public CheckSubmitHandler(ICheckService checkService, IOrderManager orderManager, ISessionManager sessionManager, 
            IWebOrderingValidationService webOrderingValidationService, ScheduleManager scheduleManager,
            IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
        {
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _orderManager = orderManager.ThrowIfNull(nameof(orderManager));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _webOrderingValidationService = webOrderingValidationService.ThrowIfNull(nameof(webOrderingValidationService));
            _scheduleManager = scheduleManager.ThrowIfNull(nameof(scheduleManager));
            _webOrderingCompatibilityManager = webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager));

        }

        /// <summary>
        /// Indicates if this command handler will be logged.
        /// </summary>
        public bool IsLoggable => true;
        public bool AuditLogEnabled => true;
        /// <summary>
        /// Indicates the type of a command.
        /// </summary>
        public string Type => HandlerType;

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WebOrderingCheck Handle(JToken token)
        {
            var webOrderingCheck = token?.ToObject<WebOrderingCheck>();

            // Update JsonConvert dependent compatibility fields
            _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(webOrderingCheck);


            // Submit times are calculated on the request object before any validator runs, so
            // validation sees the check with those times already set.
            _checkService.CalculateSubmitTimes(webOrderingCheck);
            // Validators run in this order and the first failure throws, so no session or check is
            // created or changed for a rejected request.
            _webOrderingValidationService.ThrowIfInvalidOrderType(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidOrderItems(webOrderingCheck);
            _webOrderingValidationService.ThrowIfOutOfStock(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidAdjustments(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidGratuities(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidAreaOrLocation(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidCheckPayments(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidCombo(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidServer(webOrderingCheck);

            // A missing id and Guid.Empty both mean a new order.
            if (!webOrderingCheck.CheckId.HasValue || webOrderingCheck.CheckId == Guid.Empty)
            {
                CreateNewWebOrder(webOrderingCheck);
            }

            // For a new order, CheckId now holds the id of the check just added to the new
            // session, so the session lookup and GetCheckById resolve that check.
            var userSession = _sessionManager.GetAndValidateCheckSession(webOrderingCheck);
            var check = userSession.GetCheckById(webOrderingCheck.CheckId.Value);

            // Copies the request onto the stored Check in place, so the service calls below work
            // on the session's own object.
            Mapper.Map(webOrderingCheck, check, c => c.DisableCache = true);

            _checkService.AttachCustomerToCheck(userSession, check);
            _checkService.UpdateLoctionByArea(check, userSession, webOrderingCheck.AreaId, webOrderingCheck.LocationId);
            _checkService.UpdateOrderItemInfo(check);
            _checkService.UpdateCheckSubmitTimes(webOrderingCheck, check);
            // Adjustments, combos and gratuities are applied before program redemption, payment
            // info and payments. Session tax is recalculated only after every check change.
            _checkService.ApplyAdjustments(check);
            _checkService.ApplyCombos(userSession, check);
            _checkService.ApplyGratuities(check);
            _checkService.RedeemProgramAdjustmentByCustomerId(userSession, check);
            _checkService.UpdatePaymentInfo(check, userSession.SessionId, userSession.DeviceId);
            _checkService.ApplyPayments(check, userSession.DeviceId);

            //UpdateTax
            _sessionManager.UpdateTaxForSession(userSession.SessionId, userSession.DeviceId);

            // Session properties and the master check are synced from the updated check, and the
            // scheduler is updated last with the whole session.
            _sessionManager.UpdateSessionProperties(userSession, check, webOrderingCheck);
            _checkService.SyncMasterCheck(userSession, check);

            _checkService.UpdateScheduler(userSession);

            // The reply is a new mapping from the stored Check, not the request object, so it
            // shows the values the services calculated.
            var returnOrderCheck =  Mapper.Map<WebOrderingCheck>(check, c => c.DisableCache = true);

            // Update JsonConvert dependent compatibility fields
            _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(returnOrderCheck);

            return returnOrderCheck;
        }
        /// <summary>
        /// Registers a server device and opens a user session for it with Guid.Empty, an empty list
        /// and the current business date. It then places a check mapped from the request into that
        /// session.
        /// </summary>
        private void CreateNewWebOrder(WebOrderingCheck webOrderingCheck)
        {
            // Id and number are cleared before mapping so the new Check takes neither from the
            // request.
            webOrderingCheck.CheckId = null;
            webOrderingCheck.CheckNumber = null;
            var deviceId = _orderManager.RegisterServerDevice();
            var sessionId = _sessionManager.CreateUserSession(deviceId, Guid.Empty, new List<Guid>(), ApplicationSettings.GetCurrentBusinessDate());
            var session = _sessionManager.GetUserSession(sessionId);
            var check = Mapper.Map<Check>(webOrderingCheck);

            session.Checks.Add(check);
            // The session's created-check counter grows by one for this check.
            session.CheckCreatedCount++;

            webOrderingCheck.CheckId = check.CheckId;
            // TransactionId takes the new check's number, or 0 when it has none, so a check
            // numbered 42 gives 42.
            session.TransactionId = (check.CheckNumber.HasValue ? check.CheckNumber.Value : 0);
        }
        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
    }
}
