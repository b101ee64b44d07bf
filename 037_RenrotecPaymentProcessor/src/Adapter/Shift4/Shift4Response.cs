/*
 * Plain data classes for the reply that Shift4WebServices receives. Transaction, Amount, Card,
 * EMV, P2PE, Token and Customer are also sections of TransactionRequest, so a change to one of
 * their properties changes outgoing request bodies as well.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.PaymentProcessor.Adapter.Shift4
{
    public class Shift4Response
    {
        /// <summary>
        /// Holds one Result per item in the reply; Shift4Response has no other fields.
        /// </summary>
        public List<Result> Result { get; set; }
    }

    public class Result
    {
        public DateTimeOffset DateTime { get; set; }
        public Amount Amount { get; set; }
        public Card Card { get; set; }
        public Customer Customer { get; set; }
        public Merchant Merchant { get; set; }
        public List<Receipt> Receipt { get; set; }
        public Transaction Transaction { get; set; }
        public Error Error { get; set; }
    }

    /// <summary>
    /// The request bodies that TransactionRequest builds set only Invoice here; AuthorizationCode
    /// and ResponseCode stay null in them.
    /// </summary>
    public class Transaction
    {
        public string AuthorizationCode { get; set; }
        public string ResponseCode { get; set; }
        public string Invoice { get; set; }
    }

    public class Error
    {
        public string LongText { get; set; }
        public string PrimaryCode { get; set; }
        public string ShortText { get; set; }
    }

    /// <summary>
    /// decimal properties default to zero, so an Amount built without initializers already has a
    /// Tip and a Total of 0.
    /// </summary>
    public class Amount
    {
        public decimal Tip { get; set; }
        public decimal Total { get; set; }
    }

    /// <summary>
    /// Token is a nested object, so code that reads Card.Token.Value needs a Token instance first,
    /// like the one the refund constructor of TransactionRequest creates.
    /// </summary>
    public class Card
    {
        public string EntryMode { get; set; }
        public string Present { get; set; }
        public string Number { get; set; }
        public string TrackData { get; set; }
        public Token Token { get; set; }
        public string Type { get; set; }
    }

    public class EMV
    {
        public string TlvData { get; set; }
    }

    public class P2PE
    {
        public string Data { get; set; }
        public string Format { get; set; }
        public string Ksn { get; set; }
    }

    public class Token
    {
        public string Value { get; set; }
    }

    public class Customer
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public class Merchant
    {
        public string Mid { get; set; }
        public string Name { get; set; }
    }

    public class Receipt
    {
        public string Key { get; set; }
        public string PrintName { get; set; }
        public string PrintValue { get; set; }
    }
}
