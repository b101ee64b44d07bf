/*
 * DataContract-marked exception type that keeps no state and passes its message text on to the
 * base exception class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecTimeClockUserAlreadyClockedInException : RenrotecBaseException
    {
        public RenrotecTimeClockUserAlreadyClockedInException(string message) : base(message) { }
    }
}
