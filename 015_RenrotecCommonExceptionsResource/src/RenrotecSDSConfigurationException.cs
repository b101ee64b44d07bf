/*
 * Exception type of its own for catch filters; the constructor forwards only the message to the
 * base.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecSDSConfigurationException : RenrotecBaseException
    {
        public RenrotecSDSConfigurationException(string message) : base(message) { }
    }
}
