/*
 * WCF service behavior, applied as an attribute, that attaches a parameter inspector from
 * PerformanceCounterFactory to every dispatch operation on every endpoint when the host applies
 * its behaviors. Whether it does anything is fixed at construction from an application setting and
 * the telemetry client's enabled state. For each operation it finds the request and reply
 * parameter names in the service description and passes them, with the category and operation
 * name, to the inspector. A failure on one endpoint is logged, and the remaining endpoints are
 * still processed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using log4net;
using Renrotec.Common.Utils;
using Microsoft.ApplicationInsights.DataContracts;

namespace Renrotec.WebServices.Performance
{
    /// <summary>
    /// A WCF behavior used to instrument services and endpoints with performance counters that measure operations/second 
    /// and average latency across all operations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = true)]
    public class PerformanceCountersAttribute : Attribute, IServiceBehavior
    {
        private static readonly ILog Log = PerformanceCounterFactory.Logger;

        private bool Enabled          { get; set; }
        private string Category       { get; set; }
        private string Description    { get; set; }

        /// <summary>
        /// Enabled is read once here, so later changes to the setting or to the telemetry state do
        /// not affect an attribute that has already been created.
        /// </summary>
        protected PerformanceCountersAttribute()
        {
            Enabled = ApplicationSettings.ServicePerformanceMetricsEnabled && PerformanceCounterFactory.IsEnabled;
        }

        public PerformanceCountersAttribute(string CategoryName, string CategoryDescription) : this()
        {
            Category = CategoryName;
            Description = CategoryDescription;
        }
        /// <summary>
        /// Neither Validate nor AddBindingParameters contributes anything; all the work happens in
        /// ApplyDispatchBehavior.
        /// </summary>
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase) { }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters) { }

        /// <summary>
        /// Matches the operation name case-insensitively and uses the first match. Messages[0] is
        /// the request; Messages[1], if present, is the reply, so a one-way operation gets an empty
        /// output array. Parts are ordered by Index so the names line up with argument positions;
        /// for example, Op(int a, string b) gives ["a","b"]. An unknown name yields two empty
        /// arrays.
        /// </summary>
        private Tuple<string[], string[]> GetInputOutputParameters(ServiceEndpoint endpoint, string operationName)
        {
            var inputchannelMethodParams = new string[0];
            var outputchannelMethodParams = new string[0];
            IEnumerable<OperationDescription> operations = endpoint.Contract.Operations.Where(x => x.Name.Equals(operationName,StringComparison.OrdinalIgnoreCase));
            if (operations.Count() > 0)
            {
                inputchannelMethodParams = operations.First().Messages[0].Body.Parts.OrderBy(mpd => mpd.Index).Select(mpd => mpd.Name).ToArray();

                if (operations.First().Messages.Count > 1)
                {
                    outputchannelMethodParams = operations.First().Messages[1].Body.Parts.OrderBy(mpd => mpd.Index).Select(mpd => mpd.Name).ToArray();
                }
            }

            return new Tuple<string[],string[]>(inputchannelMethodParams,outputchannelMethodParams);
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            Log.InfoFormat("PerformanceCountersAttribute ApplyDispatchBehavior: isEnabled = {0} for {1}", Enabled, serviceHostBase.Description.ServiceType.FullName);

            // When disabled, only the log line above is written and no inspectors are attached.
            if (Enabled == false) return;

            foreach (var channelDispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                var channelDispatcher = (ChannelDispatcher)channelDispatcherBase;
                foreach (var endpoint in channelDispatcher.Endpoints)
                {
                    // The try wraps a whole endpoint, so an exception partway through leaves that
                    // endpoint's earlier operations instrumented and skips the rest of its
                    // operations.
                    try
                    {
                        Log.Debug("Apply to EndpointDispatcher: " + endpoint.EndpointAddress);
                        foreach (var operation in endpoint.DispatchRuntime.Operations)
                        {
                            Log.DebugFormat("Apply to DispatchOperation:  type={0} method={1}", serviceDescription.ServiceType.FullName, operation.Name);

                            // Parameter names are always looked up on the first endpoint in the
                            // service description, whichever dispatcher endpoint is being
                            // processed.
                            var operationParameters = GetInputOutputParameters(serviceDescription.Endpoints.First(), operation.Name);

                            IParameterInspector inspector = PerformanceCounterFactory.CreateEndpointCounters(Category, operation.Name, operationParameters.Item1, operationParameters.Item2);
                            // Each operation on each endpoint gets its own new inspector instance.
                            operation.ParameterInspectors.Add(inspector);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.ErrorFormat("Error applying performance counters to {0}{1}{2}", endpoint.EndpointAddress, Environment.NewLine, ex);
                    }
                }
            }
        }
    }
}
