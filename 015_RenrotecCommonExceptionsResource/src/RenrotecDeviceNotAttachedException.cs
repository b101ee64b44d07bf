/*
 * Fault detail for a device that is not attached; only the message is carried.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecDeviceNotAttachedException : RenrotecBaseException
    {
        public RenrotecDeviceNotAttachedException(string message) : base(message) { }
    }
}
