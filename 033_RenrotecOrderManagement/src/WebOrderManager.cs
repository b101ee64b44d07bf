/*
 * Routes web ordering requests to handlers keyed by a request type string and wraps each handler's
 * result in a response envelope. The constructor registers every supplied handler and rejects
 * duplicates by key or by CLR type; after that the dictionary is only read. GetResponse
 * decompresses Base64 payloads when flagged, may log and audit the request, calls the handler,
 * audits and logs the result, then recompresses it. Auditing for check creation, submission and
 * update finds the owning user session and queues an audit record keyed by a fresh event id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Logging;
using CyvoFen.Framework.Core.Serialization.Contracts;
using Renrotec.SessionManagement;
using Renrotec.OrderManagement.Extensions;
using Renrotec.AuditLogManagement;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Newtonsoft.Json.Linq;

namespace Renrotec.OrderManagement
{
    /// <summary>
    /// Implements <see cref="IWebOrderManager"/>
    /// See interface for info
    /// </summary>
    public class WebOrderManager : IWebOrderManager
    {
        private const string UnknownTypeErrorMessage = "Unknown request type.";
        /// <summary>
        /// Maps each request type to its handler. It is filled only in the constructor, so reads in
        /// GetResponse see a fixed set.
        /// </summary>
        private readonly Dictionary<string, IWebOrderHandler> _registrations;
        private readonly ISerializer _serializer;
        private readonly ISessionManager _sessionManager;

        public WebOrderManager(IWebOrderHandler[] webOrderHandlers, ISerializer serializer,
            ISessionManager sessionManager)
        {
            webOrderHandlers.ThrowIfNull("webOrderHandlers");
            _serializer = serializer.ThrowIfNull("serializer");

            _registrations = new Dictionary<string, IWebOrderHandler>();
            _sessionManager = sessionManager;

            // A duplicate makes Register throw InvalidOperationException, which aborts
            // construction.
            foreach (IWebOrderHandler target in webOrderHandlers)
            {
                Register(target);
            }
        }

        public WebOrderingResponse GetResponse(WebOrderingRequest request)
        {
            request.ThrowIfNull("request");

            this.Log().InfoFormat("Processing response for request {0} with CorrelationId {1}",
                request.Type, request.CorrelationId);

            // A missing TransactionReference is filled with whole seconds since the Unix epoch.
            // The cast truncates, so 1000.9 seconds becomes 1000, and the value is then copied
            // into the response below.
            if (request.TransactionReference == null)
            {
                request.TransactionReference = (int)DateTime.UtcNow.Subtract((new DateTime(1970, 1, 1))).TotalSeconds;
            }

            var errorMessage = UnknownTypeErrorMessage;
            // A null request.Type makes ContainsKey throw ArgumentNullException here, outside the
            // try, so the exception reaches the caller.
            var registration = GetRegistrationOrDefault(request.Type);
            var response = new WebOrderingResponse
            {
                CorrelationId = request.CorrelationId,
                Type = request.Type,
                TransactionReference = request.TransactionReference,
                TimeStamp = DateTimeOffset.Now,
                IsServiceBusBound = false
            };

            // Without a matching handler, the envelope is returned with only the echoed fields
            // set.
            if (registration != null)
            {
                try
                {
                    // Compressed payloads arrive as a Base64 string. They are decoded before
                    // logging and auditing so that both see the JSON token rather than the encoded
                    // text.
                    if (request.IsCompressed)
                    {
                        request.Data = ObjUtils.DecompressAndConvertFromJsonNewtonsoft<JToken>(Convert.FromBase64String((string)request.Data));
                    }

                    if (registration.IsLoggable)
                    {
                        this.LogWebOrderingTransaction().Info(_serializer.ToJsonString(request));
                    }

                    if (registration.AuditLogEnabled == true)
                    {
                        AuditLog(request.Type, request.Data);
                    }

                    // The cast needs Data to be a JToken at this point, either from decompression
                    // or as sent. Anything else throws and is reported through the catch.
                    var responseData = registration.Handle((JToken)request.Data);

                    response.Success = true;
                    response.Data = responseData;

                    if (registration.AuditLogEnabled == true)
                    {
                        AuditLog(response.Type, responseData);
                    }

                    // This is logged before compression so the transaction log holds readable
                    // data.
                    if (registration.IsLoggable)
                    {
                        this.LogWebOrderingTransaction().Info(_serializer.ToJsonString(response));
                    }

                    // Recompression uses the handler's raw result, and the Base64 string replaces
                    // Data only in the returned response.
                    if (request.IsCompressed)
                    {
                        response.Data =
                            Convert.ToBase64String(ObjUtils.ConvertToJsonAndCompressNewtonsoft(responseData));
                    }

                    return response;
                }
                catch (Exception e)
                {
                    this.Log()
                        .ErrorFormat("Error occurred when processing request of type {0}", e, request.Type);
                    // The exception message replaces the default text, so callers see the reason
                    // the handler failed.
                    errorMessage = e.Message;
                }
                response.ErrorMessage = errorMessage;
                if (registration.IsLoggable)
                {
                    this.LogWebOrderingTransaction().Error(_serializer.ToJsonString(response));
                }
            }

            return response;
        }

        private IWebOrderManager Register(IWebOrderHandler webOrderHandler)
        {
            // Registration has two checks: the type key must be unused, and no handler of the same
            // CLR class may already be registered, even under another key.
            var globalRegistration = GetRegistrationOrDefault(webOrderHandler.Type);
            Type handlerInstanceType = webOrderHandler.GetType();

            if (globalRegistration != null || _registrations.Values.Where(registration => registration != null).Any(registration => registration.GetType() == handlerInstanceType))
            {
                string message = String.Format("{0} is already registerd with WebOrderManager or has a conflicting" +
                                               " registration.", handlerInstanceType.Name);
                this.Log().Error(message);
                throw new InvalidOperationException(message);
            }

            _registrations.Add(webOrderHandler.Type, webOrderHandler);

            return this;
        }

        private IWebOrderHandler GetRegistrationOrDefault(string handlerType)
        {
            // Returns null rather than throwing, so callers can treat an unknown type as an
            // expected case.
            if (!_registrations.ContainsKey(handlerType))
            {
                return null;
            }
            return _registrations[handlerType];
        }

        /// <summary>
        /// Builds at most one audit header for a check request or response and queues it. Types
        /// other than the three check operations leave the session null, and nothing is queued.
        /// </summary>
        private void AuditLog(string type, dynamic data)
        {
            List<Renrotec.DAL.DTO.Audit.AuditLogSessionHeader> lsAuditLogSessionHeader = new List<DAL.DTO.Audit.AuditLogSessionHeader>();
            Renrotec.DAL.DTO.Audit.AuditLogSessionHeader header = new Renrotec.DAL.DTO.Audit.AuditLogSessionHeader();
            header.AuditLogSessionDetails = new List<Renrotec.DAL.DTO.Audit.AuditLogSessionDetail>();
            Guid eventId = Guid.NewGuid();

            WebOrderingCheck check = null;
            Common.Session.UserSession session = null;
            Guid userId = new Guid("3DF5C68A-BAA4-45A7-8197-CB85789E6538");
            string who = "WOAPI"; // Ordered By
            string action = "";

            // Handlers may return a typed check, while requests carry a JToken. Both are turned
            // into a WebOrderingCheck, and any other data leaves check null.
            if (data is WebOrderingCheck)
            {
                check = (WebOrderingCheck)data;
            }

            if (data is JToken)
            {
                check = ((JToken)data)?.ToObject<WebOrderingCheck>();
            }

            switch (type)
            {
                case ("checks/create"):
                    action = LogActionType.CheckCreate.GetAttribute<DeviceInformationAttribute>()?.Value;
                    if (check != null && check.CheckId is Guid)
                    {
                        session = _sessionManager.GetUserSessionIdFromCheckId((Guid)check.CheckId);
                    }
                    break;

                case ("checks/submit"):
                    action = LogActionType.CheckSubmit.GetAttribute<DeviceInformationAttribute>()?.Value;
                    if (check != null)
                    {
                        // Submission finds the session by scanning the returned sessions for one
                        // whose Checks contain this check id. Create and update use a direct
                        // lookup instead.
                        List<Common.Session.UserSession> sessions = _sessionManager.GetUserSessions(true, true, false, false);
                        if (sessions != null && check.CheckId is Guid)
                        {
                            session = sessions.FirstOrDefault(s => s.Checks.Any(c => c.CheckId == (Guid)check.CheckId));
                        }
                    }
                    break;

                case ("checks/update"):
                    action = LogActionType.CheckUpdate.GetAttribute<DeviceInformationAttribute>()?.Value;
                    if (check != null && check.CheckId is Guid)
                    {
                        session = _sessionManager.GetUserSessionIdFromCheckId((Guid)check.CheckId);
                    }
                    break;
            }

            // session is only set when check is non-null, so check can be dereferenced inside this
            // block.
            if (session != null)
            {
                header.SiteId = session.SiteId;
                header.SessionId = session.SessionId;
                header.CheckId = check.CheckId;
                header.CheckNumber = (long?)(check.CheckNumber);

                // If the master check has no business date, the application-wide current business
                // date is used. Otherwise the value is turned into a string and parsed, and a
                // failed parse leaves default(DateTime).
                if(!session.MasterCheck.BusinessDate.HasValue)
                    header.BusinessDate = Renrotec.Common.Utils.ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
                else
                {
                    DateTime BSD;
                    DateTime.TryParse(session.MasterCheck.BusinessDate + "", out BSD);
                    header.BusinessDate = BSD;
                }

                // Each null-conditional step yields null when the cache data, the locations or a
                // matching location id is missing, which leaves LocationDescription null.
                string location = Renrotec.CacheManagement.CacheManager.Instance.CALSAVOJson.CacheData?.Locations?.FirstOrDefault(l => l.LocationId == session.LocationId)?.Description;
                // The detail always records the fixed user id and name set above. The timestamp
                // uses the round-trip "o" format in local time.
                header.AuditLogSessionDetails.Add(new DAL.DTO.Audit.AuditLogSessionDetail { UserId = userId, UserName = who, LocationDescription = location, Action = action, DateTimeStamp = DateTime.Now.ToString("o") });

                lsAuditLogSessionHeader.Add(header);

                var yourItem = new DAL.DTO.Audit.AuditLogSession
                {
                    EventId = eventId,
                    AuditLogSessionHeaders = lsAuditLogSessionHeader
                };

                // The queue item is keyed by the same eventId that is stored inside it.
                FileUpdateQueue.AuditLogSessionQueue.Instance.AddItem(eventId, yourItem);
            }
        }
    }
}
