/*
 * Declares the "R03" message as fields 0 to 13. Fields 7, 11, 12 and 13 are nested PaxObject
 * groups, so a single field index there stands for a whole group of sub-fields. The rest are
 * scalar strings and ints.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;
using System;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxMessage("R03")]
    public class ResponseTransactionDetail 
    {
        [PaxField(0)]
        public string Status { get; set; }
        [PaxField(1)]
        public string Command { get; set; }
        [PaxField(2)]
        public string Version { get; set; }
        [PaxField(3)]
        public string ResponseCode { get; set; }
        /// <summary>
        /// Unlike the one in InitializeResponse, ResponseMessage here carries no PaxFieldCondition.
        /// </summary>
        [PaxField(4)]
        public string ResponseMessage { get; set; }
        /// <summary>
        /// TotalRecord and RecordNumber are plain ints, unlike the nullable RecordNumber in
        /// RequestTransactionDetail, so they cannot be null and default to 0.
        /// </summary>
        [PaxField(5)]
        public int TotalRecord { get; set; }
        [PaxField(6)]
        public int RecordNumber { get; set; }
        [PaxField(7)]
        public  ResponseHostInformation HostInformation { get; set; }
        [PaxField(8)]
        public string EDCType { get; set; }
        [PaxField(9)]
        public string TransactionType { get; set; }
        [PaxField(10)]
        public string OriginalTransactionType { get; set; }
        [PaxField(11)]
        public ResponseAmountInformation AmountInformation { get; set; }
        [PaxField(12)]
        public ResponseCreditCardAccountInformation AccountInformation { get; set; }
        [PaxField(13)]
        public ResponseTraceInformation TraceInformation { get; set; }
    }
}
