/*
 * Authorization outcomes for payments, in which several names are aliases that share another
 * member's number.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [Serializable]
    [DataContract]
    public enum AuthorizationStatus
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Approved = 1,
        [EnumMember]
        Declined = 2,
        [EnumMember]
        Pending = 3,
        /// <summary>
        /// Completed, Accepted, FullyAuthorized and PaymentApproved all equal Approved (1), so a
        /// status of 1 equals each of them and ToString may return any of these names.
        /// </summary>
        [EnumMember]
        Completed = Approved,
        [EnumMember]
        Authorized = 5,
        [EnumMember]
        Failed = 6,
        [EnumMember]
        Success = 7,
        [EnumMember]
        Accepted = Approved,
        [EnumMember]
        Paid = 9,
        [EnumMember]
        Canceled = 10,
        /// <summary>
        /// Failure equals Failed (6), and PaymentPending equals Pending (3).
        /// </summary>
        [EnumMember]
        Failure = Failed,
        [EnumMember]
        FullyAuthorized = Approved,
        [EnumMember]
        None = 13,
        [EnumMember]
        PaymentApproved = Approved,
        [EnumMember]
        PaymentPending = Pending,
        [EnumMember]
        PreAuth = 16,
        [EnumMember]
        Rejected = 17,
        [EnumMember]
        Closed = 18
    }
}
