using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Renrotec.Common.Session
{
    [DataContract]
    public enum UserSessionHandling
    {
        [EnumMember]
        Standard,
        [EnumMember]
        PreOrder,
        [EnumMember]
        ParkedOrder,
        [EnumMember]
        AdvanceOrder,
    }
}
