/*
 * Session states exchanged by name through the serializer, each with an explicit number so
 * reordering members keeps their values.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data
{
    /// <summary>
    /// With no Namespace argument, it takes the serializer's default contract namespace, unlike the
    /// message types.
    /// </summary>
    [DataContract]
    public enum SessionStateCode
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Created= 1,
        [EnumMember]
        Seated = 2,
        [EnumMember]
        OrderSent = 3,
        [EnumMember]
        CheckCreated = 4,
        [EnumMember]
        PaymentAdded = 5,
        [EnumMember]
        CheckPaid = 6,
        [EnumMember]
        Scheduled = 7,
        [EnumMember]
        Cashedout = 8,
        [EnumMember]
        Open = 9,
        [EnumMember]
        InPlay = 10,
        [EnumMember]
        Locked = 11,
        [EnumMember]
        CashedOut = 12,
        [EnumMember]
        Undefined = 13,
        /// <summary>
        /// Uses Int32.MaxValue, the largest possible value, set apart from the 0 to 13 run.
        /// </summary>
        [EnumMember]
        Closed = Int32.MaxValue
    }
}
