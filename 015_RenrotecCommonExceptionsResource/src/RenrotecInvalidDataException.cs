/*
 * Fault detail for invalid data; the constructor's message is all it carries.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidDataException : RenrotecBaseException
    {
        public RenrotecInvalidDataException(string message) : base(message) { }
    }
}
