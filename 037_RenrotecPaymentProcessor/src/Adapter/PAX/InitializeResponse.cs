/*
 * Declares the "A01" message as six string properties placed by PaxField index 0 through 5.
 */
using Renrotec.PaymentProcessor.Adapter.PAX.Serialization;
using System;

namespace Renrotec.PaymentProcessor.Adapter.PAX
{
    [PaxMessage("A01")]
    class InitializeResponse 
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
        /// The condition points at field 3 and compares against ResponseCode.OK, "000000". The
        /// `PAX.` prefix is needed because the sibling property ResponseCode would otherwise shadow
        /// the class name.
        /// </summary>
        [PaxField(4)]
        [PaxFieldCondition(3, MustNotBeEqualTo = PAX.ResponseCode.OK)]
        public string ResponseMessage { get; set; }
        [PaxField(5)]

        public string SerialNumber { get; set; }
    }
}
