using System;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.TableManagement.Handlers.Contracts;
using Newtonsoft.Json.Linq;

namespace Renrotec.TableManagement.WebTable
{
    /// <summary>
    /// Base class for all web table handlers that retrieve data from POS system.
    /// </summary>
    public abstract class WebTableDataHandler<T> : IWebTableHandler<T>
    {
        #region Properties

        protected abstract string HandlerType { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the data to be returned by the handler.
        /// </summary>
        public abstract T GetWebTableData();

        /// <summary>
        /// Checks if the subclass reports data as valid.
        /// </summary>
        public abstract bool IsValidWebTableData(T data);

        #endregion

        #region IWebTableHandler

        public bool IsLoggable { get { return false; } }
        public bool AuditLogEnabled { get { return false; } }
        public string Type { get { return HandlerType; } }

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// The token is ignored; data always comes from GetWebTableData.
        /// </summary>
        public T Handle(JToken token)
        {
            var webTableData = GetWebTableData();
            // Invalid data is never returned; it becomes an InvalidOperationException, which the
            // dispatcher turns into an error response.
            if (IsValidWebTableData(webTableData))
            {
                return webTableData;
            }

            // This shouldn't happen for a specific reason.
            // The request has been just fetched from the queue and someone is asking for data that is not consistent.
            // In this case an exception should por propagated in order to emit an error tracing information.
            throw new InvalidOperationException(CommonResource.webordering_data_not_available);
        }

        /// <summary>
        /// Non-generic entry point used by the dispatcher; returns the typed result boxed.
        /// </summary>
        object IWebTableHandler.Handle(JToken token)
        {
            return Handle(token);
        }

        /// <summary>
        /// The parameterless Handle is not supported for data handlers.
        /// </summary>
        public WOAPIResponse Handle()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
