/*
 * Declares a separate exception type whose constructor forwards its message, and nothing else, to
 * the base.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecSendOrderException : RenrotecBaseException
    {
        public RenrotecSendOrderException(string message) : base(message) { }
    }
}
