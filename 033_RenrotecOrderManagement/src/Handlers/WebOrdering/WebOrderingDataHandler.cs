/*
 * Base for handlers that serve one web-ordering request type from the cache. CanHandle picks a
 * handler by its HandlerType, and Handle has the subclass load data through the injected cache
 * manager. The subclass then validates that data, and Handle either returns it or throws. The
 * non-generic interface call forwards to the typed Handle.
 */
using Renrotec.CacheManagement.WebOrdering.CacheManager.Contracts;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering
{
    /// <summary>
    /// Templatized base class to handle common procedural steps for handling web orders.
    /// </summary>
    public abstract class WebOrderingDataHandler<T> : IWebOrderHandler<T>, IWebOrderHandler
    {
        private readonly IWebOrderingCacheManager _webOrderingCacheManager;

        protected abstract string HandlerType { get; }

        public WebOrderingDataHandler(IWebOrderingCacheManager webOrderingCacheManager)
        {
            _webOrderingCacheManager = webOrderingCacheManager.ThrowIfNull("webOrderingCacheManager");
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

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            // The match is case-sensitive, so a HandlerType of "Menu" does not handle a request
            // typed "menu".
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// The token is not used; the result depends only on what GetWebOrderData reads from the
        /// cache.
        /// </summary>
        public T Handle(JToken token)
        {
            var data = GetWebOrderData(_webOrderingCacheManager);
            
            if(IsValidWebOrderData(data))
            {
                return data;
            }
            else
            {
                // Invalid data raises an error, so callers never receive data that failed
                // IsValidWebOrderData.
                throw new InvalidOperationException(CommonResource.webordering_data_not_available);
            }
        }

        /// <summary>
        /// Callers holding only the non-generic interface get the same typed result, returned as
        /// object.
        /// </summary>
        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }

        public abstract T GetWebOrderData(IWebOrderingCacheManager webOrderingCacheManager);
        public abstract bool IsValidWebOrderData(T data);
    }
}
