/*
 * Distinct exception type with one constructor passing the message on to the base class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecScaleException : RenrotecBaseException
    {
        public RenrotecScaleException(string message) : base(message) { }
    }
}
