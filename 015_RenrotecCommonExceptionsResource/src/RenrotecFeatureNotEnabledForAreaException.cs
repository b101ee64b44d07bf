/*
 * Fault detail for a feature not enabled for an area; only the message is carried.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecFeatureNotEnabledForAreaException : RenrotecBaseException
    {
        public RenrotecFeatureNotEnabledForAreaException(string message) : base(message) { }
    }
}
