using System.Runtime.Serialization;
using System;

namespace Renrotec.DAL.DTO.DataCards.GiftCards
{
  #region GiftCardErrorType enum
  /// <summary>
  /// Gift card error codes. Real errors use 0-26, and the last three use the top of the int range.
  /// NoError is int.MaxValue, not zero, so a default value reads as Unknown, not as success.
  /// </summary>
  [DataContract]
  [System.Serializable]
  public enum GiftCardErrorType
  {
    /// <summary>
    /// Zero is the default, so an error that was never set reads as Unknown.
    /// </summary>
    [EnumMember]
    /// <summary>The error type is unknown.</summary>
    Unknown = 0,
    /// <summary>
    /// Values 1-26 are explicit, so adding a member does not renumber the others.
    /// </summary>
    [EnumMember]
    /// <summary>Association with a gift card CanBeSold is violated.  Can't sell gift cards for which the owner does not have certain usages.</summary>
    InactiveCard = 1,
    /// <summary>
    /// An amount above the available balance.
    /// </summary>
    [EnumMember]
    /// <summary>The gift card has an insufficient number of available funds add up to the requested amount.</summary>
    InsufficientFunds = 2,
    /// <summary>
    /// A single reload larger than the card's cap.
    /// </summary>
    [EnumMember]
    /// <summary>The amount being added to a gift card has exceeded the maximum reload amount for the card.</summary>
    MaxReloadAmountExceeded = 3,
    /// <summary>
    /// A resulting balance above the card's cap.
    /// </summary>
    [EnumMember]
    /// <summary>The amount on the card has exceeded the maximum amount for the card.</summary>
    MaxAmountExceeded = 4,
    /// <summary>
    /// A count of reloads over the limit, unlike MaxReloadAmountExceeded.
    /// </summary>
    [EnumMember]
    /// <summary>The number of reloads exceeds the limit for the card.</summary>
    MaxReloadExceeded = 5,
    /// <summary>
    /// The card is already issued.
    /// </summary>
    [EnumMember]
    /// <summary>The card has already been issued.</summary>
    CardAlreadyIssued = 6,
    /// <summary>
    /// The card is open on another device.
    /// </summary>
    [EnumMember]
    /// <summary>The card is in use.  Only one device at a time can see a gift card.</summary>
    CardInUse = 7,
    /// <summary>
    /// PINs are refused until the lock is reset.
    /// </summary>
    [EnumMember]
    /// <summary>The card has had too many attempts to submit a PIN.  It will only accept a PIN if it is reset.</summary>
    PinLocked = 8,
    /// <summary>
    /// The card number is not registered.
    /// </summary>
    [EnumMember]
    /// <summary>The card number is not registered.</summary>
    CardNotFound = 9,
    /// <summary>
    /// The card has expired.
    /// </summary>
    [EnumMember]
    /// <summary>The card has expired.</summary>
    CardExpired = 10,
    /// <summary>
    /// The PIN was rejected.
    /// </summary>
    [EnumMember]
    /// <summary>The PIN is not valid and it was rejected.  Don't run a transaction before you respond to this message... because you've already run a transaction.</summary>
    InvalidPin = 11,
    /// <summary>
    /// The decryption service could not be reached.
    /// </summary>
    [EnumMember]
    /// <summary>Can't communicate with the decryption service.</summary>
    DecryptionProviderCommunication = 12,
    /// <summary>
    /// A duplicate or out-of-order transaction was detected.
    /// </summary>
    [EnumMember]
    /// <summary>Perhaps there is an issue with out-of-order transactions not being accepted. Duplicates and invalid sequences are detected.</summary>
    EncryptionTransactionReplayed = 13,
    /// <summary>
    /// A void with no matching earlier authorization.
    /// </summary>
    [EnumMember]
    /// <summary>In the case of a Voiding an activate or reload, no activation via an authorize occurred or was failurful.</summary>
    NoPreviousAuthorization = 14,
    /// <summary>
    /// The capture amount must equal the authorized amount.
    /// </summary>
    [EnumMember]
    /// <summary>The amount being past to a capture on a gift card has to be the same as the amount you authorized.</summary>
    PreValuedAmountMismatch = 15,
    /// <summary>
    /// Only one authorization may be outstanding at a time.
    /// </summary>
    [EnumMember]
    /// <summary>There is an unsettled authorization on a gift card.  Only one authorization may be outstanding at a time.</summary>
    OutstandingAuthorization = 16,
    /// <summary>
    /// Same description as ConfigurationProblem (25); both values are kept distinct.
    /// </summary>
    [EnumMember]
    /// <summary>Something about the gift card account configuration is wrong.</summary>
    AccountConfiguration = 17,
    /// <summary>
    /// A per-day or per-reload limit was exceeded.
    /// </summary>
    [EnumMember]
    /// <summary>Either a max reloads per day of max amount per reload was exceeded.</summary>
    AmountExceedsLimit = 18,
    /// <summary>
    /// The request does not fit the card's state or order.
    /// </summary>
    [EnumMember]
    /// <summary>The request was in the wrong order or was not appropriate for the card's state.</summary>
    InvalidState = 19,
    /// <summary>
    /// The amount is zero, null or negative where a positive one is needed.
    /// </summary>
    [EnumMember]
    /// <summary>The amount submits was not valid.  Either 0, null, or a negative value where a positive one is required.</summary>
    InvalidAmount = 20,
    /// <summary>
    /// The transaction count limit is reached.
    /// </summary>
    [EnumMember]
    /// <summary>The maximum number of activations that we can do on this card has been exceeded.</summary>
    MaxTransactionCountLimit = 21,
    /// <summary>
    /// The transaction is not valid.
    /// </summary>
    [EnumMember]
    /// <summary>Codo-format specific.</summary>
    InvalidTransaction = 22,
    /// <summary>
    /// The issuer is offline.
    /// </summary>
    [EnumMember]
    /// <summary>It appears that the issuer has taken themselves off line. </summary>
    IssuerUnavailable = 23,
    /// <summary>
    /// A processing or network problem at the issuer.
    /// </summary>
    [EnumMember]
    /// <summary>Something is interfering with normal processing. Perhaps network problem on their end.</summary>
    SystemProblem = 24,
    /// <summary>
    /// Same description as AccountConfiguration (17).
    /// </summary>
    [EnumMember]
    /// <summary>Something about the gift card account configuration is wrong.</summary>
    ConfigurationProblem = 25,
    /// <summary>
    /// The card is suspended. This is the last value in the low range; the next new error takes 27.
    /// </summary>
    [EnumMember]
    /// <summary>The card is suspmended. Call the administrator.</summary>
    Suspended = 26,

