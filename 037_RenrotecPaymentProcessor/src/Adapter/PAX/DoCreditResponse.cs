/*
 * Describes one credit request message and its response for the serialization layer. Each PaxField
 * index sets a property's position in the message, and PaxMessage tags the message type. Some
 * properties are nested classes or nullable enums, so they can be null after deserialization.
 * PAXInterpreter reads the response type and checks HostInformation for null before it touches any
 * other group. The request type's constructor decides which nested groups start out filled and
 * which start out absent.
 */
using System;
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxMessage("T01")]
    public class DoCreditResponse
    {
        [PaxField(0)]
        public string Status { get; set; }

        [PaxField(1)]
        public string Command { get; set; }

        [PaxField(2)]
        public string Version { get; set; }

        [PaxField(3)]
        public string ResponseCode { get; set; }

        [PaxField(4)]
        public string ResponseMessage { get; set; }

        [PaxField(5)]
        public ResponseHostInformation HostInformation { get; set; }

        /// <summary>
        /// TransactionType is nullable, so a response without this field leaves it null instead of
        /// defaulting to the first enum member.
        /// </summary>
        [PaxField(6)]
        public TransactionType? TransactionType { get; set; }

        [PaxField(7)]
        public ResponseAmountInformation AmountInformation { get; set; }

        [PaxField(8)]
        public ResponseCreditCardAccountInformation AccountInformation { get; set; }

        [PaxField(9)]
        public ResponseTraceInformation TraceInformation { get; set; }

        [PaxField(10)]
        public ResponseAVSInformation AVSInformation { get; set; }

        [PaxField(11)]
        public ResponseCommercialInformation CommercialInformation { get; set; }

        [PaxField(12)]
        public string MOTOInformation { get; set; }

        [PaxField(13)]
        public ResponseAdditionalInformation AdditionalInformation { get; set; }
    }

    [PaxMessage("T00")]
    public class DoCreditRequest
    {
        /// <summary>
        /// This is the only field with a FixedDigits setting of 2, passed to the serializer for the
        /// transaction type code; the request's indexes start at 3.
        /// </summary>
        [PaxField(3, FixedDigits = 2)]
        public TransactionType TransType { get; set; }

        [PaxField(4)]
        public RequestAmountInformation AmountInformation { get; set; }

        [PaxField(5)]
        public RequestAccountInformation AccountInformation { get; set; }

        [PaxField(6)]
        public RequestTraceInformation TraceInformation { get; set; }

        [PaxField(7)]
        public RequestAVSInformation AVSInformation { get; set; }

        [PaxField(8)]
        public RequestCashierInformation CashierInformation { get; set; }

        [PaxField(9)]
        public RequestCommercialInformation CommercialInformation { get; set; }

        [PaxField(10)]
        public string MOTOInformation { get; set; }

        [PaxField(11)]
        public string AdditionalInformation { get; set; }

        [PaxField(12)]
        public string POSEchoData { get; set; }

        [PaxField(13)]
        public string ContinuousScreen { get; set; }


        /// <summary>
        /// Creates the amount, trace, AVS and cashier groups up front so callers can set nested
        /// values such as AmountInformation fields without null checks. Account and commercial
        /// groups start null, so they are left out until a caller assigns them.
        /// </summary>
        public DoCreditRequest()
        {

            AmountInformation = new RequestAmountInformation();
            TraceInformation = new RequestTraceInformation();
            AVSInformation = new RequestAVSInformation();
            CashierInformation = new RequestCashierInformation();
            AccountInformation = null;
            CommercialInformation = null;
            MOTOInformation = null; // the value of this field has to be zero or not present
        }

    }
}
