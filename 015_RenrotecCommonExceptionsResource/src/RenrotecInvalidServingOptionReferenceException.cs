/*
 * Separate exception type for catch filters; the constructor passes only its message text to the
 * base exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidServingOptionReferenceException : RenrotecBaseException
    {
        public RenrotecInvalidServingOptionReferenceException(string message) : base(message) { }
    }
}
