/*
 * Event recording a user session's state: session and site ids, business date, schema version,
 * state code and a string payload. Private fields hold the data and are serialized under explicit
 * names, so a field can be renamed without changing the wire format, but changing a Name value
 * does change it. Public getters with protected setters make it read-only outside derived types.
 * The constructor fills every field through those setters, and the Created and Updated subclasses
 * pass their arguments straight through.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data
{
    [DataContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class UserSessionSnapshot : Event
    {
        [DataMember(Name = "UserSessionId")]
        private Guid _userSessionId;

        [DataMember(Name = "SiteId")]
        private Guid _siteId;

        [DataMember(Name = "BusinessDate")]
        private DateTime _businessDate;

        [DataMember(Name = "SchemaVersion")]
        private Int32 _schemaVersion;

        /// <summary>
        /// Serialized under the name SessionStateCode, not State as the property is called.
        /// </summary>
        [DataMember(Name = "SessionStateCode")]
        private SessionStateCode _state;

        [DataMember(Name = "SessionData")]
        private String _sessionData;

        public Guid UserSessionId
        {
            get { return _userSessionId; }
            protected set { _userSessionId = value; }
        }

        public Guid SiteId
        {
            get { return _siteId; }
            protected set { _siteId = value; }
        }

        public DateTime BusinessDate
        {
            get { return _businessDate; }
            protected set { _businessDate = value; }
        }

        public Int32 SchemaVersion
        {
            get { return _schemaVersion; }
            protected set { _schemaVersion = value; }
        }

        public SessionStateCode State
        {
            get { return _state; }
            protected set { _state = value; }
        }

        public String SessionData
        {
            get { return _sessionData; }
            protected set { _sessionData = value; }
        }

        /// <summary>
        /// The Version inherited from Event is not set here and stays 0.
        /// </summary>
        public UserSessionSnapshot(Guid userSessionId, Guid siteId, DateTime businessDate, Int32 schemaVersion, SessionStateCode state, string sessionData)
        {
            UserSessionId = userSessionId;
            SiteId = siteId;
            BusinessDate = businessDate;
            SchemaVersion = schemaVersion;
            State = state;
            SessionData = sessionData;
        }
    }
}
