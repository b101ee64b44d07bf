/*
 * Fault detail for an authorization that already exists; it carries only the base class's message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecAuthorizationAlreadyExistsException : RenrotecBaseException
    {
        public RenrotecAuthorizationAlreadyExistsException(string message) : base(message) { }
    }
}
