/*
 * Fault detail for communication errors, carrying just the message passed to the base.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecCommunicationException : RenrotecBaseException
    {
        public RenrotecCommunicationException(string message) : base(message) { }
    }
}
