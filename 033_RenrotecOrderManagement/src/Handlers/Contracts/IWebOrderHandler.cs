using Renrotec.OrderManagement.Data.WebOrdering;
using Newtonsoft.Json.Linq;
using System;

namespace Renrotec.OrderManagement.Handlers.Contracts
{
    /// <summary>
    /// A web ordering request goes to the handler whose CanHandle accepts it.
    /// </summary>
    public interface IWebOrderHandler
    {
        /// <summary>
        /// Defines whether or not Web Ordering should log the processing time and information for
        /// the handler calling it.
        /// </summary>
        bool IsLoggable { get; }

        /// <summary>
        /// A descriptive name for the type of handler we're using. We need to keep this in
        /// in sync with the request type.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Check to see if the handler can handle the current request
        /// </summary>
        /// <param name="request">The request</param>
        /// <returns>Whether or not the handler can handle the request</returns>
        bool CanHandle(WebOrderingRequest request);

        /// <summary>
        /// Returns an untyped object; the generic interface below narrows it to T.
        /// </summary>
        object Handle(JToken token);
        WOAPIResponse Handle();

        /// <summary>
        /// Separate from IsLoggable, which covers timing and processing logs.
        /// </summary>
        bool AuditLogEnabled { get; }
    }

    /// <summary>
    /// The new modifier hides the untyped Handle, so callers holding this interface get a typed T.
    /// </summary>
    public interface IWebOrderHandler<T> : IWebOrderHandler
    {
        /// <summary>
        /// Handles the webordering request
        /// </summary>
        /// <param name="request">The request</param>
        /// <returns>A response</returns>
        new /* Shushing the warning when we derive from this interface */ T Handle(JToken token);
    }
}
