using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Description;
using System.Linq;

namespace Renrotec.Common.WCF
{
    /// <summary>
    /// Factory class for generating out of the box service host objects.
    /// </summary>
    public static class ServiceHostFactory
    {
        /// <summary>
        /// Creates a new <typeparam name="ServiceHost"/> instance that uses NetMsmqBinding,
        /// no dead letter setting is passed for this binding and hence will be disabled.
        /// </summary>
        /// <param name="host"></param>
        /// <param name="contract"></param>
        /// <param name="baseAddress"></param>
        /// <returns></returns>
        public static ServiceHost CreateMsmqService(Type host, Type contract, string baseAddress)
        {
            var serviceHost = new ServiceHost(host)
            {
                Description = {
                    Behaviors = { 
                        new ServiceMetadataBehavior()
                        {
                            HttpGetEnabled = false
                        }
                    }
                }
            };

            serviceHost.AddServiceEndpoint(contract, BindingFactory.CreateNetMsmqBinding(), baseAddress);
            return serviceHost;
        }

        /// <summary>
        /// Creates a new <typeparam name="ServiceHost"/> instance that uses NetMsmqBinding,
        /// this enabled dead letter settings for this binding and points messages to the
        /// DeadLetterQueue specified in the <param name="deadLetterQueue"/> parameter.
        /// </summary>
        /// <param name="host"></param>
        /// <param name="contract"></param>
        /// <param name="baseAddress"></param>
        /// <param name="deadLetterQueue"></param>
        /// <returns></returns>
        public static ServiceHost CreateMsmqService(Type host, Type contract, string baseAddress, string deadLetterQueue)
        {
            var dlqUri = new Uri(deadLetterQueue);
            var serviceHost = new ServiceHost(host)
            {
                Description = {
                    Behaviors = { 
                        new ServiceMetadataBehavior()
                        {
                            HttpGetEnabled = false
                        }
                    }
                }
            };

            serviceHost.AddServiceEndpoint(contract, BindingFactory.CreateNetMsmqBinding(dlqUri), baseAddress);
            return serviceHost;
        }

        /// <summary>
        /// Creates a new <typeparam name="ServiceHost"/> instance that uses NetNamedPipe
        /// </summary>
        /// <param name="host"></param>
        /// <param name="contract"></param>
        /// <param name="baseAddress"></param>
        /// <returns></returns>
        public static ServiceHost CreateNamedPipeService(Type host, Type contract, string baseAddress)
        {
            var serviceHost = new ServiceHost(host,
                new Uri(baseAddress))
            {
                Description = {
                    Behaviors = { 
                        new ServiceMetadataBehavior()
                        {
                            HttpGetEnabled = false
                        }
                    }
                }
            };

            serviceHost.AddServiceEndpoint(contract, BindingFactory.CreateNamedPipeBinding(), string.Empty);
            return serviceHost;
        }

        /// <summary>
        /// Configures the service host to run as an HTTP Service.
        /// Generates a 'plain' HTTP endpoint, a 'secured' HTTPS endpoint, a JSON web endpoint, and a Metadata Exchange endpoint.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="contract"></param>
        /// <param name="securedPortNumber"></param>
        /// <returns></returns>
        public static ServiceHost ConfigureWebService(ServiceHost service, Type contract, int securedPortNumber)
        {
            if (service.BaseAddresses.Any() == false)
                throw new InvalidOperationException("Service host must have atleast one base address.");

            var serviceUri = service.BaseAddresses[0];

            var httpUri = new UriBuilder("http",
                serviceUri.Host, serviceUri.Port, serviceUri.AbsolutePath).Uri;

            var httpsUri = new UriBuilder("https",
                serviceUri.Host, securedPortNumber, serviceUri.AbsolutePath).Uri;

            var webHttpUri = new UriBuilder("http",
                serviceUri.Host, serviceUri.Port, serviceUri.AbsolutePath + "/json").Uri;

            var mexUri = new UriBuilder("http",
                serviceUri.Host, serviceUri.Port, serviceUri.AbsolutePath + "/mex").Uri;

            service.Description.Behaviors.Add(new ServiceMetadataBehavior() { HttpGetEnabled = true });
            service.Description.Behaviors.Add(new UseRequestHeadersForMetadataAddressBehavior());
            service.Description.Behaviors.Add(new ServiceMessageInspectorBehavior());

            var basicEp = service.AddServiceEndpoint(contract,
                BindingFactory.CreateBasicHttpBinding(), httpUri);

            var reliableEp = service.AddServiceEndpoint(contract,
                BindingFactory.CreateWsHttpBinding(SecurityMode.Transport), httpsUri);

            var webEp = service.AddServiceEndpoint(contract,
                BindingFactory.CreateWebHttpBinding(), webHttpUri);

            service.AddServiceEndpoint(typeof(IMetadataExchange), MetadataExchangeBindings.CreateMexHttpBinding(), mexUri);

            SetMaxItemsInObjectGraph(basicEp, int.MaxValue);
            SetMaxItemsInObjectGraph(reliableEp, int.MaxValue);
            SetMaxItemsInObjectGraph(webEp, int.MaxValue);

            // JSON
            var newtonsoftJsonWebHttpBehavior = new NewtonsoftJsonWebBehavior() { AutomaticFormatSelectionEnabled = true, HelpEnabled = true};
            webEp.EndpointBehaviors.Add(newtonsoftJsonWebHttpBehavior);
            return service;
        }

        static void SetMaxItemsInObjectGraph(ServiceEndpoint ep, int limit)
        {
            foreach (var op in ep.Contract.Operations)
            {
                op.Behaviors.Find<DataContractSerializerOperationBehavior>().MaxItemsInObjectGraph = limit;
            }
        }
    }
}
