/*
 * Distinct exception type; the only member is a constructor passing the message to the base.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidSiteException : RenrotecBaseException
    {
        public RenrotecInvalidSiteException(string message) : base(message) { }
    }
}
