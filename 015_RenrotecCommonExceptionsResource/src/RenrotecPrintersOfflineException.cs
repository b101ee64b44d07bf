/*
 * Separate exception type that keeps no fields and hands its message on to the base exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecPrintersOfflineException : RenrotecBaseException
    {
        public RenrotecPrintersOfflineException(string message) : base(message) { }
    }
}
