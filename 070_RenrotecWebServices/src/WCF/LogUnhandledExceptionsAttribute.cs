/*
 * Adds one logging error handler to each channel dispatcher of the host when WCF applies the
 * service behaviors. The handler writes every exception it receives to a log4net logger named
 * after the service type. It then returns false, and ProvideFault leaves the fault reference
 * untouched.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using log4net;

namespace Renrotec.WebServices.WCF
{
    /// <summary>
    /// Logs every exception that leaves an operation of the service, under the service's own
    /// logger; the fault sent to the client stays the one WCF makes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LogUnhandledExceptionsAttribute : Attribute, IServiceBehavior
    {
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // A single handler instance is shared by all dispatchers of the host; its only state
            // is the logger.
            var handler = new LogErrorHandler(LogManager.GetLogger(serviceDescription.ServiceType));

            foreach (ChannelDispatcherBase dispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                var dispatcher = dispatcherBase as ChannelDispatcher;
                // Only ChannelDispatcher exposes ErrorHandlers, so other ChannelDispatcherBase
                // kinds are skipped.
                if (dispatcher != null)
                    dispatcher.ErrorHandlers.Add(handler);
            }
        }

        private class LogErrorHandler : IErrorHandler
        {
            private readonly ILog _log;

            public LogErrorHandler(ILog log)
            {
                _log = log;
            }

            public bool HandleError(Exception error)
            {
                _log.Error("Unhandled exception in a service operation", error);
                // Returning false tells WCF the error was not handled here, so its default session
                // and instance handling still applies.
                return false;
            }

            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
            }
        }
    }
}
