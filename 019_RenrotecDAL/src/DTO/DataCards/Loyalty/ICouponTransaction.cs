using System.Collections.Generic;
using System;
using System.Runtime.Serialization;


namespace Renrotec.DAL.DTO.DataCards.Loyalty
{
  /// <summary>
  /// Outcome of a loyalty coupon transaction. Check Succeeded, LoyaltyTransactionState and
  /// ErrorCode before using Amount or the ids. A failed request still fills ErrorCode and
  /// ErrorMessage, so the UI can show ErrorMessage directly. Both WalletCode and CouponId are ints
  /// set by the loyalty provider, not Guids. TransactionNumber is expected to be non-zero. The
  /// state defaults to Unknown (0), so an unfilled object never reads as Authorized.
  /// </summary>
  public interface ICouponTransaction
  {
    /// <summary>
    /// The enrollments touched by the coupon; callers should allow for null as well as an empty
    /// list.
    /// </summary>
    [DataMember]
    System.Collections.Generic.List<DTO.Customer.ProgramEnrollment> ProgramEnrollments { get; set; }
    /// <summary>
    /// Coupon identifier as defined and tracked by Paytronix.
    /// </summary>
    [DataMember]
    int CouponId { get; set; }
    /// <summary>
    /// The transaction ID of the transaction that this object intends to track.
    /// </summary>
    [DataMember]
    Guid TransactionId { get; set; }
    /// <summary>
    /// Transaction number of the transaction that this object intends to track.  Most likely is the current receipt in process.  This value should always be non-zero.
    /// </summary>
    [DataMember]
    int TransactionNumber { get; set; }
    /// <summary>
    /// The session in which this transaction with loyalty existed.
    /// </summary>
    [DataMember]
    Guid SessionId { get; set; }
    /// <summary>
    /// The device on which the initial loyalty transaction was performed on.  This may need to be renamed to SiteId, but for now it serves us as a web service requirement.
    /// </summary>
    [DataMember]
    Guid DeviceId { get; set; }
    /// <summary>
    /// System specific ID for loyalty programs.  
    /// </summary>
    [DataMember]
    Guid ProgramId { get; set; }
    /// <summary>
    /// Current transaction/receipt number.
    /// </summary>
    [DataMember]
    int CheckNumber { get; set; }
    /// <summary>
    /// User number of the current server.
    /// </summary>
    [DataMember]
    int UserNumber { get; set; }
    /// <summary>
    /// Did the initial loyalty request succeed?  If not you shouldn't really call any of the functions below, really.  You'll just get scorn from the LoyaltyProgramManager.
    /// </summary>
    [DataMember]
    bool Succeeded { get; set; }
    /// <summary>
    /// State of the initial loyalty transaction.  If it's anything but Authorized, well, this can't be a successful transaction.
    /// </summary>
    [DataMember]
    LoyaltyTransactionState LoyaltyTransactionState { get; set; }
    /// <summary>
    /// Dollar amount of the credit allowed by the program.
    /// </summary>
    [DataMember]
    decimal Amount { get; set; }
    /// <summary>
    /// If not empty or null, the initial loyalty transaction failed.  Don't even bother calling the methods that require other properties.  They're going to fail (and no one will pay you).
    /// </summary>
    [DataMember]
    string ErrorCode { get; set; }
    /// <summary>
    /// If ErrorCode is not empty or null, and if the authorization failed, ErrorMessage may be descriptive, but probably just repeats ErrorCode.  Just repeat the Error Message in the UI.  It's what the POS needs; it won't hurt you.
    /// </summary>
    [DataMember]
    string ErrorMessage { get; set; }
    /// <summary>
    /// The affirmative indication, in some form, of a successful authorization.
    /// </summary>
    [DataMember]
    string Result { get; set; }
    /// <summary>
    /// The wallet code on which the redemption was issued. It's the only way to track consistently on the POS side.
    /// </summary>
    [DataMember]
    int WalletCode { get; set; }
  }
}
