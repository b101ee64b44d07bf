/*
 * A business-day session for a site and server. It carries opaque session data as bytes and turns
 * the bytes into an object on demand. The constructor sets a new id and today's local date. The
 * byte array is the serialized member, and the object built from it is cached privately.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.Common.Utilities;

namespace Renrotec.DAL.DTO.Sessions
{
    [Serializable]
    [DataContract()]
    public class DailySession
    {
        private byte[] _sessionData;
        private ISerializable _serializableSessionData;

        /// <summary>
        /// Deserializes on first read and caches the result. If the bytes do not give an
        /// ISerializable, the cast yields null and the next read tries again.
        /// </summary>
        private ISerializable SerializableSessionData
        {
            get
            {
                if (_serializableSessionData == null && _sessionData != null)
                {
                    _serializableSessionData = ObjUtils.Deserialize(_sessionData) as ISerializable;
                }

                return _serializableSessionData;
            }
            set { _serializableSessionData = value; }
        }

        public DailySession()
        {
            DailySessionId = Guid.NewGuid();
            BusinessDate = DateTime.Now.Date;
        }

        [DataMember]
        public Guid DailySessionId { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public Guid SiteServerId { get; set; }

        [DataMember]
        public DateTime BusinessDate { get; set; }

        [DataMember]
        public byte[] SessionData
        {
            get { return _sessionData; }
            set { _sessionData = value; }
        }

        public ISerializable GetSerializableSessionData()
        {
            return SerializableSessionData;
        }
    }
}
