/*
 * DataContract-marked exception type whose constructor hands the message to the base class and
 * nothing else.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidSessionException : RenrotecBaseException
    {
        public RenrotecInvalidSessionException(string message) : base(message) { }
    }
}
