/*
 * Lists the loyalty programs a check could use. The request's check number locates the session
 * through GetAndValidateCheckSession, and the check is taken from that session. Its order items go
 * to the qualifier engine, and each program returned is copied into the web type with its id, name
 * and qualifying item ids. Nothing is written back to the check or the session.
 */
using System;
using System.Linq;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Loyalty
{
    /// <summary>
    /// Handles "loyalty/get": the loyalty programs the items of a check (found by its number)
    /// qualify for, each with its qualifying order items.
    /// </summary>
    public class LoyaltyGetHandler : IWebOrderHandler<WebOrderingLoyalty>
    {
        private const string HandlerType = "loyalty/get";
        private readonly ISessionManager _sessionManager;
        private readonly IQualifierEngine _qualifierEngine;

        public LoyaltyGetHandler(ISessionManager sessionManager, IQualifierEngine qualifierEngine)
        {
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
            _qualifierEngine = qualifierEngine.ThrowIfNull(nameof(qualifierEngine));
        }

        public bool IsLoggable => false;
        public bool AuditLogEnabled => false;
        public string Type => HandlerType;

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WebOrderingLoyalty Handle(JToken token)
        {
            var request = token?.ToObject<WebOrderingLoyalty>();
            var userSession = _sessionManager.GetAndValidateCheckSession(request.CheckNumber);
            // First throws InvalidOperationException when the returned session holds no check with
            // this number.
            var check = userSession.Checks.First(c => c.CheckNumber == request.CheckNumber);

            // The check number is echoed back. When the engine returns no programs,
            // AvailablePrograms is an empty list.
            return new WebOrderingLoyalty
            {
                CheckNumber = request.CheckNumber,
                AvailablePrograms = _qualifierEngine.GetAvailableProgramsForOrderItems(check.OrderItems)
                    .Select(program => new WebOrderingAvailableProgram
                    {
                        ProgramId = program.ProgramId,
                        Name = program.Name,
                        QualifyingOrderItemIds = program.QualifyingOrderItemIds
                    }).ToList()
            };
        }

        object IWebOrderHandler.Handle(JToken token) => Handle(token);
    }
}
