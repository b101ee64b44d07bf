/*
 * Command asking to lock a check, naming who asked and where from. Its state lives in private
 * fields serialized under fixed names. Public getters with protected setters keep it read-only
 * outside derived types.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data
{
    [DataContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class LockCheckRequest : Command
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
        public LockCheckRequest(Guid checkId, Guid user, Guid from)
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
