/*
 * Declares a DataContract-marked exception type whose one constructor hands the message to the
 * base class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidMenuException : RenrotecBaseException
    {
        public RenrotecInvalidMenuException(string message) : base(message) { }
    }
}
