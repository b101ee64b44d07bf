/*
 * DataContract-marked exception type with no fields; the one constructor forwards the message to
 * the base exception.
 */
using System.Runtime.Serialization;

namespace Renrotec.Common.Exceptions
{
    [DataContract]
    public class RenrotecMissingPrinterConfigurationException : RenrotecBaseException
    {
        public RenrotecMissingPrinterConfigurationException(string message) : base(message) { }
    }
}
