/*
 * Declares an exception type with no members of its own beyond a constructor forwarding its
 * message.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecInvalidServerConfiguration : RenrotecBaseException
    {
        public RenrotecInvalidServerConfiguration(string message) : base(message) { }
    }
}
