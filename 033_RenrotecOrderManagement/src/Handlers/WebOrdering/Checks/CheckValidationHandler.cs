/*
 * Validates and prices a web-ordering check sent with the request type "checks/validate".
 * Handle(JToken) converts the token to a check and applies the compatibility update. It then runs
 * a fixed series of validators, maps the check to a Check DTO, applies the check service's pricing
 * steps, and maps the result back. The returned check carries the computed balance, with CheckId
 * empty and CheckNumber zero.
 */
using AutoMapper;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common;
using Renrotec.OrderManagement.Data.WebOrdering;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;
using System;
using System.Reactive.Disposables;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    public class CheckValidationHandler : IWebOrderHandler<WebOrderingCheck>, IWebOrderHandler, IDisposable
    {
        /// <summary>
        /// CanHandle compares this against the request type with an exact, case-sensitive,
        /// culture-invariant comparison.
        /// </summary>
        const string HandlerType = "checks/validate";

        readonly ICheckService _checkService;
        readonly Renrotec.CacheManagement.ICacheManager _cacheManager;
        readonly ISessionManager _sessionManager;
        readonly IWebOrderingValidationService _webOrderingValidationService;
        readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;
        SerialDisposable _subscription;

        private bool disposedValue;

        public CheckValidationHandler(Renrotec.CacheManagement.ICacheManager cacheManager, ICheckService checkService, ISessionManager sessionManager, IWebOrderingValidationService webOrderingValidationService, IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
        {
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _webOrderingValidationService = webOrderingValidationService.ThrowIfNull(nameof(webOrderingValidationService));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _webOrderingCompatibilityManager = webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager));
            _subscription = new SerialDisposable();
        }

        public bool IsLoggable => false;

        public bool AuditLogEnabled => false;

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
            // A null token produces a null check, which is passed straight on to the compatibility
            // manager and the validators.
            WebOrderingCheck check = token?.ToObject<WebOrderingCheck>();
            // This runs before validation so the validators see the adjusted data. It runs again
            // on the result before returning.
            _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(check);
            // Validators run in this order. An exception from any one of them propagates and stops
            // the remaining checks and all pricing.
            _webOrderingValidationService.ThrowIfInvalidOrderType(check);
            _webOrderingValidationService.ThrowIfInvalidOrderItems(check);
            _webOrderingValidationService.ThrowIfOutOfStock(check);
            _webOrderingValidationService.ThrowIfInvalidAdjustments(check);
            _webOrderingValidationService.ThrowIfInvalidGratuities(check);
            _webOrderingValidationService.ThrowIfInvalidAreaOrLocation(check);
            _webOrderingValidationService.ThrowIfInvalidCombo(check);
            _webOrderingValidationService.ThrowIfInvalidServer(check);
            _webOrderingValidationService.ThrowIfInvalidCheckPayments(check, false);

            // With DisableCache set, AutoMapper does not reuse destination objects already created
            // for the same source during this map.
            Check checkDto = Mapper.Map<Check>(check, opts => opts.DisableCache = true);
            // Pricing steps run in this order, with totals computed last so they include the
            // location, item, submit-time, adjustment, combo and gratuity changes. Each call that
            // takes a session receives a new UserSession.
            _checkService.UpdateLoctionByArea(checkDto, new UserSession(), check.AreaId, check.LocationId);
            _checkService.UpdateOrderItemInfo(checkDto);
            _checkService.UpdateCheckSubmitTimes(check, checkDto);
            _checkService.ApplyAdjustments(checkDto);
            _checkService.ApplyCombos(new UserSession(), checkDto);
            _checkService.ApplyGratuities(checkDto);
            _checkService.UpdateCheckTotals(checkDto);

            WebOrderingCheck validatedCheck = Mapper.Map<WebOrderingCheck>(checkDto, opts => opts.DisableCache = true);

            // Balance comes from ValidatePaymentsNotApplied on the priced DTO and replaces
            // whatever value the mapping produced.
            validatedCheck.Balance = _checkService.ValidatePaymentsNotApplied(checkDto);
            // Id and number are cleared so the response carries no identity of a stored check.
            validatedCheck.CheckId = Guid.Empty;
            validatedCheck.CheckNumber = 0;

            _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(validatedCheck);
            return validatedCheck;
        }

        /// <summary>
        /// The non-generic interface method forwards to the typed Handle and returns its result as
        /// object.
        /// </summary>
        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }

        #region IDisposable Support

        /// <summary>
        /// disposedValue makes repeated calls do nothing. When disposing is false, the method only
        /// marks the handler as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Disposes the SerialDisposable's current subscription, if any, and clears it.
                    _subscription.Disposable?.Dispose();
                    _subscription.Disposable = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
