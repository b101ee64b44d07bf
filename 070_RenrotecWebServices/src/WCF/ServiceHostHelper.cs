using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading.Tasks;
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

            var host = new DescribedServiceHost(serviceType, baseAddress);
            // App.config's default service behavior (unityInstances) gives this host its instances already.
            if (host.Description.Behaviors.Find<UnityInstanceProviderBehavior>() == null)
                host.Description.Behaviors.Add(new UnityInstanceProviderBehavior(container, serviceType));

            ServiceHostFactory.ConfigureWebService(host, contract, securePortNumber);

            // Under Mono the SOAP endpoint at /Name answers 404 when /Name/json opens after it (App.config lists /json first too).
            var json = host.Description.Endpoints.First(e => e.Binding is WebHttpBinding);
            host.Description.Endpoints.Remove(json);
            host.Description.Endpoints.Insert(0, json);
            json.Behaviors.Add(new RawJsonBodyFormatter.Bodies());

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

        /// <summary>
        /// Describes each operation of the service's contracts with the DataContractSerializerOperationBehavior that
        /// .NET gives it and Mono's WCF does not (ServiceHostFactory sets its MaxItemsInObjectGraph). It takes App.config's
        /// service behaviors but not its endpoints, which are those of the start with config-file parameters.
        /// </summary>
        private class DescribedServiceHost : ServiceHost
        {
            public DescribedServiceHost(Type serviceType, Uri baseAddress) : base(serviceType, baseAddress)
            {
            }

            protected override ServiceDescription CreateDescription(out IDictionary<string, ContractDescription> implementedContracts)
            {
                var description = base.CreateDescription(out implementedContracts);
                foreach (var operation in implementedContracts.Values.SelectMany(contract => contract.Operations))
                    operation.Behaviors.Add(new DataContractSerializerBehavior(operation));
                return description;
            }

            protected override void ApplyConfiguration()
            {
                base.ApplyConfiguration();
                Description.Endpoints.Clear();
            }
        }

        /// <summary>
        /// As on .NET, it leaves the formatter an operation already has: Mono gives each operation its formatter when it
        /// builds the dispatcher and applies operation behaviors after the endpoint's, so webHttp's must stay.
        /// </summary>
        private class DataContractSerializerBehavior : DataContractSerializerOperationBehavior, IOperationBehavior
        {
            public DataContractSerializerBehavior(OperationDescription operation) : base(operation)
            {
            }

            void IOperationBehavior.AddBindingParameters(OperationDescription operation, BindingParameterCollection parameters) { }
            void IOperationBehavior.ApplyClientBehavior(OperationDescription operation, ClientOperation client) { }
            void IOperationBehavior.ApplyDispatchBehavior(OperationDescription operation, DispatchOperation dispatch) { }
            void IOperationBehavior.Validate(OperationDescription operation) { }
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
                // Mono's WCF takes a Task-returning operation for a synchronous one that returns the
                // Task: the reply carries the task's result, so it is described as that.
                foreach (var endpoint in endpoints)
                    foreach (var operation in endpoint.Contract.Operations)
                    {
                        var returnValue = operation.Messages.Count > 1 ? operation.Messages[1].Body.ReturnValue : null;
                        if (returnValue != null && typeof(Task).IsAssignableFrom(returnValue.Type))
                            returnValue.Type = returnValue.Type.IsGenericType ? returnValue.Type.GetGenericArguments()[0] : typeof(void);
                    }
            }

            public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
                WrappedJsonRequestFormatter.AddTo(serviceDescription);
                foreach (ChannelDispatcherBase dispatcherBase in serviceHostBase.ChannelDispatchers)
                {
                    var dispatcher = dispatcherBase as ChannelDispatcher;
                    if (dispatcher == null)
                        continue;

                    foreach (EndpointDispatcher endpoint in dispatcher.Endpoints)
                    {
                        if (!endpoint.IsSystemEndpoint)
                        {
                            endpoint.DispatchRuntime.InstanceProvider = new UnityInstanceProvider(_container, _serviceType ?? serviceDescription.ServiceType);
                            foreach (var operation in endpoint.DispatchRuntime.Operations)
                                operation.Invoker = new TaskResultInvoker(operation.Invoker);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Waits for the task a Task-returning operation gives back and answers its result (Mono
        /// dispatches such operations synchronously).
        /// </summary>
        private class TaskResultInvoker : IOperationInvoker
        {
            private readonly IOperationInvoker _invoker;

            public TaskResultInvoker(IOperationInvoker invoker)
            {
                _invoker = invoker;
            }

            public bool IsSynchronous => _invoker.IsSynchronous;

            public object[] AllocateInputs() => _invoker.AllocateInputs();

            public object Invoke(object instance, object[] inputs, out object[] outputs)
            {
                var result = _invoker.Invoke(instance, inputs, out outputs);
                var task = result as Task;
                if (task == null)
                    return result;
                task.GetAwaiter().GetResult();
                return task.GetType().IsGenericType ? task.GetType().GetProperty("Result").GetValue(task) : null;
            }

            public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state) => _invoker.InvokeBegin(instance, inputs, callback, state);

            public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result) => _invoker.InvokeEnd(instance, out outputs, result);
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
