/*
 * Data contract carrying a message and an inner exception for a service fault; it is not itself an
 * Exception type.
 */
using System;
using System.Runtime.Serialization;

namespace TorveTec.Application.ServerSyncManager.Infrastructure.Exceptions {
    /// <summary>
    /// With [DataContract], only the two [DataMember] properties are serialized; the public fields
    /// behind them are not.
    /// </summary>
    [DataContract]
    public class WebSyncFaultException {
        public string message;
        public Exception innerException;

        public WebSyncFaultException(string message, Exception innerException) {
            this.message = message;
            this.innerException = innerException;
        }

        [DataMember]
        public string Message {
            get { return message; }
            set { message = value; }
        }

        [DataMember]
        public Exception InnerException {
            get { return innerException; }
            set { innerException = value; }
        }
    }
}
