using System;
using System.Runtime.Serialization;

namespace Renrotec.Common.Messages
{
    [Serializable]
    [DataContract]
    public enum MessageScopeType
    {
        #region MessageTypeScope

        [EnumMember]
        Subscribers = 0,

        [EnumMember]
        System = int.MaxValue,
        #endregion
    }
}
