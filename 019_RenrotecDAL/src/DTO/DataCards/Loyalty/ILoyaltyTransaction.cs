using System;
using System.Runtime.Serialization;


namespace Renrotec.DAL.DTO.DataCards.Loyalty
{
  /// <summary>
  /// A loyalty or gift card transaction against a customer's card. Only take a payment when
  /// Succeeded is true and TransactionState is Authorized. A non-empty ErrorMessage means failure.
  /// Amount is a decimal in dollars, so a $23.25 debit is stored as 23.25. Both TransactionId and
  /// TransactionNumber identify the receipt. AuthorizationCode and ReferenceCode come back from the
  /// processor.
  /// </summary>
  public interface ILoyaltyTransaction
  {
    /// <summary>
    /// The UUID of the transaction embodying the loyalty program enrollment.
    /// </summary>
    [DataMember]
    Guid TransactionId { get; set; }
    /// <summary>
    /// The receipt number embodying the loyalty program enrollment.  Transaction ID is preferred, but it's a wonky guid for some reason.
    /// </summary>
    [DataMember]
    int TransactionNumber { get; set; }
    /// <summary>
    /// UUID of the session in which the loyalty transaction was embodied.
    /// </summary>
    [DataMember]
    Guid SessionId { get; set; }
    /// <summary>
    /// The device on which the customer's ID was found and the loyalty transaction was launched. 
    /// </summary>
    [DataMember]
    Guid DeviceId { get; set; }
    /// <summary>
    /// The unique identifier of the customer
    /// </summary>
    [DataMember]
    Guid CustomerId { get; set; }
    /// <summary>
    /// Gift card number
    /// </summary>
    [DataMember]
    string CardNumber { get; set; }
    /// <summary>
    /// The check/receipt number running at the time of the loyalty transaction.
    /// </summary>
    [DataMember]
    int CheckNumber { get; set; }
    /// <summary>
    /// The number of the user/server/attendant taking the loyalty transaction.
    /// </summary>
    [DataMember]
    int UserNumber { get; set; }
    /// <summary>
    /// The unique identifier of the Loyalty Program
    /// </summary>
    [DataMember]
    Guid ProgramId { get; set; }
    /// <summary>
    /// Don't let anyone take your loyalty payment unless this passes as true.
    /// </summary>
    [DataMember]
    bool Succeeded { get; set; }
    /// <summary>
    /// The successful state of the transaction.
    /// </summary>
    [DataMember]
    LoyaltyTransactionState TransactionState { get; set; }
    /// <summary>
    /// Error message.  If it's not empty or null, there's a problem.
    /// </summary>
    [DataMember]
    string ErrorMessage { get; set; }
    /// <summary>
    /// Dollar amount affected by the transaction.  That is, if you're debiting the gift card for $23.25, this would be the amount.
    /// </summary>
    [DataMember]
    decimal Amount { get; set; }
    /// <summary>
    /// Authorization.
    /// </summary>
    [DataMember]
    string AuthorizationCode { get; set; }
    /// <summary>
    /// Reference code.
    /// </summary>
    [DataMember]
    string ReferenceCode{get;set;}
  }
}
