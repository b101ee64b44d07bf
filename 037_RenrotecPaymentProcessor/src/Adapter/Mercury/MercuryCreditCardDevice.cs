/*
 * Runs card-present credit operations on a payment device attached to a COM port. Each operation
 * builds a request dictionary from MercuryRequestCredit, stamped with the merchant id and the
 * operator from MercuryOperator. It hands the request, the device's COM port and the host list to
 * MercuryProcessor's PDCX path. MercuryInterpreter then turns the returned fields into a response
 * for that transaction type. GetComPort is shared with the EMV device, and MercuryOperator
 * resolves the operator text from the user cache.
 */
namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using log4net;
    using CacheManagement;
    using Renrotec.DAL.DTO.Configuration;
    using Renrotec.DAL.DTO.Interface;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.PaymentManagement.Enum;
    using Renrotec.PaymentManagement.Objects;

    /// <summary>
    /// Card-present operations on a VX805 pad through the Datacap PDCX control, which the
    /// MercuryDSI child process drives on the device's COM port and connects to the host list.
    /// </summary>
    public class MercuryCreditCardDevice : ICreditCardDevice
    {
        private static readonly ILog Log = LogManager.GetLogger("Mercury");

        private readonly string _merchantId;
        private readonly string _hostList;

        public MercuryCreditCardDevice(string merchantId, string hostList)
        {
            _merchantId = merchantId;
            _hostList = hostList;
        }

        public void InitializeDevice(IPaymentDevice paymentDevice)
        {
            // The setup request goes through the same processor path, but its returned fields are
            // discarded rather than interpreted.
            Process(new MercuryVX805DeviceInitialization().Setup(), paymentDevice);
        }

        public CreditCardPaymentResponse Authorize(Payment payment, IPaymentDevice paymentDevice)
        {
            return ProcessRequest(payment, CreditCardTransactionType.Auth, Request(payment).PreAuthForSecureDevice(payment), paymentDevice);
        }

        public CreditCardPaymentResponse Capture(Payment payment, IPaymentDevice paymentDevice)
        {
            return ProcessRequest(payment, CreditCardTransactionType.Capture, Request(payment).AuthCapture(payment), paymentDevice);
        }

        public CreditCardPaymentResponse Sale(Payment payment, IPaymentDevice paymentDevice, bool tipIsEnabled)
        {
            return ProcessRequest(payment, CreditCardTransactionType.Sale, Request(payment).SaleForSecureDevice(payment), paymentDevice);
        }

        public CreditCardPaymentResponse Refund(Payment payment, IPaymentDevice paymentDevice)
        {
            return ProcessRequest(payment, CreditCardTransactionType.Refund, Request(payment).RefundSaleForSecureDevice(payment), paymentDevice);
        }

        public CreditCardPaymentResponse AdjustCharge(Payment payment, IPaymentDevice paymentDevice)
        {
            return ProcessRequest(payment, CreditCardTransactionType.AdjustCharge, Request(payment).Adjust(payment), paymentDevice);
        }

        public CreditCardResponse VoidSale(Payment payment, IPaymentDevice paymentDevice)
        {
            return ProcessRequest(payment, CreditCardTransactionType.VoidSale, Request(payment).VoidSale(payment), paymentDevice);
        }

        public CreditCardResponse VoidRefund(Payment payment, IPaymentDevice paymentDevice)
        {
            return ProcessRequest(payment, CreditCardTransactionType.VoidRefund, Request(payment).VoidSale(payment), paymentDevice);
        }

        private MercuryRequestCredit Request(Payment payment)
        {
            // A new request builder for each call, so the operator lookup runs for every
            // transaction.
            return new MercuryRequestCredit(_merchantId, MercuryOperator.GetOperatorId(payment.UserId));
        }

        private CreditCardPaymentResponse ProcessRequest(Payment payment, CreditCardTransactionType type, Dictionary<string, object> request, IPaymentDevice paymentDevice)
        {
            // The payment and transaction type go to the interpreter together with the reply
            // fields.
            return MercuryInterpreter.ParseRequestResponse(payment, type, Process(request, paymentDevice));
        }

        private Dictionary<string, string> Process(Dictionary<string, object> request, IPaymentDevice paymentDevice)
        {
            // The host list goes with every request, including device setup.
            return MercuryProcessor.ProcessCreditTransactionViaPaymentDevicePDCX(request, GetComPort(paymentDevice), _hostList);
        }

        internal static int GetComPort(IPaymentDevice paymentDevice)
        {
            // Only a PaymentCOMDevice carries a port. Any other device, or null, raises
            // NotSupportedException naming the device or saying no device was given.
            var comDevice = paymentDevice as PaymentCOMDevice;
            if (comDevice == null)
                throw new NotSupportedException("Mercury devices are attached to a COM port: " + (paymentDevice == null ? "no device" : paymentDevice.Name));
            return comDevice.ComPort;
        }
    }

    /// <summary>
    /// The operator sent with each Mercury request: the user's external code and name from the cache.
    /// </summary>
    internal static class MercuryOperator
    {
        private static readonly ILog Log = LogManager.GetLogger("Mercury");

        /// <summary>
        /// Returns "UNKNOWN" for a null or empty id or for a user missing from the cache. For a
        /// found user it returns the external code and full name joined by one space, so code 104
        /// gives "104 " followed by the name. When the lookup throws, it logs the exception and
        /// returns "0".
        /// </summary>
        public static string GetOperatorId(Guid? userId)
        {
            try
            {
                if (userId == null || userId == Guid.Empty)
                    return "UNKNOWN";

                var user = CacheManager.Instance.Users.FirstOrDefault(o => o.UserId == userId);
                if (user != null) return user.ExternalCode + " " + user.FullName;

                return "UNKNOWN";
            }
            catch (Exception e)
            {
                Log.Error(e);
                return "0";
            }
        }
    }
}
