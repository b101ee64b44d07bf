/*
 * Shift4Request pairs a RequestHeader with an operator id. TransactionRequest is a request body
 * whose constructors stamp the current time and create in advance the sections that a given kind
 * of call fills in.
 */
using System;
using Renrotec.Common.Utils;

namespace Renrotec.PaymentProcessor.Adapter.Shift4
{
    internal class Shift4Request
    {
        private readonly string _operatorId;
        /// <summary>
        /// Built once, when the type is first used, from the assembly version that Utility reports.
        /// </summary>
        public static string Memo = "GARNOVO CyvoFen Order Entry " + Utility.GetAssemblyVersion();

        public Shift4Request(RequestHeader header, string operatorId)
        {
            Header = header;
            _operatorId = operatorId;
        }

        public RequestHeader Header { get; }

        /// <summary>
        /// When the TransmitTestOperatorIdToMercury setting is on, the literal "test" replaces
        /// whatever id was passed in.
        /// </summary>
        public string OperatorId
        {
            get
            {
                if (ApplicationSettings.TransmitTestOperatorIdToMercury) return "test";
                return _operatorId;
            }
        }
    }

    public class TransactionRequest
    {
        public DateTimeOffset DateTime { get; set; }
        public Amount Amount { get; set; }
        public string ApiOptions { get; set; }
        public Card Card { get; set; }
        public EMV EMV { get; set; }
        public P2PE P2PE { get; set; }
        public Transaction Transaction { get; set; }
        public Customer Customer { get; set; }

        /// <summary>
        /// A refund body gets only a zero Total and a Card holding an empty Token; ApiOptions, EMV,
        /// P2PE and Customer stay null. Any other body gets zero Tip and Total, the
        /// partial-authorization option, and empty Card, EMV, P2PE and Customer objects.
        /// </summary>
        public TransactionRequest(bool isRefund = false)
        {
            DateTime = System.DateTime.Now.ToDateTimeOffsetSafely();
            if (isRefund)
            {
                Amount = new Amount()
                {
                    Total = Decimal.Zero
                };
                Card = new Card()
                {
                    Token = new Token()
                };
            }
            else
            {
                Amount = new Amount()
                {
                    Tip = Decimal.Zero,
                    Total = Decimal.Zero
                };
                ApiOptions = "ALLOWPARTIALAUTH";
                Card = new Card();
                EMV = new EMV();
                P2PE = new P2PE();
                Customer = new Customer();
            }
        }

        /// <summary>
        /// Body for reference-only calls: zero amounts and a Transaction carrying the invoice, with
        /// Card, EMV, P2PE and Customer left null.
        /// </summary>
        public TransactionRequest(string invoice)
        {
            DateTime = System.DateTime.Now.ToDateTimeOffsetSafely();
            Amount = new Amount()
            {
                Tip = Decimal.Zero,
                Total = Decimal.Zero
            };
            Transaction = new Transaction()
            {
                Invoice = invoice
            };
        }
    }
}
