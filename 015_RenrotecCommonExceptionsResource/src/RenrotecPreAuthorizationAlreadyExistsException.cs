/*
 * Declares an exception type with no state of its own beyond the message forwarded to the base
 * class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecPreAuthorizationAlreadyExistsException : RenrotecBaseException
    {
        public RenrotecPreAuthorizationAlreadyExistsException(string message) : base(message) { }
    }
}
