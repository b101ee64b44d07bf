/*
 * Hands out the next transaction number from the transaction manager. The request token is
 * ignored, so every call asks for a new number. Requests are logged but not audited.
 */
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.TransactionManagement;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    /// <summary>
    /// Hands out the site's next transaction number for "sites/generateTransactionId".
    /// </summary>
    public class SiteGenerateTransactionIdHandler : IWebOrderHandler<int>
    {
        private const string HandlerType = "sites/generateTransactionId";
        private readonly ITransactionManager _transactionManager;

        public SiteGenerateTransactionIdHandler(ITransactionManager transactionManager)
        {
            _transactionManager = transactionManager.ThrowIfNull(nameof(transactionManager));
        }

        public bool IsLoggable => true;

        public bool AuditLogEnabled => false;

        public string Type => HandlerType;

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public int Handle(JToken token)
        {
            // Nothing is cached or reused here: each call, including a repeated request, takes
            // whatever number GenerateTransactionNumber hands out.
            return _transactionManager.GenerateTransactionNumber();
        }

        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
    }
}
