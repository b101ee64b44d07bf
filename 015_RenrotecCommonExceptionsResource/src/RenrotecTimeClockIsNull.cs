/*
 * Distinct DataContract-marked exception type whose constructor passes the message to the base
 * class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecTimeClockIsNull : RenrotecBaseException
    {
        public RenrotecTimeClockIsNull(string message) : base(message) { }
    }
}
