using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    /// <summary>
    /// Entry methods are stored by number; append new ones after UseDeviceKeypad.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum EntryType
    {
        [EnumMember]
        Manual = 0,
        [EnumMember]
        Swipe = 1,
        [EnumMember]
        CardFile = 2,
        [EnumMember]
        ExternalSwipe = 3,
        [EnumMember]
        ManualEncrypted = 4,
        [EnumMember]
        UseDevice = 5,
        [EnumMember]
        UseDeviceKeypad = 6
        
    }

}
