/*
 * Fault detail for an invalid adjustment transaction; it adds no data beyond the base message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidAdjustmentTransaction : RenrotecBaseException
    {
        public RenrotecInvalidAdjustmentTransaction(string message) : base(message) { }
    }
}
