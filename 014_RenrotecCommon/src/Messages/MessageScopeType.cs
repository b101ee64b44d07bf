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

        /// <summary>
        /// int.MaxValue has all 31 low bits set, so System overlaps every other scope value, 1
        /// through 4096.
        /// </summary>
        [EnumMember]
        System = int.MaxValue,

        /// <summary>
        /// Shares 0 with Subscribers, so the two compare equal and cannot be told apart at runtime.
        /// </summary>
        None = 0,

        [EnumMember]
        Self = 1,

        [EnumMember]
        Room = 2,

        [EnumMember]
        Layout = 4,

        [EnumMember]
        Controller = 8,

        [EnumMember]
        Server = 16,

        [EnumMember]
        Local = 32,

        [EnumMember]
        Broadcast = 64,

        [EnumMember]
        GlobalScope = 128,

        [EnumMember]
        InstanceOnly = 256,

        [EnumMember]
        ObjectScope = 512,

        [EnumMember]
        ExcludeSender = 1024,

        [EnumMember]
        ExcludeMessageSource = 2048,

        [EnumMember]
        All = 4096,
        #endregion
    }
}
