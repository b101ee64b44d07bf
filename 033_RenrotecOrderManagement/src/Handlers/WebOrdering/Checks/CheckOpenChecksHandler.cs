/*
 * Lists every open check across the user sessions the session manager returns and hands them to
 * web ordering, either as objects or as a base64 payload. Both Handle overloads run the same
 * pipeline. It keeps checks with no close time and at least one order item, sorts them by check
 * number, and refreshes their prep-sent info and totals through the check service. It then maps
 * them to WebOrderingCheck with the mapping cache off and sets each one's assigned location and
 * compatibility fields. The token overload returns the array directly, while the parameterless one
 * wraps the result in a WOAPIResponse and turns any exception into a failed response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Renrotec.CacheManagement;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using Renrotec.DAL.DTO.Payments;
using Newtonsoft.Json.Linq;
using System.Data;
using System.IO;
using Renrotec.OrderManagement.Services;
using System.Runtime.Serialization.Formatters.Binary;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    public class CheckOpenChecksHandler : IWebOrderHandler<WebOrderingCheck[]>
    {
        /// <summary>
        /// Request type matched by CanHandle and also exposed through Type.
        /// </summary>
        private const string HandlerType = "checks/open";
        private readonly ICheckService _checkService;
        private readonly ISessionManager _sessionManager;
        private readonly ICacheManager _cacheManager;
        private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;

        public CheckOpenChecksHandler(ICheckService checkService,
                                      ISessionManager sessionManager,
                                      ICacheManager cacheManager, 
                                      IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
        {
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
            _webOrderingCompatibilityManager = webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager));
        }

        /// <summary>
        /// Indicates if this command handler will be logged.
        /// </summary>
        public bool IsLoggable => false;
        public bool AuditLogEnabled => false;
        /// <summary>
        /// Indicates the type of a command.
        /// </summary>
        public string Type => HandlerType;

        public bool CanHandle(WebOrderingRequest request)
        {
            // InvariantCulture comparison is case-sensitive, so "checks/open" matches but
            // "Checks/Open" does not.
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// The token is never read, so the result depends only on the current sessions.
        /// </summary>
        public WebOrderingCheck[] Handle(JToken token)
        {
            
            // The service updates run inside the ToList passed as the argument, so every check is
            // refreshed before Map is called. A closed check or one with zero order items is
            // dropped, and no open checks yields an empty array. The location update runs on the
            // mapped WebOrderingCheck objects, not on the stored Check.
            var checks = Mapper.Map<List<Check>, List<WebOrderingCheck>>(
                _sessionManager.GetUserSessions(false, true, false, true)
                .SelectMany(usersession => usersession.Checks)
                .Where(x => !x.CloseDateTime.HasValue)
                .Where(x => x.OrderItemListCount > 0)
                .OrderBy(check => check.CheckNumber)
                .Do(check => _checkService.UpdateOrderItemSentForPrepOn(check))
                .Do(check => _checkService.UpdateCheckTotals(check))
                .ToList(),
                c => c.DisableCache = true)
                .Do(check => _cacheManager.UpdateAssignedCheckLocation(check));

            // Update JsonConvert dependent compatibility fields
            checks.ToList().ForEach(check => _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(check));

            return checks.ToArray();
        }
        public WOAPIResponse Handle()
        {
            WOAPIResponse response = new WOAPIResponse();

            try
            {
                var checks = Mapper.Map<List<Check>, List<WebOrderingCheck>>(
                    _sessionManager.GetUserSessions(false, true, false, true)
                    .SelectMany(usersession => usersession.Checks)
                    .Where(x => !x.CloseDateTime.HasValue)
                    .Where(x => x.OrderItemListCount > 0)
                    .OrderBy(check => check.CheckNumber)
                    .Do(check => _checkService.UpdateOrderItemSentForPrepOn(check))
                    .Do(check => _checkService.UpdateCheckTotals(check))
                    .ToList(),
                    c => c.DisableCache = true)
                .Do(check => _cacheManager.UpdateAssignedCheckLocation(check));

                // Update JsonConvert dependent compatibility fields
                checks.ToList().ForEach(check => _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(check));

                // The array is written with BinaryFormatter and base64-encoded into JsonData, so
                // the field holds binary-formatter bytes rather than JSON text, and a reader must
                // decode and deserialize it the same way.
                using (MemoryStream ms = new MemoryStream())
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(ms, checks.ToArray());
                    response.JsonData = Convert.ToBase64String(ms.ToArray());
                }

                response.isSuccess = true;
            }
            catch (Exception ex)
            {
                // Any exception from the pipeline or the serialization lands here, giving
                // isSuccess false and a message such as "Error : " followed by the exception text,
                // with JsonData not assigned by this method.
                response.isSuccess = false;
                response.Message = string.Format("Error : {0}", ex.Message);
            }
            return response;
        }
        /// <summary>
        /// Non-generic interface entry points forward to the typed overloads, so a caller holding
        /// IWebOrderHandler gets the same results.
        /// </summary>
        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }

        WOAPIResponse IWebOrderHandler.Handle()
        {
            return Handle();
        }
    }
}
