/*
 * Payment transaction states serialized by member name, including many near-synonyms that each
 * have their own distinct number.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [Serializable]
    [DataContract]
    public enum TransactionState
    {
        /// <summary>
        /// NewTransaction (0) is the value of an unset field.
        /// </summary>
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
        /// Unknown is int.MaxValue; Voided continues the main sequence at 5, so every member after
        /// it has a small number and Unknown compares above them all.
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
        Refunded = 12,
        [EnumMember]
        Adjusted = 13,
        /// <summary>
        /// Complete (14) and Completed (15) are different values, so an equality check against one
        /// does not match the other; the same holds for Void (35) and Voided (5), and Open (31) and
        /// Opened (10).
        /// </summary>
        [EnumMember]
        Complete = 14,
        [EnumMember]
        Completed = 15,
        [EnumMember]
        CreditVaultFailed = 16,
        [EnumMember]
        CreditVaultSucceeded = 17,
        [EnumMember]
        DebitVaultFailed = 18,
        [EnumMember]
        DebitVaultSucceeded = 19,
        [EnumMember]
        Decline = 20,
        [EnumMember]
        Default = 21,
        [EnumMember]
        Denied = 22,
        [EnumMember]
        Done = 23,
        [EnumMember]
        DoneVoid = 24,
        [EnumMember]
        Error = 25,
        /// <summary>
        /// Failed (26) and Failure (27) are also separate values, as are Decline (20) and Denied
        /// (22).
        /// </summary>
        [EnumMember]
        Failed = 26,
        [EnumMember]
        Failure = 27,
        [EnumMember]
        InProcess = 28,
        [EnumMember]
        NotSet = 29,
        [EnumMember]
        NotStarted = 30,
        [EnumMember]
        Open = 31,
        [EnumMember]
        Processing = 32,
        [EnumMember]
        Submitted = 33,
        [EnumMember]
        Suspect = 34,
        [EnumMember]
        Void = 35,
        [EnumMember]
        Verified = 36,
        [EnumMember]
        TransactionRequiresRetry = 37,
        [EnumMember]
        Success = 38,
        [EnumMember]
        PartialSuccess = 39,
        [EnumMember]
        None = 40,
        [EnumMember]
        Applied = 41
    }
}
