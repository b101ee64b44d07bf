using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    /// <summary>
    /// Unknown is int.MaxValue, so zero is NewTransaction and not Unknown.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum TransactionState
    {
        [EnumMember]
        NewTransaction = 0,
        [EnumMember]
        PreAuthorized = 1,
        [EnumMember]
        Captured = 2,
        [EnumMember]
        Settled = 3,
        [EnumMember]
        Cancelled = 4,
        /// <summary>
        /// Kept apart from the ordered states so new states fit below it.
        /// </summary>
        [EnumMember]
        Unknown = int.MaxValue,
        [EnumMember]
        Voided = 5,
        [EnumMember]
        Authorized = 6,
        [EnumMember]
        Approved = 7,
        [EnumMember]
        Pending = 8,
        [EnumMember]
        Closed = 9,
        [EnumMember]
        Opened = 10,
        [EnumMember]
        OrphanRefund = 11,
        [EnumMember]
        Refunded = 12
    }
}
