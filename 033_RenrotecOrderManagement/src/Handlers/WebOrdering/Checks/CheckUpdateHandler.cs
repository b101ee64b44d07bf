/*
 * Applies changes from web ordering to an existing check and returns the recalculated check.
 * Handle deserializes the token, fills compatibility fields and submit times, and finds the
 * session that owns the check before any validation. When the session's master check is picked up
 * on or after the next-day threshold, the session is reloaded from the vault and registered as a
 * foreign session. Edits are refused once order items have been sent. The validators then run, and
 * the check service updates the stored Check step by step, ending with session tax, master check
 * sync and a vault update.
 */
using System;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.ScheduleManagement;
using Renrotec.SessionManagement;
using Renrotec.Common.Utils;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;
using AutoMapper;
using Renrotec.CacheManagement;
using Renrotec.VaultManagement;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    public class CheckUpdateHandler : IWebOrderHandler<WebOrderingCheck>
    {
        private const string HandlerType = "checks/update";
        private readonly ICheckService _checkService;
        private readonly IOrderManager _orderManager;
        private readonly ISessionManager _sessionManager;
        private readonly IWebOrderingValidationService _webOrderingValidationService;
        private readonly ScheduleManager _scheduleManager;
        private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;

        public CheckUpdateHandler(ICheckService checkService, ISessionManager sessionManager, IOrderManager orderManager,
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
        /// < summary >
        /// Indicates if this command handler will be logged.
        /// </ summary >
        public bool IsLoggable => true;
        public bool AuditLogEnabled => true;
        /// < summary >
        /// Indicates the type of a command.
        /// </ summary >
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


            _checkService.CalculateSubmitTimes(webOrderingCheck);
            // The session is resolved before validation because the pickup test and the sent-items
            // rule below both read it.
            var userSession = _sessionManager.GetAndValidateCheckSession(webOrderingCheck);

            //Get PickupTime and check NextBusinessDate
            var dateTimeCurrent = ApplicationSettings.GetConfiguredBusinessStartDateTimeLegacy(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0));
            // The threshold is that converted time plus one day, so a converted 09:00 gives 09:00
            // on the following day.
            var nextDayDate = dateTimeCurrent.AddDays(1);

            if (userSession.MasterCheck.PickupTime != null)
            {
                var pickupDate = userSession.MasterCheck.PickupTime.Value;
                // CompareTo >= 0 includes equality, so a pickup exactly at the threshold also
                // takes the vault path. An earlier pickup, or no pickup time at all, keeps the
                // current session.
                if (pickupDate.CompareTo(nextDayDate) >= 0)
                {
                    // The session variable is replaced with the vault copy of the same SessionId
                    // for the current site. Every later step, including AddForeignSession and the
                    // sent-items rule, uses that copy.
                    userSession = VaultManager.Instance.GetVaultSession(CacheManager.Instance.CurrentSite.SiteId, userSession.SessionId);
                    _sessionManager.AddForeignSession(userSession, userSession.MasterCheck.OrderType);
                }
            }

            // Prevent updating orders when order has started being prepped.
            userSession.ThrowIf(nameof(userSession.HasSentOrderItems), s => s.HasSentOrderItems, CommonResource.webordering_check_cannot_be_modified);

            // Each validator throws on failure, and none runs until the sent-items rule has
            // passed, so a prepped order is refused before its content is checked.
            _webOrderingValidationService.ThrowIfInvalidOrderType(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidOrderItems(webOrderingCheck);
            _webOrderingValidationService.ThrowIfOutOfStock(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidAdjustments(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidGratuities(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidAreaOrLocation(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidCheckPayments(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidCombo(webOrderingCheck);
            _webOrderingValidationService.ThrowIfInvalidServer(webOrderingCheck);

            // Updates never create a check, so CheckId must have a value here or reading .Value
            // throws InvalidOperationException.
            var check = userSession.GetCheckById(webOrderingCheck.CheckId.Value);
            // The request is copied onto the session's stored Check, which the service calls below
            // then adjust in place.
            Mapper.Map(webOrderingCheck, check, c => c.DisableCache = true);

            _checkService.AttachCustomerToCheck(userSession, check);
            _checkService.UpdateLoctionByArea(check, userSession, webOrderingCheck.AreaId, webOrderingCheck.LocationId);
            _checkService.UpdateOrderItemInfo(check);
            _checkService.UpdateCheckSubmitTimes(webOrderingCheck, check);
            // Adjustments, combos and gratuities are applied before payment info and payments.
            // Session tax is recalculated only after every check change.
            _checkService.ApplyAdjustments(check);
            _checkService.ApplyCombos(userSession, check);
            _checkService.ApplyGratuities(check);
            _checkService.UpdatePaymentInfo(check, userSession.SessionId, userSession.DeviceId);
            _checkService.ApplyPayments(check, userSession.DeviceId);

            //UpdateTax
            _sessionManager.UpdateTaxForSession(userSession.SessionId, userSession.DeviceId);

            _sessionManager.UpdateSessionProperties(userSession, check, webOrderingCheck);
            _checkService.SyncMasterCheck(userSession, check);
            // The vault is written with the whole session after the master check sync, so it
            // receives the synced state.
            _checkService.UpdateVault(userSession);

            // The reply is mapped afresh from the stored Check so it carries the values the
            // services calculated.
            var returnOrderCheck = Mapper.Map<WebOrderingCheck>(check, c => c.DisableCache = true);

            // Update JsonConvert dependent compatibility fields
            _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(returnOrderCheck);

            return returnOrderCheck;
        }

        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
    }
}
