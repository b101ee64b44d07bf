/*
 * Separate exception type with no members of its own beyond a constructor forwarding the message
 * to the base.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecTimeClockNowIsLessThanLastPunchTime : RenrotecBaseException
    {
        public RenrotecTimeClockNowIsLessThanLastPunchTime(string message) : base(message) { }
    }
}
