using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Renrotec.Common.WCF;
using Unity;
using log4net;

namespace Renrotec.WebServices.WCF
{
    /// <summary>
    /// Builds the service hosts of the web services when their parameters come from the database:
    /// http://host:port/ServiceName with the plain, secured, /json and /mex endpoints, and the
    /// service instances resolved from the Unity container.
    /// </summary>
    public static class ServiceHostHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static ServiceHost CreateWebServiceHost(Type serviceType, Type contract, string hostName, int portNumber, int securePortNumber, IUnityContainer container, bool largeMessages = false)
        {
            var baseAddress = new UriBuilder("http", hostName, portNumber, serviceType.Name).Uri;
            Log.InfoFormat("Creating service host {0} at {1}", serviceType.Name, baseAddress);

            var host = new ServiceHost(serviceType, baseAddress);
            host.Description.Behaviors.Add(new UnityInstanceProviderBehavior(container, serviceType));

            ServiceHostFactory.ConfigureWebService(host, contract, securePortNumber);

            if (largeMessages)
            {
                foreach (var endpoint in host.Description.Endpoints)
                {
                    var http = endpoint.Binding as WebHttpBinding;
                    if (http != null)
                        http.MaxReceivedMessageSize = int.MaxValue;
                    var basic = endpoint.Binding as BasicHttpBinding;
                    if (basic != null)
                        basic.MaxReceivedMessageSize = int.MaxValue;
                }
            }

            return host;
        }

        internal class UnityInstanceProviderBehavior : IServiceBehavior
        {
            private readonly IUnityContainer _container;
            private readonly Type _serviceType;

            public UnityInstanceProviderBehavior(IUnityContainer container, Type serviceType)
            {
                _container = container;
                _serviceType = serviceType;
            }

            public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            }

            public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
                foreach (ChannelDispatcherBase dispatcherBase in serviceHostBase.ChannelDispatchers)
                {
                    var dispatcher = dispatcherBase as ChannelDispatcher;
                    if (dispatcher == null)
                        continue;

                    foreach (EndpointDispatcher endpoint in dispatcher.Endpoints)
                    {
                        if (!endpoint.IsSystemEndpoint)
                            endpoint.DispatchRuntime.InstanceProvider = new UnityInstanceProvider(_container, _serviceType ?? serviceDescription.ServiceType);
                    }
                }
            }
        }

        private class UnityInstanceProvider : IInstanceProvider
        {
            private readonly IUnityContainer _container;
            private readonly Type _serviceType;

            public UnityInstanceProvider(IUnityContainer container, Type serviceType)
            {
                _container = container;
                _serviceType = serviceType;
            }

            public object GetInstance(InstanceContext instanceContext)
            {
                return _container.Resolve(_serviceType, null);
            }

            public object GetInstance(InstanceContext instanceContext, Message message)
            {
                return GetInstance(instanceContext);
            }

            public void ReleaseInstance(InstanceContext instanceContext, object instance)
            {
                var disposable = instance as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }
    }

}
