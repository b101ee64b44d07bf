/*
 * Serializable data-contract enum of order types. Unknown is -1, so the three real kinds keep the
 * values 0 to 2.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    [Serializable]
    [DataContract]
    public enum OrderType
    {
        [EnumMember]
        Unknown = -1,
        [EnumMember]
        DineIn = 0,
        [EnumMember]
        Takeout = 1,
        [EnumMember]
        Delivery = 2,
    }
}
