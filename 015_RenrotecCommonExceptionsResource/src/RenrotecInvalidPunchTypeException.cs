/*
 * Distinct exception type with one constructor that sends the message to the base exception class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidPunchTypeException : RenrotecBaseException
    {
        public RenrotecInvalidPunchTypeException(string message) : base(message) { }
    }
}
