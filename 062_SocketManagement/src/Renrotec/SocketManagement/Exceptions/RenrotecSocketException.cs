/*
 * Exception derived from RenrotecBaseException that carries only a message and is marked as a data
 * contract.
 */
using System.Runtime.Serialization;
using Renrotec.Common.Exceptions;

namespace Renrotec.SocketManagement.Exceptions
{
    [DataContract]
    public class RenrotecSocketException : RenrotecBaseException
    {
        public RenrotecSocketException(string message) : base(message) { }
    }

}
