/*
 * Builds the list of checks waiting for dispatch. The check service supplies backend checks from
 * the user sessions, and AutoMapper turns them into web ordering checks. The same service then
 * fills in each mapped check's dispatch properties. The typed Handle(JToken) never reads its
 * token. Both the interface Handle and the parameterless Handle reach it, and the parameterless
 * one wraps the array in a WOAPIResponse.
 */
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using AutoMapper;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    /// <summary>
    /// Returns the checks of the sessions that are ready to be dispatched, with their dispatch
    /// state, for "checks/fordispatch".
    /// </summary>
    public class ChecksForDispatchHandler : IWebOrderHandler<WebOrderingCheck[]>
    {
        private const string HandlerType = "checks/fordispatch";
        private readonly ICheckService _checkService;

        public ChecksForDispatchHandler(ICheckService checkService)
        {
            _checkService = checkService.ThrowIfNull(nameof(checkService));
        }

        public bool IsLoggable => false;

        public bool AuditLogEnabled => false;

        public string Type => HandlerType;

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WebOrderingCheck[] Handle(JToken token)
        {
            var checks = Mapper.Map<List<Check>, List<WebOrderingCheck>>(_checkService.GetChecksForDispatchFromUserSessions(), c => c.DisableCache = true);
            // UpdateCheckForDispatchProperties works on the mapped web objects, not the backend
            // checks. Its changes reach the returned array because ToArray is built from this same
            // list.
            checks.ForEach(check => _checkService.UpdateCheckForDispatchProperties(check));
            return checks.ToArray();
        }

        public WOAPIResponse Handle()
        {
            WOAPIResponse response = new WOAPIResponse();
            try
            {
                using (var ms = new MemoryStream())
                {
                    // Passes null because the typed Handle ignores its token. The payload is a
                    // BinaryFormatter stream, base64-encoded into JsonData, so a reader must
                    // decode and deserialize it the same way rather than parse it as JSON.
                    new BinaryFormatter().Serialize(ms, Handle(null));
                    response.JsonData = Convert.ToBase64String(ms.ToArray());
                }
                response.isSuccess = true;
            }
            catch (Exception ex)
            {
                response.isSuccess = false;
                response.Message = string.Format("Error : {0}", ex.Message);
            }
            return response;
        }

        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
    }
}
