/*
 * Request to unlock a check, with the same fields, serialized names and constructor shape as the
 * lock request. It derives from no base, so it carries no CommandId and is not an IMessage.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data
{
    [DataContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class UnlockCheckRequest
    {
        [DataMember(Name = "CheckId")]
        private Guid _checkId;

        [DataMember(Name = "RequestedBy")]
        private Guid _requestedBy;

        [DataMember(Name = "RequestedFrom")]
        private Guid _requestedFrom;

        /// <summary>
        /// The constructor never assigns this, so it stays 0 unless a derived class or
        /// deserialization sets it.
        /// </summary>
        [DataMember(Name = "SchemaVersion")]
        private Int32 _schemaVersion;

        /// <summary>
        /// Arguments go in the order check, user, origin: user becomes RequestedBy and from becomes
        /// RequestedFrom. DataContractSerializer needs no parameterless constructor to rebuild it.
        /// </summary>
        public UnlockCheckRequest(Guid checkId, Guid user, Guid from)
        {
            _checkId = checkId;
            _requestedFrom = from;
            _requestedBy = user;
        }

        public Guid CheckId { get { return _checkId; } protected set { _checkId = value; } }
        public Guid RequestedFrom { get { return _requestedFrom; } protected set { _requestedFrom = value; } }
        public Guid RequestedBy { get { return _requestedBy; } protected set { _requestedBy = value; } }
        public Int32 SchemaVersion { get { return _schemaVersion; } protected set { _schemaVersion = value; } }
    }
}
