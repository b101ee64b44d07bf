using System.ServiceModel;
using Renrotec.Common.WCF;

namespace Renrotec.Common.Exceptions
{
    public static class RenrotecExceptionExtensions
    {
        /// <summary>
        /// Wraps the fault detail in a FaultException of its own type, as RenrotecExceptionWrapper.Throw does.
        /// </summary>
        public static FaultException<T> Throw<T>(this T ex) where T : RenrotecBaseException
        {
            return RenrotecExceptionWrapper.Throw(ex);
        }
    }
}
