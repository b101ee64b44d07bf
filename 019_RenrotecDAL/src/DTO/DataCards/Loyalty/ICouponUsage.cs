using System.Runtime.Serialization;


namespace Renrotec.DAL.DTO.DataCards.Loyalty
{
  /// <summary>
  /// Result of using one coupon. A non-empty ErrorCode means it failed, and ErrorMessage is what
  /// the UI should show. Result is raw gateway text and should be displayed or stored as it is, not
  /// parsed. WalletCode identifies the wallet the usage came from.
  /// </summary>
  public interface ICouponUsage
  {
    /// <summary>
    /// Identifier of the coupon intended to be used.
    /// </summary>
    [DataMember]
    int CouponId { get; set; }
    /// <summary>
    /// If anything other than empty or null, the transaction has failed.  Barf out the ErrorMessage to the UI.
    /// </summary>
    [DataMember]
    string ErrorCode { get; set; }
    /// <summary>
    /// Probably just repeats what's in ErrorCode, but barf it out to the UI anyway.
    /// </summary>
    [DataMember]
    string ErrorMessage { get; set; }
    /// <summary>
    /// Program in which the coupon was redeemed.
    /// </summary>
    [DataMember]
    DTO.Configuration.Program Program { get; set; }
    /// <summary>
    /// Gibberish from the gateway.  Really.
    /// </summary>
    [DataMember]
    string Result { get; set; }
    /// <summary>
    /// The wallet code on which the usage was issued.
    /// </summary>
    [DataMember]
    int WalletCode { get; set; }
  }
}
