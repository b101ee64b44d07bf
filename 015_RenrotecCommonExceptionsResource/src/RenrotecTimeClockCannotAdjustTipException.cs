/*
 * Declares a distinct exception type; its one constructor passes the given message unchanged to
 * the base exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecTimeClockCannotAdjustTipException : RenrotecBaseException
    {
        public RenrotecTimeClockCannotAdjustTipException(string message) : base(message) { }
    }
}