    /// <summary>
    /// int.MaxValue - 2 (2147483645), kept at the top of the range, away from the numbered errors.
    /// </summary>
    [EnumMember]
    /// <summary>We had an internal error that we don't want to divulge in the interests of security.  Maybe log or include a correlation id so we can look it up later.</summary>
    TransactionRejected = int.MaxValue - 2,
    /// <summary>Generic failure message due to overlapping policy and other issues with Paytronix.  Every attempt should be made to return a fine-granularity error message that can give customer service reps more information.</summary>
    [EnumMember]
    TransactionDenied = int.MaxValue - 1,
    /// <summary>
    /// int.MaxValue (2147483647). Success is the top value, not zero.
    /// </summary>
    [EnumMember]
    NoError = int.MaxValue,
    [EnumMember]
    AccountExpired = 27,
    [EnumMember]
    AccountNotFound = 28,
    [EnumMember]
    CardNotActive = 29,
    [EnumMember]
    CommError = 30,
    [EnumMember]
    DuplicateTransactionFound = 31,
    [EnumMember]
    GenericError = 32,
    [EnumMember]
    HostError = 33,
    [EnumMember]
    InvalidCardNumber = 34,
    [EnumMember]
    InvalidCardPIN = 35,
    [EnumMember]
    MalformedTransaction = 36,
    [EnumMember]
    NetworkErr = 37,
    [EnumMember]
    None = 38,
    [EnumMember]
    Timeout = 39,
    [EnumMember]
    TransactionFailed = 40,
    [EnumMember]
    TransactionFailedExpiredCard = 41,
    [EnumMember]
    TransactionSecurityFailed = 42,
    [EnumMember]
    Error = 43
  }
  #endregion
}
