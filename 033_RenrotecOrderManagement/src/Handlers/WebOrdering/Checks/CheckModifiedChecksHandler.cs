/*
 * Finds the checks in the current user sessions that changed after a given Unix time and returns
 * them as web ordering checks. The time comes from the request token, or for the parameterless
 * Handle() from the object given to the constructor. Both paths go through ModifiedChecks, which
 * filters, sorts and maps the checks and then has the cache manager and the compatibility manager
 * update each mapped check. Handle() returns the result as Base64 of a BinaryFormatter stream and
 * turns any exception into a failed WOAPIResponse instead of throwing.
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

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    /// <summary>
    /// Returns the checks opened, printed, sent to the kitchen or closed after the given Unix
    /// time (seconds), for "checks/since".
    /// </summary>
    public class CheckModifiedChecksHandler : IWebOrderHandler<WebOrderingCheck[]>
    {
        private const string HandlerType = "checks/since";
        /// <summary>
        /// Fixed in UTC so the seconds are counted from the Unix epoch before conversion to local
        /// time.
        /// </summary>
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private readonly ICheckService _checkService;
        private readonly ISessionManager _sessionManager;
        private readonly ICacheManager _cacheManager;
        private readonly Object _parameter;
        private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;

        public CheckModifiedChecksHandler(ICheckService checkService,
            ISessionManager sessionManager, ICacheManager cacheManager, IWebOrderingCompatibilityManager webOrderingCompatibilityManager, Object paramter = null)
        {
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
            _webOrderingCompatibilityManager = webOrderingCompatibilityManager.ThrowIfNull(nameof(webOrderingCompatibilityManager));
            _parameter = paramter;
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
            return ModifiedChecks(token?.ToString());
        }

        public WOAPIResponse Handle()
        {
            WOAPIResponse response = new WOAPIResponse();
            try
            {
                // string.Concat of a null parameter gives an empty string, which fails to parse
                // and ends in the catch below with isSuccess false.
                var checks = ModifiedChecks(string.Concat(_parameter));
                using (var ms = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(ms, checks);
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

        private WebOrderingCheck[] ModifiedChecks(string unixTime)
        {
            double seconds;
            // Accepts decimal and exponent forms with '.' as the separator, so "90.5" means 90.5
            // seconds after the epoch. Any other text, including an empty string, throws.
            if (!double.TryParse(unixTime, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
            {
                throw new Exception("unixTimestamp");
            }
            // Converted to local time because the check timestamps are compared against it below
            // without any conversion.
            var since = UnixEpoch.AddSeconds(seconds).ToLocalTime();

            // A check is kept when any of its four timestamps is set and strictly later than
            // since. A check with all four null is dropped, and so is one whose latest time equals
            // since. The survivors are ordered by check number and mapped with the mapping cache
            // turned off.
            var checks = Mapper.Map<List<Check>, List<WebOrderingCheck>>(
                _sessionManager.GetUserSessions(true, true)
                    .SelectMany(userSession => userSession.Checks)
                    .Where(check => new[] { check.OpenDateTime, check.PrintDateTime, check.SubmitToKitchenTime, check.CloseDateTime }.Any(time => time.HasValue && time.Value > since))
                    .OrderBy(check => check.CheckNumber)
                    .ToList(),
                c => c.DisableCache = true);

            // Runs after mapping, so both updates act on the returned web checks, not on the
            // session checks.
            checks.ForEach(check => _cacheManager.UpdateAssignedCheckLocation(check));
            checks.ForEach(check => _webOrderingCompatibilityManager.UpdateWebOrderingCheckData(check));
            return checks.ToArray();
        }

        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
    }
}
