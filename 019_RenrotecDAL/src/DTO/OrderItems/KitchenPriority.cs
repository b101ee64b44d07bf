/*
 * Priority levels for kitchen order items, serialized by member name.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.OrderItems
{
    [Serializable]
    [DataContract]
    public enum KitchenPriority
    {
        [EnumMember]
        Normal = 0,
        [EnumMember]
        High = 1,
        /// <summary>
        /// int.MaxValue makes Maximum compare above every other member, including the later ones up
        /// to Standard (5).
        /// </summary>
        [EnumMember]
        Maximum = int.MaxValue,
        [EnumMember]
        FireNow = 2,
        [EnumMember]
        HighRush = 3,
        [EnumMember]
        Rush = 4,
        [EnumMember]
        Standard = 5
    }
}
