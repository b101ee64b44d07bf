/*
 * At dispatch time, adds a call context initializer to every operation of every endpoint.
 * BeforeInvoke installs a synchronization context that holds the call's OperationContext and hands
 * the old context to AfterInvoke, which restores it. Awaits inside the operation capture that
 * context, so their continuations go through Post or Send into Run. Run sets
 * OperationContext.Current and the synchronization context for the callback, then restores the
 * thread's previous values.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;

namespace Renrotec.WebServices.WCF
{
    /// <summary>
    /// Runs each operation under a synchronization context that carries the call's
    /// OperationContext, so continuations of awaited work still see OperationContext.Current.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SaveOperationContextInSynchronizationContextAttribute : Attribute, IServiceBehavior
    {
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
                // Only ChannelDispatcher has endpoints to walk; other dispatcher kinds are passed
                // over.
                var dispatcher = dispatcherBase as ChannelDispatcher;
                if (dispatcher == null)
                    continue;

                foreach (EndpointDispatcher endpoint in dispatcher.Endpoints)
                {
                    // No endpoint is filtered out, and each operation gets its own initializer
                    // instance.
                    foreach (DispatchOperation operation in endpoint.DispatchRuntime.Operations)
                        operation.CallContextInitializers.Add(new OperationContextInitializer());
                }
            }
        }

        private class OperationContextInitializer : ICallContextInitializer
        {
            public object BeforeInvoke(InstanceContext instanceContext, IClientChannel channel, Message message)
            {
                var previous = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(new OperationContextSynchronizationContext(OperationContext.Current));
                // The previous context returns to AfterInvoke as correlationState, so the thread
                // leaves the call with what it had before.
                return previous;
            }

            public void AfterInvoke(object correlationState)
            {
                // Restores whatever was current before the call, null included.
                SynchronizationContext.SetSynchronizationContext((SynchronizationContext)correlationState);
            }
        }

        private class OperationContextSynchronizationContext : SynchronizationContext
        {
            private readonly OperationContext _context;

            public OperationContextSynchronizationContext(OperationContext context)
            {
                _context = context;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                // Post runs the callback later on a pool thread, where neither context is set, so
                // Run must install both.
                ThreadPool.QueueUserWorkItem(_ => Run(d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                // Send runs the callback inline on the calling thread.
                Run(d, state);
            }

            public override SynchronizationContext CreateCopy()
            {
                // Copies share the same OperationContext object rather than a snapshot of it.
                return new OperationContextSynchronizationContext(_context);
            }

            private void Run(SendOrPostCallback d, object state)
            {
                var previousContext = OperationContext.Current;
                var previousSync = SynchronizationContext.Current;
                OperationContext.Current = _context;
                // Installing this context again makes awaits inside the callback capture it too,
                // so later continuations keep the OperationContext.
                SynchronizationContext.SetSynchronizationContext(this);
                try
                {
                    d(state);
                }
                finally
                {
                    // The finally block restores both values even if the callback throws, so the
                    // pool thread does not keep this call's context.
                    OperationContext.Current = previousContext;
                    SynchronizationContext.SetSynchronizationContext(previousSync);
                }
            }
        }
    }
}
