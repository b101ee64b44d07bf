/*
 * Separate exception type whose lone constructor passes the message to the base class; no fields
 * are added.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidUserJobException : RenrotecBaseException
    {
        public RenrotecInvalidUserJobException(string message) : base(message) { }
    }
}
