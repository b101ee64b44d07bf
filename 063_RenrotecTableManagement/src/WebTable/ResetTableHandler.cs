/*
 * Handles web table requests of type tables/reset by turning a check id into a table reset. The
 * JSON payload is read as a WebTableResetRequest, and the server device is registered with the
 * order manager to get a device id. The check id is then mapped to a user session, and ResetTable
 * runs with the configured system id as the user. The same request type is returned carrying the
 * check id as the result.
 */
using Renrotec.Common.Session;
using Renrotec.TableManagement.Data;
using Renrotec.TableManagement.Handlers.Contracts;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Logging;
using System;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.SessionManagement;
using Newtonsoft.Json.Linq;
using Renrotec.Common.Utils;

namespace Renrotec.TableManagement.WebTable
{
    public class ResetTableHandler : IWebTableHandler<WebTableResetRequest>
    {
        private const string HandlerType = "tables/reset";
        private readonly ITableManager _tableManager;
        private readonly IOrderManager _orderManager;
        private readonly ISessionManager _sessionManager;

        public ResetTableHandler(ITableManager tableManager,  IOrderManager orderManager, ISessionManager sessionManager)
        {
            this._tableManager = tableManager.ThrowIfNull(nameof(tableManager));
            this._orderManager = orderManager.ThrowIfNull(nameof(orderManager));
            this._sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
        }
        public bool IsLoggable { get { return false; } }
        public bool AuditLogEnabled { get { return false; } }
        public string Type { get { return HandlerType; } }

        public bool CanHandle(WebOrderingRequest request)
        {
            // The InvariantCulture comparison is case-sensitive, so a type such as Tables/Reset is
            // not matched.
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            throw new NotSupportedException();
        }

        public WebTableResetRequest Handle(JToken token)
        {
            var request = token?.ToObject<WebTableResetRequest>();
            try
            {
                var systemId = _orderManager.RegisterServerDevice();

                var userSessionId = _sessionManager.GetUserSessionIdByCheckId(request.CheckId);

                // An empty session id means the check id resolved to no session; the exception
                // becomes the response ErrorMessage in the web table manager.
                if (userSessionId == Guid.Empty)
                    throw new Exception("Check not found for checkId " + request.CheckId);

                _tableManager.ResetTable(userSessionId, systemId, ApplicationSettings.SystemId, false);
            }
            catch (Exception)
            {
                throw;
            }
            return new WebTableResetRequest() { CheckId = request.CheckId };
        }

        object IWebTableHandler.Handle(JToken token)
        {
            return Handle(token);
        }
    }
}
