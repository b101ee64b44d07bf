/*
 * Fault detail for an invalid device; the constructor's message is all it carries.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidDeviceException : RenrotecBaseException
    {
        public RenrotecInvalidDeviceException(string message) : base(message) { }
    }
}
