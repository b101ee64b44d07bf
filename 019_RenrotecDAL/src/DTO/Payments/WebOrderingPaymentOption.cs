/*
 * Data contract holding a payment option id and a flag that marks it as the default.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
  [DataContract()]
  public class WebOrderingPaymentOption
  {
    [DataMember()]
    public Guid PaymentOptionId { get; set; }

    [DataMember()]
    public bool IsDefault { get; set; }
  }
}
