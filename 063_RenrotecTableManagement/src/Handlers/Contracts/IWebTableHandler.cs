using Renrotec.OrderManagement.Data.WebOrdering;
using Newtonsoft.Json.Linq;

namespace Renrotec.TableManagement.Handlers.Contracts
{
    /// <summary>
    /// Describes the expected behaviour from any implementation of a handler that can respond
    /// to any specific WebOrdering format request.
    /// </summary>
    public interface IWebTableHandler
    {
        /// <summary>
        /// When true the dispatcher logs request and response JSON to the transaction log.
        /// </summary>
        bool IsLoggable { get; }

        bool AuditLogEnabled { get; }

        /// <summary>
        /// Dispatch key; must be unique among registered handlers.
        /// </summary>
        string Type { get; }

        bool CanHandle(WebOrderingRequest request);

        object Handle(JToken token);

        /// <summary>
        /// Implementations shown here throw NotSupportedException; dispatch uses Handle(JToken).
        /// </summary>
        WOAPIResponse Handle();
    }

    /// <summary>
    /// Strongly typed version of IWebTableHandler.
    /// </summary>
    public interface IWebTableHandler<T> : IWebTableHandler
    {
        /// <summary>
        /// Hides the non-generic Handle; implementations forward the object version to this.
        /// </summary>
        T Handle(JToken token);
    }
}
