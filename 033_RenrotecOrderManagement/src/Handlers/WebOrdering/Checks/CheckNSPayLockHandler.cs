/*
 * Asks the session manager to lock a web check's session for the NSPay device named in the
 * request, and reports whether the lock was granted. The check is read from JSON and resolved to
 * its session first. The device id is then required before the lock request is sent.
 */
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.SessionManagement;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    /// <summary>
    /// Locks the check's session to the NSPay device, for "checks/nspaylock".
    /// </summary>
    public class CheckNSPayLockHandler : IWebOrderHandler<WebOrderingNSPayLockResponse>
    {
        private const string HandlerType = "checks/nspaylock";
        private readonly ISessionManager _sessionManager;

        public CheckNSPayLockHandler(ISessionManager sessionManager)
        {
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
        }

        public bool IsLoggable => true;

        public bool AuditLogEnabled => false;

        public string Type => HandlerType;

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public WebOrderingNSPayLockResponse Handle(JToken token)
        {
            var webOrderingCheck = token?.ToObject<WebOrderingCheck>();
            // Validation comes before the device id is read, so a bad check fails here even if its
            // device id is also missing.
            var userSession = _sessionManager.GetAndValidateCheckSession(webOrderingCheck);
            // A check without NSPayDeviceId is rejected with the invalid-check message before any
            // lock is attempted.
            var deviceId = webOrderingCheck.NSPayDeviceId.ThrowIfNull(CommonResource.webordering_invalid_check).Value;

            // A refused lock is not an error. The response carries Succeeded false and a message
            // naming the check and device, while Message stays null on success.
            var succeeded = _sessionManager.LockSessionRequest(deviceId, userSession.SessionId);
            return new WebOrderingNSPayLockResponse
            {
                Succeeded = succeeded,
                Message = succeeded ? null : string.Format("Check {0} could not be locked for NSPay device {1}.", webOrderingCheck.CheckId, deviceId)
            };
        }

        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
    }
}
