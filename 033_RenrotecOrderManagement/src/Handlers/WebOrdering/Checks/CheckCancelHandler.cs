/*
 * Cancels a web check by deleting its whole user session, but only while the session has sent no
 * order items. The check arrives as JSON and is turned into its session through the session
 * manager's validation. The delete call's result becomes the cancellation flag.
 */
using System;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    /// <summary>
    /// Handles "checks/cancel": removes the session of a web check whose items have not been sent
    /// for prep.
    /// </summary>
    public class CheckCancelHandler : IWebOrderHandler<WebOrderingCheckCancelled>
    {
        private const string HandlerType = "checks/cancel";
        private readonly ISessionManager _sessionManager;

        public CheckCancelHandler(ISessionManager sessionManager)
        {
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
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

        public WebOrderingCheckCancelled Handle(JToken token)
        {
            // A null token yields a null check, which is passed to GetAndValidateCheckSession as
            // it is.
            var reqcheck = token?.ToObject<WebOrderingCheck>();
            var userSession = _sessionManager.GetAndValidateCheckSession(reqcheck);

            // Once the kitchen has the order it can no longer be cancelled from the web.
            userSession.ThrowIf(nameof(userSession.HasSentOrderItems), s => s.HasSentOrderItems, CommonResource.webordering_check_cannot_be_modified);

            // Removing the session is what cancels the check, and IsCancelled carries
            // DeleteUserSession's result unchanged, so a refused delete reports false rather than
            // throwing.
            return new WebOrderingCheckCancelled { IsCancelled = _sessionManager.DeleteUserSession(userSession.SessionId, false) };
        }

        object IWebOrderHandler.Handle(JToken token) => Handle(token);
    }
}
