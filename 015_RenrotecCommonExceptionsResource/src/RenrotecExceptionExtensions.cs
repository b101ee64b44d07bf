using System.ServiceModel;

namespace Renrotec.Common.Exceptions
{
    public static class RenrotecExceptionExtensions
    {
        /// <summary>
        /// Wraps the fault detail in a FaultException of its own type, with the detail's message as the reason.
        /// </summary>
        public static FaultException<T> Throw<T>(this T ex) where T : RenrotecBaseException
        {
            return new FaultException<T>(ex, ex.Message);
        }
    }
}
