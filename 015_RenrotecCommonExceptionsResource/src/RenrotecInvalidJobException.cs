/*
 * Fault detail for an invalid job; the constructor's message is all it carries.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidJobException : RenrotecBaseException
    {
        public RenrotecInvalidJobException(string message) : base(message) { }
    }
}
