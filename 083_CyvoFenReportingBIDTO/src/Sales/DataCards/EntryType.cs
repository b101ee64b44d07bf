/*
 * Lists how card data was entered, from Manual at 0 to UseDeviceKeypad at 6; a default-initialized
 * value reads as Manual.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards
{
    [Serializable]
    [DataContract]
    public enum EntryType
    {
        [EnumMember()]
        Manual,
        [EnumMember()]
        Swipe,
        [EnumMember()]
        CardFile,
        [EnumMember()]
        ExternalSwipe,
        [EnumMember()]
        ManualEncrypted,
        [EnumMember()]
        UseDevice,
        [EnumMember()]
        UseDeviceKeypad
    }
}
