/*
 * Data-contract enum with two serializable values, Registration and Ping.
 */
using System.Runtime.Serialization;

namespace Renrotec.SocketManagement.SocketService
{
    [DataContract]
    public enum SocketMessageType
    {
        [EnumMember]
        Registration,

        [EnumMember]
        Ping
    }
}
