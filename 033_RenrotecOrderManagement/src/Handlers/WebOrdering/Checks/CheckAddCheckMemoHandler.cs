/*
 * Handles the "checks/addcheckmemo" web-ordering request. It deserializes the JSON token, resolves
 * the check in its validated session by id or by number, and copies the request onto that check.
 * The check is then copied onto the session's master check. Next, the check's pickup time is
 * compared with the configured business start one day ahead: later pickups only update the session
 * vault, and other checks send the memo at once through SendSDSMessage. The response is mapped
 * from the updated check.
 */
using System;
using System.Linq;
using System.Reflection;
using AutoMapper;
using Renrotec.CacheManagement;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Payments;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.SessionManagement;
using log4net;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.OrderManagement.Extensions;
using CyvoFen.OrderEntry.CalculationEngine;
using Renrotec.Common.Utils;
using Renrotec.Common.Utilities;
using Renrotec.PaymentManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.SDSEngine.SDSManagement;
using Renrotec.DAL.Mapper.ApplicationMessage;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Checks
{
    public class CheckAddCheckMemoHandler : IWebOrderHandler<WebOrderingAddCheckMemoResponse>
    {
        /// <summary>
        /// Request type this handler answers. CanHandle compares it with request.Type
        /// case-sensitively under the invariant culture.
        /// </summary>
        private const string HandlerType = "checks/addcheckmemo";
        private readonly ISessionManager _sessionManager;
        private readonly IOrderManager _orderManager;
        private readonly ICheckService _checkService;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public CheckAddCheckMemoHandler(
            ISessionManager sessionManager,
            ICheckService checkService,
            IOrderManager orderManager)
        {
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _orderManager = orderManager.ThrowIfNull(nameof(orderManager));
            _checkService = checkService.ThrowIfNull(nameof(checkService));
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

        public WebOrderingAddCheckMemoResponse Handle(JToken token)
        {

            var typedRequest = token?.ToObject<WebOrderingAddCheckMemoRequest>();

            // A null identifier and a zero or empty one count alike as missing, so the request
            // fails only when neither CheckNumber nor CheckId is usable.
            if ((typedRequest.CheckNumber == null || typedRequest.CheckNumber == 0)
            && (typedRequest.CheckId == null || typedRequest.CheckId == Guid.Empty))
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_check);
            }

            UserSession userSession;
            Check check;
            // A usable CheckId wins over CheckNumber. For example, a request with a valid id and
            // number 12 is looked up by id, and the number is not used to find the check.
            if (typedRequest.CheckId != null && typedRequest.CheckId != Guid.Empty)
            {
                userSession = _sessionManager.GetAndValidateCheckSession((Guid)typedRequest.CheckId);
                check = userSession.GetCheckById(typedRequest.CheckId.Value);
            }
            else
            {
                userSession = _sessionManager.GetAndValidateCheckSession((int)typedRequest.CheckNumber);
                check = userSession.GetCheckByNumber(typedRequest.CheckNumber);
            }

            // Copies the request's fields onto the check held by the session, so the change is
            // made in place and can then be carried to the master check.
            Mapper.Map(typedRequest, check);

            //After update the order, map all to the master check
            Mapper.Map(check, userSession.MasterCheck, opt =>
            {
                opt.DisableCache = true;
            });

            var systemDateTime = DateTime.Now;
            // The current time is truncated to whole minutes before the configured business start
            // is applied, so 14:37:52 becomes 14:37:00. Tomorrow is that result plus one day.
            var businessDate = ApplicationSettings.GetConfiguredBusinessStartDateTimeLegacy(new DateTime(systemDateTime.Year, systemDateTime.Month, systemDateTime.Day, systemDateTime.Hour, systemDateTime.Minute, 0));
            var tomorrow = businessDate.AddDays(1);
            // A pickup at or after tomorrow only updates the session vault. A missing pickup time,
            // or an earlier one, sends the memo message now instead.
            if (check.PickupTime != null && check.PickupTime >= tomorrow)
            {
                _checkService.UpdateVault(userSession);
            }
            else
            {
                SendSDSMessage(userSession, check);
            }
            // Response
            return Mapper.Map<Check, WebOrderingAddCheckMemoResponse>(check, new WebOrderingAddCheckMemoResponse(), opt =>
            {
                opt.DisableCache = true;
            });
        }

        /// <summary>
        /// Untyped entry point of the handler contract. It forwards to the typed Handle and returns
        /// the response as object.
        /// </summary>
        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }

        public bool SendSDSMessage(UserSession userSession, Check check)
        {
            try
            {
                // The location comes from the in-memory cache by the session's LocationId, while
                // the area code is read through LocationDal. The location's table number and the
                // area code are sent along with the memo text.
                var location = Renrotec.CacheManagement.CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == userSession.LocationId);
                var locationDal = new LocationDal();
                int areaExternalCode = locationDal.GetAreaExternalCodeForLocation(userSession.LocationId);
                Manager.Send(ApplicationMessageCode.NEWWAITERCHECKMEMO.ToString(), check.Memo, location.TableNumber, areaExternalCode);
            }

            catch (Exception ex)
            {
                // Any exception from the lookups or the send is logged at debug level and not
                // rethrown, so the method returns true either way and Handle still produces its
                // response.
                Log.Debug(ex);
            }
            return true;
        }
    }
}
