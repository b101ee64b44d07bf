using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;

namespace CyvoFen.Reporting.BI.Mappings
{
    public class PaymentTypeMapping
    {
        public List<PaymentType> CashPaymentTypes
        {
            get { return new List<PaymentType>() { (PaymentType.Cash) }; }
        }

        public List<PaymentType> CreditPaymentTypes
        {
            get { return new List<PaymentType>() { (PaymentType.Credit) }; }
        }

        public List<PaymentType> GiftCardPaymentTypes
        {
            get { return new List<PaymentType>() { (PaymentType.GiftCard) }; }
        }
        public List<PaymentType> DepositPaymentTypes
        {
            get { return new List<PaymentType>() { (PaymentType.Deposit) }; }
        }
        public List<PaymentType> AlternatePaymentTypes
        {
            get { return new List<PaymentType>() { (PaymentType.House) }; }
        }
        public List<PaymentType> AllPaymetTypes
        {
            get { return new List<PaymentType>() { (PaymentType.GiftCard), (PaymentType.Deposit), (PaymentType.Credit), (PaymentType.Refund), (PaymentType.Cash), (PaymentType.Undefined), (PaymentType.House) }; }
        }
    }
}
