/*
 * Lists order fulfilment modes; UNKNOWN is set to -1, so DineIn takes 0 and is what a
 * default-initialized value reads as.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.Orders
{
    [Serializable]
    [DataContract]
    public enum OrderType
    {
        [EnumMember()]
        UNKNOWN = -1,

        [EnumMember()]
        DineIn,

        [EnumMember()]
        Takeout,

        [EnumMember()]
        Delivery,

        [EnumMember()]
        DriveThru,

        /// <summary>
        /// These three are obsolete with warnings only, keeping values 4 to 6 usable.
        /// </summary>
        [Obsolete("PreOrder mode is invalid", false)]
        [EnumMember()]
        PreOrder,

        [Obsolete("Use Takeout instead", false)]
        [EnumMember()]
        OnlineOrder,

        [Obsolete("Use Takeout instead", false)]
        [EnumMember()]
        AdvanceOrder
    }
}
