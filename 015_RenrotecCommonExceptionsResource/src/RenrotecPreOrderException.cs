/*
 * DataContract-marked exception type; one constructor forwards the message to the base exception
 * class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecPreOrderException : RenrotecBaseException
    {
        public RenrotecPreOrderException(string message) : base(message) { }
    }
}
