/*
 * Separate exception type with one constructor handing the given message to the base exception
 * class.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecKitchenClosedException : RenrotecBaseException
    {
        public RenrotecKitchenClosedException(string message) : base(message) { }
    }
}
