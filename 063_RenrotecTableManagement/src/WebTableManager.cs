/*
 * Dispatches web ordering requests to handlers keyed by their Type string and wraps each outcome
 * in a WebOrderingResponse. Handlers passed to the constructor are registered once, and a repeated
 * type or a second instance of the same handler class stops construction with an exception. For
 * each request, the handler is looked up and a compressed payload is decoded. The handler then
 * runs on the JSON token, and its result is returned in the response, re-compressed if the request
 * was compressed. Handler failures and unknown types come back as a response with ErrorMessage set
 * rather than as thrown exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.SessionManagement;
using Renrotec.TableManagement.Extensions;
using Renrotec.TableManagement.Handlers.Contracts;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Logging;
using CyvoFen.Framework.Core.Serialization.Contracts;

namespace Renrotec.TableManagement
{
    public class WebTableManager : IWebTableManager
    {
        private readonly Dictionary<string, IWebTableHandler> _registrations;
        private readonly ISerializer _serializer;
        private readonly ISessionManager _sessionManager;
        private const string UnknownTypeErrorMessage = "Unknown request type.";

        public WebTableManager(IWebTableHandler[] webTableHandlers, ISerializer serializer ,ISessionManager sessionManager)
        {
            webTableHandlers.ThrowIfNull(nameof(webTableHandlers));
            this._serializer = serializer.ThrowIfNull(nameof(serializer));
            _registrations = new Dictionary<string, IWebTableHandler>();
            _sessionManager = sessionManager;
            foreach (var webTableHandler in webTableHandlers)
            {
                Register(webTableHandler);
            }
        }

        public WebOrderingResponse GetResponse(WebOrderingRequest request)
        {
            request.ThrowIfNull(nameof(request));
            this.Log().InfoFormat("Processing response for request {0} with CorrelationId {1}", 
                request.Type, request.CorrelationId);
            if (!request.TransactionReference.HasValue)
            {
                // Fills in whole Unix seconds; the int cast truncates, so 100.9 seconds after the
                // epoch gives 100.
                request.TransactionReference = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            }
            // Starts as the unknown-type text and is replaced by the exception message if handling
            // fails.
            string message = UnknownTypeErrorMessage;
            var handler = GetRegistrationOrDefault(request.Type);
            // Echoes correlation id, type and transaction reference so the caller can pair
            // response and request.
            var response = new WebOrderingResponse
            {
                CorrelationId = request.CorrelationId,
                Type = request.Type,
                TransactionReference = request.TransactionReference,
                TimeStamp = DateTimeOffset.Now,
                IsServiceBusBound = false
            };
            if (handler != null)
            {
                try
                {
                    if (request.IsCompressed)
                    {
                        // Compressed requests carry Data as a Base64 string, which is decoded and
                        // decompressed into a JToken before logging and handling.
                        request.Data = ObjUtils.DecompressAndConvertFromJsonNewtonsoft<JToken>(Convert.FromBase64String((string)request.Data));
                    }
                    if (handler.IsLoggable)
                    {
                        this.LogWebTableTransaction().Info(_serializer.ToJsonString(request));
                    }
                    if (handler.AuditLogEnabled)
                    {
                        AuditLog(request.Type, request.Data);
                    }
                    // A Data value that is not a JToken fails this cast and ends up as the
                    // response error like any handler exception.
                    var result = handler.Handle((JToken)request.Data);
                    response.Success = true;
                    response.Data = result;
                    if (handler.AuditLogEnabled)
                    {
                        AuditLog(response.Type, result);
                    }
                    if (handler.IsLoggable)
                    {
                        this.LogWebTableTransaction().Info(_serializer.ToJsonString(response));
                    }
                    if (request.IsCompressed)
                    {
                        // Compression happens after logging, so logged responses hold the plain
                        // result while the caller gets Base64 of the compressed JSON.
                        response.Data = Convert.ToBase64String(ObjUtils.ConvertToJsonAndCompressNewtonsoft(result));
                    }
                    return response;
                }
                catch (Exception ex)
                {
                    this.Log().ErrorFormat("Error occurred when processing request of type {0}", ex, request.Type);
                    message = ex.Message;
                }
                response.ErrorMessage = message;
                if (handler.IsLoggable)
                {
                    this.LogWebTableTransaction().Error(_serializer.ToJsonString(response));
                }
            }
            else
            {
                response.ErrorMessage = message;
            }
            return response;
        }

        private IWebTableManager Register(IWebTableHandler webTableManager)
        {
            var existingRegistration = GetRegistrationOrDefault(webTableManager.Type);
            var handlerInstanceType = webTableManager.GetType();
            // Rejects both a repeated Type key and a second handler of the same concrete class, so
            // one class cannot serve two request types.
            if (existingRegistration != null ||
                _registrations.Values.Where(registration => registration != null).Any(registration => registration.GetType() == handlerInstanceType))
            {
                string msg = string.Format("{0} is already registerd or has a conflicting registration.",
                    handlerInstanceType.Name);
                this.Log().Error(msg);
                throw new InvalidOperationException(msg);
            }

            _registrations.Add(webTableManager.Type, webTableManager);
            return this;
        }

        private IWebTableHandler GetRegistrationOrDefault(string handlerType)
        {
            // Dictionary keys cannot be null, so a null type is answered here as unregistered.
            if (handlerType == null || !_registrations.ContainsKey(handlerType))
            {
                return null;
            }

            return _registrations[handlerType];
        }

        private void AuditLog(string type, object data)
        {
        }
    }
}
