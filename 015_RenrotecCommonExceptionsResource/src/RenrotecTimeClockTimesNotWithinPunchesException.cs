/*
 * Declares an exception type for catch filters; the only constructor hands its message to the base
 * exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecTimeClockTimesNotWithinPunchesException : RenrotecBaseException
    {
        public RenrotecTimeClockTimesNotWithinPunchesException(string message) : base(message) { }
    }
}
