// Stand-in for Audit.WCF: [AuditBehavior] on a service operation audits each of its calls.
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Audit.WCF
{
    [AttributeUsage(AttributeTargets.Method)]
    public class AuditBehaviorAttribute : Attribute, IOperationBehavior
    {
        /// <summary>Event type of the audit events; {contract} and {operation} are replaced by the contract and operation names.</summary>
        public string EventType { get; set; } = "{operation}";

        public void AddBindingParameters(OperationDescription operationDescription, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(OperationDescription operationDescription, ClientOperation clientOperation)
        {
        }

        public void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation)
        {
            var eventType = EventType
                .Replace("{contract}", operationDescription.DeclaringContract.Name)
                .Replace("{operation}", operationDescription.Name);
            dispatchOperation.Invoker = new AuditOperationInvoker(dispatchOperation.Invoker, operationDescription, eventType);
        }

        public void Validate(OperationDescription operationDescription)
        {
        }
    }
}
