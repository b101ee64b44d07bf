/*
 * Handles the "checks/dispatched" web ordering request. Handle(JToken) reads the payload as a
 * WebOrderingCheck and requires a check number. It then finds the session that holds that check
 * through the session manager and hands the matching check to the check service to mark it
 * dispatched. CanHandle picks this handler by exact request type, and the non-generic interface
 * member forwards to the typed Handle.
 */
using CyvoFen.Framework.Core.Extensions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;
using Newtonsoft.Json.Linq;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    public class CheckDispatchedHandler : IWebOrderHandler
    {
        #region Variables
        /// <summary>
        /// CanHandle compares this with the request type using the invariant culture, so the match
        /// is case-sensitive and must be exact.
        /// </summary>
        private const string HandlerType = "checks/dispatched";
        private readonly ICheckService _checkService;
        private readonly ISessionManager _sessionManager;
        #endregion

        public CheckDispatchedHandler(ICheckService checkService, ISessionManager sessionManager)
        {
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
        }

        #region Interface Implementation
        /// <summary>
        /// Dispatch requests are kept out of both the request log and the audit log, while the
        /// arrival and finalize handlers return true for both.
        /// </summary>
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

        public WOAPIResponse Handle(JToken token)
        {
            var webOrderingCheck = token?.ToObject<WebOrderingCheck>();
            // The null-conditional steps turn a missing token or payload into a null check number,
            // which the HasValue test below rejects with the invalid-check message.
            var checkNumber = webOrderingCheck?.CheckNumber;
            var response = new WOAPIResponse();
            try
            {
                if (!checkNumber.HasValue)
                {
                    throw new InvalidOperationException(CommonResource.webordering_invalid_check);
                }
                var userSession = _sessionManager.GetAndValidateCheckSession(checkNumber.Value);
                if (userSession != null)
                {
                    var check = userSession.GetCheckByNumber(checkNumber);
                    // If the session exists but none of its checks has this number, nothing is
                    // dispatched and no exception is thrown, so isSuccess keeps its initial value.
                    if (check != null)
                    {
                        _checkService.CheckDispatched(check);
                        response.isSuccess = true;
                    }
                }
                else
                {
                    throw new InvalidOperationException(CommonResource.webordering_invalid_check);
                }
            }
            catch (Exception ex)
            {
                // These fields are set on the local response, but the exception is rethrown, so on
                // failure the caller gets the exception and not this response.
                response.isSuccess = false;
                response.Message = ex.Message;
                throw;
            }
            return response;
        }

        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
        #endregion
    }
}
