using CyvoFen.Framework.Core.Extensions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    /// <summary>
    /// Handles the "checks/customerarrived" request, recording the arrival flag and text for a
    /// check on an open session.
    /// </summary>
    public class CheckCustomerArrivedHandler : IWebOrderHandler
    {
        #region Variables
        private const string HandlerType = "checks/customerarrived";
        private readonly ICheckService _checkService;
        private readonly ISessionManager _sessionManager;
        private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;
        #endregion

        public CheckCustomerArrivedHandler(ICheckService checkService, ISessionManager sessionManager, IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
        {
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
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

        public WOAPIResponse Handle(JToken token)
        {
            var webOrderingCheck = token?.ToObject<WebOrderingCheck>();
            // Unlike the dispatched handler, a null token fails here with a null reference before
            // the try block, not with the invalid-check message.
            var checkNumber = webOrderingCheck.CheckNumber;
            var response = new WOAPIResponse();
            try
            {
                if (!checkNumber.HasValue)
                {
                    throw new InvalidOperationException(CommonResource.webordering_invalid_check);
                }
                // First looks for a session whose check list already contains the number; both
                // lookups pass true, true to widen which sessions are searched.
                var userSession = _sessionManager.GetUserSessions(true, true)
                                .FirstOrDefault(x => x.Checks.Any(c => c.CheckNumber.Equals(checkNumber)));

                // Then try to see if there is another session that has this new check as "MasterCheck".
                if (userSession == null)
                {
                    // MasterCheck is assumed non-null on every returned session, otherwise this
                    // lookup throws.
                    userSession = _sessionManager.GetUserSessions(true, true)
                            .FirstOrDefault(us => us.MasterCheck.CheckNumber == checkNumber);
                }

                if (userSession != null)
                {
                    var check = userSession.GetCheckByNumber(checkNumber);
                    // When the number is only the master check, arrival is set directly on it,
                    // because the check service works on checks from the session's check list.
                    if (check == null && userSession.MasterCheck.CheckNumber == checkNumber)
                    {
                        // it's still not a part of the check because this is a new check after a previously sent check was dispatched.
                        // take the masterCheck object (which is not a part of the checks list). That is the check we will be changing
                        // since that is the only check that exists in the userSession on the POS.
                        // Only thing you can change is if the customer is marked as Arrived.
                        userSession.MasterCheck.Arrived = webOrderingCheck.Arrived;
                        // Empty arrival text is ignored so an earlier text on the master check is
                        // kept rather than cleared.
                        if (!string.IsNullOrEmpty(webOrderingCheck.ArrivedText))
                        {
                            userSession.MasterCheck.ArrivedText = webOrderingCheck.ArrivedText;
                        }
                    }
                    else
                    {
                        // Reached both when the check was found and when it is null but the master
                        // number differs, so the check service can receive null here.
                        _checkService.UpdateArrivalStatus(check, webOrderingCheck);
                    }
                    response.isSuccess = true;
                }
                else
                {
                    throw new InvalidOperationException(CommonResource.webordering_invalid_check);
                }
            }
            catch (Exception ex)
            {
                response.isSuccess = false;
                response.Message = ex.Message;
                // The message is copied into the response, then rethrown, so the returned response
                // is only ever a success.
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
