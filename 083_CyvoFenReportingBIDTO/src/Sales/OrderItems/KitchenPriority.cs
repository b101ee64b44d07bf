/*
 * Normal is 0 and High 1, while Maximum is int.MaxValue, 2147483647, so it ranks above any other
 * value.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    [Serializable]
    [DataContract]
    public enum KitchenPriority
    {
        [EnumMember()]
        Normal,
        [EnumMember()]
        High,
        [EnumMember()]
        Maximum = int.MaxValue
    }
}
