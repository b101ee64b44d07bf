/*
 * Hooks per-argument validation into WCF dispatch. When the host opens, ApiValidationBehavior,
 * which configuration creates through ApiValidationBehaviorElement, walks each application
 * endpoint. It maps every contract operation to the service class method that implements it and
 * reads that method's ApiValidationAttribute instances. Each attribute finds its parameter's
 * position in the request message and adds a ValidationInspector to the dispatch operation. On
 * each call, the inspector hands the argument at that position to the validator before the
 * operation runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Renrotec.WebServices.ValidationHandlers
{
    /// <summary>
    /// Validates the named argument of the operation with the given IApiValidator before the
    /// operation runs; the validator's fault goes back to the caller. A method may carry several
    /// (WCF keeps one operation behavior per type), so ApiValidationBehavior applies them all.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ApiValidationAttribute : Attribute
    {
        public string ParameterName { get; private set; }
        public Type ValidatorType { get; private set; }

        public ApiValidationAttribute(string parameterName, Type validatorType)
        {
            ParameterName = parameterName;
            ValidatorType = validatorType;
        }

        internal void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation)
        {
            // Messages[0] is the request message, and its body parts follow the order of the
            // arguments WCF passes to BeforeCall, so a part's index is the argument's index: for
            // Get(string id, int count) with ParameterName "count" the index is 1.
            var parts = operationDescription.Messages[0].Body.Parts;
            // For an unknown name, FirstOrDefault gives null and IndexOf(null) gives -1, so a
            // misspelled ParameterName stops the host from opening instead of failing on each
            // call.
            var index = parts.IndexOf(parts.FirstOrDefault(p => p.Name == ParameterName));
            if (index < 0)
                throw new InvalidOperationException(string.Format("Operation {0} has no parameter {1}.", operationDescription.Name, ParameterName));

            // ValidatorType needs a public parameterless constructor and must implement
            // IApiValidator, or this line throws. One validator instance is made per attribute per
            // endpoint operation and then serves every call to it.
            dispatchOperation.ParameterInspectors.Add(new ValidationInspector(index, (IApiValidator)Activator.CreateInstance(ValidatorType)));
        }

        private class ValidationInspector : IParameterInspector
        {
            private readonly int _index;
            private readonly IApiValidator _validator;

            public ValidationInspector(int index, IApiValidator validator)
            {
                _index = index;
                _validator = validator;
            }

            public object BeforeCall(string operationName, object[] inputs)
            {
                // An exception from Validate leaves BeforeCall, so WCF does not invoke the
                // operation. Null is returned because AfterCall uses no correlation state.
                _validator.Validate(inputs[_index]);
                return null;
            }

            public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            {
            }
        }
    }

    /// <summary>
    /// Service behavior ("apiValidation" in App.config) that applies the [ApiValidation] attributes
    /// of the service class's methods to their operations.
    /// </summary>
    public class ApiValidationBehavior : IServiceBehavior
    {
        /// <summary>
        /// This behavior has nothing to check or add to the bindings; it only changes dispatch.
        /// </summary>
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (var dispatcher in serviceHostBase.ChannelDispatchers.OfType<ChannelDispatcher>())
            {
                foreach (var endpoint in dispatcher.Endpoints.Where(e => !e.IsSystemEndpoint))
                {
                    // Matches the runtime endpoint to its description by contract name and
                    // namespace. Contracts the service type does not implement are also skipped,
                    // since GetInterfaceMap below requires an implemented interface.
                    var contract = serviceDescription.Endpoints.FirstOrDefault(e => e.Contract.Name == endpoint.ContractName && e.Contract.Namespace == endpoint.ContractNamespace)?.Contract;
                    // The metadata endpoints (the HTTP GET page, /mex), which Mono does not mark as system endpoints.
                    if (contract == null || !contract.ContractType.IsAssignableFrom(serviceDescription.ServiceType))
                        continue;
                    var map = serviceDescription.ServiceType.GetInterfaceMap(contract.ContractType);
                    foreach (var operation in contract.Operations)
                    {
                        // Takes whichever method the contract declares for the operation:
                        // synchronous, Task-based, or the Begin method of an asynchronous pair.
                        var contractMethod = operation.SyncMethod ?? operation.TaskMethod ?? operation.BeginMethod;
                        // The interface map turns the contract method into the class method,
                        // because the attributes are read from the service class, not from the
                        // interface.
                        var serviceMethod = map.TargetMethods[Array.IndexOf(map.InterfaceMethods, contractMethod)];
                        // Passing true for inherit also finds attributes declared on a base-class
                        // method that the service method overrides.
                        foreach (ApiValidationAttribute validation in serviceMethod.GetCustomAttributes(typeof(ApiValidationAttribute), true))
                        {
                            // DispatchRuntime.Operations is keyed by operation name. A contract
                            // exposed on several endpoints gets its own inspectors on each
                            // endpoint's runtime.
                            validation.ApplyDispatchBehavior(operation, endpoint.DispatchRuntime.Operations[operation.Name]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lets configuration name the behavior. CreateBehavior returns a new ApiValidationBehavior
    /// each time, and that behavior holds no state.
    /// </summary>
    public class ApiValidationBehaviorElement : BehaviorExtensionElement
    {
        public override Type BehaviorType => typeof(ApiValidationBehavior);

        protected override object CreateBehavior() => new ApiValidationBehavior();
    }
}
