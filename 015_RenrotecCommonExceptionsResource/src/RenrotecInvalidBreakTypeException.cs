/*
 * Fault detail for an invalid break type; it adds no data beyond the base message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidBreakTypeException : RenrotecBaseException
    {
        public RenrotecInvalidBreakTypeException(string message) : base(message) { }
    }
}
