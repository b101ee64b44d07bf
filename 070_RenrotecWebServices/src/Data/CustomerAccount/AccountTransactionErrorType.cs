using System;
using System.Runtime.Serialization;

namespace Renrotec.WebServices.Data.CustomerAccount
{
    /// <summary>
    /// Error codes for stored-value card transactions, serialized by member name through
    /// EnumMember, so renaming a member breaks existing clients.
    /// </summary>
    [Serializable, DataContract]
    public enum AccountTransactionErrorType
    {
        /// <summary>
        /// Zero is the default, so an unset field reads as Unknown and not as NoError.
        /// </summary>
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        InactiveCard = 0x1,
        [EnumMember]
        InsufficientFunds = 0x2,
        [EnumMember]
        MaxReloadAmountExceeded = 0x3,
        [EnumMember]
        MaxAmountExceeded = 0x4,
        /// <summary>
        /// reached maximum reload limit
        /// </summary>
        [EnumMember]
        MaxReloadExceeded = 0x5,
        /// <summary>
        /// This card has already been issued
        /// </summary>
        [EnumMember]
        CardAlreadyIssued = 0x6,
        /// <summary>
        /// Card is in use
        /// </summary>
        [EnumMember]
        CardInUse = 0x7,
        /// <summary>
        /// User has typed their pin incorrectly too many times and is now locked
        /// </summary>
        [EnumMember]
        PinLocked = 0x8,
        /// <summary>
        /// Card not found
        /// </summary>
        [EnumMember]
        CardNotFound = 0x9,
        /// <summary>
        /// Card has been set as expired
        /// </summary>
        [EnumMember]
        CardExpired = 10,
        /// <summary>
        /// Pin has been entered incorrectly
        /// </summary>
        [EnumMember]
        InvalidPin = 11,
        [EnumMember]
        DecryptionProviderCommunication = 12,
        [EnumMember]
        EncryptionTransactionReplayed = 13,
        [EnumMember]
        NoPreviousAuthorization = 14,
        [EnumMember]
        PreValuedAmountMismatch = 15,
        /// <summary>
        /// The hex and decimal literals form one unbroken run, 0x10 being 16 after 15, so new
        /// members must take unused numbers.
        /// </summary>
        [EnumMember]
        OutstandingAuthorization = 0x10,
        [EnumMember]
        AccountConfiguration = 0x11,
        [EnumMember]
        AmountExceedsLimit = 0x12,
        [EnumMember]
        InvalidState = 0x13,
        [EnumMember]
        InvalidAmount = 20,
        [EnumMember]
        MaxTransactionCountLimit = 0x15,
        [EnumMember]
        InvalidTransaction = 0x16,
        [EnumMember]
        IssuerUnavailable = 0x17,
        [EnumMember]
        SystemProblem = 0x18,
        /// <summary>
        /// Success is 0x19, not zero, so code that tests for an error has to compare against
        /// NoError instead of testing for a nonzero value.
        /// </summary>
        [EnumMember]
        NoError = 0x19,
        /// <summary>
        /// int.MaxValue, which keeps this catch-all above every numbered code.
        /// </summary>
        [EnumMember]
        TransactionError = 0x7fffffff
    }
}
