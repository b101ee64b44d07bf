/*
 * Separate exception type, carrying the DataContract attribute, whose single constructor forwards
 * its message text to the base exception class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecTimeClockCannotAdjustPunchDateTimeException : RenrotecBaseException
    {
        public RenrotecTimeClockCannotAdjustPunchDateTimeException(string message) : base(message) { }
    }
}
