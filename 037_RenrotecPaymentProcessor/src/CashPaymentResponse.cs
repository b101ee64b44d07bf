/*
 * Cash-specific payment response that adds no members beyond PaymentResponse.
 */
using System.Runtime.Serialization;
using Renrotec.PaymentManagement.Objects;

namespace Renrotec.PaymentProcessor
{
    [DataContract]
    public class CashPaymentResponse : PaymentResponse
    {
    }
}
