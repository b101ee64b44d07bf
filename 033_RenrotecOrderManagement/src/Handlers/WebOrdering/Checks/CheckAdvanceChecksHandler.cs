/*
 * Handles "checks/advance" through the parameterless Handle, returning web-ordering checks from
 * vault sessions over a span of days. The number of days comes from the constructor parameter and
 * is parsed as an integer. Sessions dated from today through today plus that many days are
 * fetched, and their checks are flattened and mapped to WebOrderingCheck. Each check is updated by
 * the compatibility manager, and the array is serialized with BinaryFormatter and stored in
 * JsonData as Base64 rather than JSON. Any failure is reported in the response with isSuccess
 * false instead of being thrown, and the token-based Handle is not supported.
 */
using Renrotec.DAL.DTO.Payments;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Renrotec.CacheManagement;
using AutoMapper;
using Renrotec.Common.Session;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    public class CheckAdvanceChecksHandler : IWebOrderHandler<WebOrderingCheck[]>
    {
        private const string HandlerType = "checks/advance";
        private readonly ICheckService _checkService;
        private readonly ISessionManager _sessionManager;
        private readonly ICacheManager _cacheManager;
        private readonly Object _parameter;
        private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;

        public CheckAdvanceChecksHandler(ICheckService checkService,
            ISessionManager sessionManager, ICacheManager cacheManager, IWebOrderingCompatibilityManager webOrderingCompatibilityManager, Object paramter = null)
        {
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
            _webOrderingCompatibilityManager = webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager));
            // When no parameter is supplied, _parameter stays null.
            if (paramter != null)
            {
                _parameter = paramter;
            }
        }

        public bool IsLoggable
        {
            get { return false; }
        }


        public bool AuditLogEnabled
        {
            get { return false; }
        }

        public string Type
        {
            get { return HandlerType; }
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            WOAPIResponse result = new WOAPIResponse();
            try
            {
                int noOfDays;

                // string.Concat turns the parameter into text and turns null into "". For example,
                // a parameter of 3 parses to 3 days, while a missing parameter fails here and
                // produces "Error : numberOfDays".
                var success = Int32.TryParse(string.Concat(_parameter), out noOfDays);

                if (!success)
                {
                    throw new Exception("numberOfDays");
                }

                // Both ends of the range use the local date at midnight, so the span is measured
                // in whole days from today.
                var checkdata =
                    Mapper.Map<List<Check>, List<WebOrderingCheck>>(_sessionManager.GetVaultSessions(DateTime.Now.Date,
                            DateTime.Now.Date.AddDays(noOfDays))
                        .SelectMany(x => x.Checks).ToList(),
                        o => o.DisableCache = true);

                checkdata.ForEach(check => _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(check));

                // JsonData receives Base64 text of the binary serialization of the whole array.
                using (var ms = new MemoryStream())
                {
                    var bf = new BinaryFormatter();
                    bf.Serialize(ms, checkdata.ToArray());
                    result.JsonData = Convert.ToBase64String(ms.ToArray());
                }

                result.isSuccess = true;
            }
            catch (Exception exception)
            {
                result.isSuccess = false;
                result.Message = string.Format("Error : {0}", exception.Message);
            }
            return result;
        }

        WOAPIResponse IWebOrderHandler.Handle()
        {
            return this.Handle();
        }

        /// <summary>
        /// Forwards to the typed token overload, which always throws NotSupportedException.
        /// </summary>
        object IWebOrderHandler.Handle(JToken token)
        {
            return this.Handle(token);
        }

        public WebOrderingCheck[] Handle(JToken token)
        {
            throw new NotSupportedException();
        }
    }
}
