using System;
using System.Linq;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Renrotec.WebServices.ValidationHandlers
{
    /// <summary>
    /// Validates the named argument of the operation with the given IApiValidator before the
    /// operation runs; the validator's fault goes back to the caller.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ApiValidationAttribute : Attribute, IOperationBehavior
    {
        public string ParameterName { get; private set; }
        public Type ValidatorType { get; private set; }

        public ApiValidationAttribute(string parameterName, Type validatorType)
        {
            ParameterName = parameterName;
            ValidatorType = validatorType;
        }

        public void Validate(OperationDescription operationDescription)
        {
        }

        public void AddBindingParameters(OperationDescription operationDescription, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(OperationDescription operationDescription, ClientOperation clientOperation)
        {
        }

        public void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation)
        {
            var parts = operationDescription.Messages[0].Body.Parts;
            var index = parts.IndexOf(parts.FirstOrDefault(p => p.Name == ParameterName));
            if (index < 0)
                throw new InvalidOperationException(string.Format("Operation {0} has no parameter {1}.", operationDescription.Name, ParameterName));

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
                _validator.Validate(inputs[_index]);
                return null;
            }

            public void AfterCall(string operationName, object[] outputs, object returnValue, object correlationState)
            {
            }
        }
    }
}
