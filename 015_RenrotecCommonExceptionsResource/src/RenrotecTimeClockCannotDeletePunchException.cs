/*
 * Exception type that stores nothing itself; its constructor forwards the message to the base
 * exception class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecTimeClockCannotDeletePunchException : RenrotecBaseException
    {
        public RenrotecTimeClockCannotDeletePunchException(string message) : base(message) { }
    }
}
