/*
 * Fault detail for an invalid area; it adds no data beyond the base message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidAreaException : RenrotecBaseException
    {
        public RenrotecInvalidAreaException(string message) : base(message) { }
    }
}
