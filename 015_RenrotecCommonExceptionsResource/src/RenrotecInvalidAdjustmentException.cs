/*
 * Fault detail for an invalid adjustment; it adds no data beyond the base message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidAdjustmentException : RenrotecBaseException
    {
        public RenrotecInvalidAdjustmentException(string message) : base(message) { }
    }
}
