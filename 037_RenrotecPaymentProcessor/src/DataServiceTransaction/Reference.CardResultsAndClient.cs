/*
 * Holds the stored-value result and program enrollment data contracts and the WCF client for the
 * transaction service. TransactionClient forwards each call unchanged to its channel, passing a
 * HeaderInfo with every call and naming a card either by number or by encrypted track data.
 * Stored-value calls answer with a CardTransactionResult, balance and exchange calls with
 * CardBalances, and the two lookup calls with a string.
 */
namespace Renrotec.PaymentProcessor.DataServiceTransaction {
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    // The rest of the TransactionService3 reference: the stored-value result, the program
    // enrollments inside CardBalances and the client.

    [DataContract(Name="CardTransactionResult", Namespace="http://schemas.pos-vendor.example/2014/01/CyvoFen.DataService")]
    public class CardTransactionResult {
        /// <summary>
        /// Members are serialized by property name and, without Order, in alphabetical order, so
        /// renaming one changes the wire format while reordering the declarations does not.
        /// </summary>
        [DataMember] public Guid TransactionId { get; set; }
        /// <summary>
        /// Full and partial authorization are separate flags, so a caller reads both to tell them
        /// apart.
        /// </summary>
        [DataMember] public bool FullyAuthorized { get; set; }
        [DataMember] public bool PartiallyAuthorized { get; set; }
        [DataMember] public string AuthorizationCode { get; set; }
        [DataMember] public string ReferenceCode { get; set; }
        [DataMember] public string ErrorMessage { get; set; }
        /// <summary>
        /// Null when the service sends no balance change, unlike the non-nullable numbers here,
        /// which read as 0 when absent.
        /// </summary>
        [DataMember] public decimal? StoredValueBalanceChange { get; set; }
        [DataMember] public CardBalances CardBalances { get; set; }
    }

    [DataContract(Name="ProgramEnrollment", Namespace="http://schemas.pos-vendor.example/2014/01/CyvoFen.DataService")]
    public class ProgramEnrollment {
        [DataMember] public Guid ProgramId { get; set; }
        [DataMember] public string PointName { get; set; }
        [DataMember] public decimal Points { get; set; }
        [DataMember] public int ExternalCode { get; set; }
        [DataMember] public decimal BalanceChange { get; set; }
        [DataMember] public List<ProgramEnrollmentExpirationDate> ExpirationDates { get; set; }

        /// <summary>
        /// The contract name includes the outer class, so the nested type keeps a distinct name on
        /// the wire.
        /// </summary>
        [DataContract(Name="ProgramEnrollment.ProgramEnrollmentExpirationDate", Namespace="http://schemas.pos-vendor.example/2014/01/CyvoFen.DataService")]
        public class ProgramEnrollmentExpirationDate {
            [DataMember] public DateTime Date { get; set; }
            [DataMember] public decimal Points { get; set; }
        }
    }

    public partial class TransactionClient : ClientBase<ITransaction>, ITransaction {
        /// <summary>
        /// Binding and address come from the caller, so this client needs no endpoint in
        /// configuration.
        /// </summary>
        public TransactionClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) {
        }

        public string GetCardNumber(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData) {
            // Each call blocks until the service answers; communication errors and service faults
            // surface as exceptions, and once the channel is faulted this client cannot be used
            // again and must be replaced.
            return base.Channel.GetCardNumber(headerInfo, encryptedTrackData);
        }

        public string GetTrack2(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData) {
            return base.Channel.GetTrack2(headerInfo, encryptedTrackData);
        }

        public CardBalances GetGiftCardBalances(HeaderInfo headerInfo, string cardNumber) {
            return base.Channel.GetGiftCardBalances(headerInfo, cardNumber);
        }

        public CardBalances GetGiftCardBalancesWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData) {
            return base.Channel.GetGiftCardBalancesWithEncryptedTrackData(headerInfo, encryptedTrackData);
        }

        /// <summary>
        /// The old card is named by its number while the new one is given as encrypted track data.
        /// </summary>
        public CardBalances ExchangeCardNumberWithEncryptedTrackData(HeaderInfo headerInfo, string oldCardNumber, EncryptedTrackData newCardEncryptedTrackData) {
            return base.Channel.ExchangeCardNumberWithEncryptedTrackData(headerInfo, oldCardNumber, newCardEncryptedTrackData);
        }

        public CardBalances ExchangeCardNumber(HeaderInfo headerInfo, string oldCardNumber, string newCardNumber) {
            return base.Channel.ExchangeCardNumber(headerInfo, oldCardNumber, newCardNumber);
        }

        /// <summary>
        /// Activate, add and redeem each come in two forms, by card number and by encrypted track
        /// data, and forward the amount exactly as given.
        /// </summary>
        public CardTransactionResult ActivateStoredValue(HeaderInfo headerInfo, string cardNumber, decimal addAmount) {
            return base.Channel.ActivateStoredValue(headerInfo, cardNumber, addAmount);
        }

        public CardTransactionResult AddStoredValue(HeaderInfo headerInfo, string cardNumber, decimal addAmount) {
            return base.Channel.AddStoredValue(headerInfo, cardNumber, addAmount);
        }

        public CardTransactionResult RedeemStoredValue(HeaderInfo headerInfo, string cardNumber, decimal redeemAmount) {
            return base.Channel.RedeemStoredValue(headerInfo, cardNumber, redeemAmount);
        }

        public CardTransactionResult ActivateStoredValueWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, decimal addAmount) {
            return base.Channel.ActivateStoredValueWithEncryptedTrackData(headerInfo, encryptedTrackData, addAmount);
        }

        public CardTransactionResult AddStoredValueWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, decimal addAmount) {
            return base.Channel.AddStoredValueWithEncryptedTrackData(headerInfo, encryptedTrackData, addAmount);
        }

        public CardTransactionResult RedeemStoredValueWithEncryptedTrackData(HeaderInfo headerInfo, EncryptedTrackData encryptedTrackData, decimal redeemAmount) {
            return base.Channel.RedeemStoredValueWithEncryptedTrackData(headerInfo, encryptedTrackData, redeemAmount);
        }

        /// <summary>
        /// Voids name the earlier operation by its reference and authorization codes along with the
        /// card and amount; CardTransactionResult carries fields with the same names.
        /// </summary>
        public CardTransactionResult VoidActivateStoredValue(HeaderInfo headerInfo, string cardNumber, string referenceCode, string authorizationCode, decimal addAmount) {
            return base.Channel.VoidActivateStoredValue(headerInfo, cardNumber, referenceCode, authorizationCode, addAmount);
        }

        public CardTransactionResult VoidAddStoredValue(HeaderInfo headerInfo, string cardNumber, string referenceCode, string authorizationCode, decimal addAmount) {
            return base.Channel.VoidAddStoredValue(headerInfo, cardNumber, referenceCode, authorizationCode, addAmount);
        }

        public CardTransactionResult VoidRedeemStoredValue(HeaderInfo headerInfo, string cardNumber, string referenceCode, string authorizationCode, decimal redeemAmount) {
            return base.Channel.VoidRedeemStoredValue(headerInfo, cardNumber, referenceCode, authorizationCode, redeemAmount);
        }
    }
}
