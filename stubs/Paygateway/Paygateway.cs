// Stand-in for the OpenEdge/PPI Paymover SDK: no gateway is reachable here, so TransactionClient
// keeps each account's card orders and gift cards in memory and answers every request from them.
// Card charges up to 500.00 on a number that passes the Luhn check are approved, others declined;
// gift cards carry the balance their activations, reloads and redemptions leave.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Paygateway
{
    public abstract class TransactionRequest
    {
    }

    public abstract class TransactionResponse
    {
        internal int ResponseCode;
        internal string ResponseCodeText;
        internal DateTime Stamp = DateTime.Now;

        public int getResponseCode() { return ResponseCode; }
        public string getResponseCodeText() { return ResponseCodeText; }
        /// <summary>
        /// These values are fixed here, whereas the SDK passes on what the gateway answered.
        /// </summary>
        public bool getRetryRecommended() { return false; }
        public int getSecondaryResponseCode() { return 0; }
        public DateTime getTimeStamp() { return Stamp; }
    }

    public class CreditCardRequest : TransactionRequest
    {
        public const string SALE = "SALE";
        public const string AUTH = "AUTH";
        public const string CAPTURE = "CAPTURE";
        public const string CREDIT = "CREDIT";
        public const string VOID = "VOID";
        public const string ADJUSTMENT = "ADJUSTMENT";
        public const string QUERY_PAYMENT = "QUERY_PAYMENT";

        private string _orderId;
        private string _chargeType;
        private double _chargeTotal;
        private string _creditCardNumber;
        private string _track2;
        private int _transactionConditionCode;

        public void setOrderId(string orderId) { _orderId = orderId; }
        public string getOrderId() { return _orderId; }
        public void setChargeType(string chargeType) { _chargeType = chargeType; }
        public string getChargeType() { return _chargeType; }
        public void setChargeTotal(double chargeTotal) { _chargeTotal = chargeTotal; }
        public double getChargeTotal() { return _chargeTotal; }
        public void setCreditCardNumber(string number) { _creditCardNumber = number; }
        public string getCreditCardNumber() { return _creditCardNumber; }
        public void setTrack2(string track2) { _track2 = track2; }
        public string getTrack2() { return _track2; }
        public void setTransactionConditionCode(int code) { _transactionConditionCode = code; }
        public int getTransactionConditionCode() { return _transactionConditionCode; }
    }

    public class CreditCardResponse : TransactionResponse
    {
        internal string OrderId;
        internal string State;
        internal double Requested;
        internal double Authorized;
        internal double Captured;
        internal double Credited;
        internal string ApprovalCode;
        internal string ReferenceId;

        private static string Amount(double value) { return value.ToString("0.00", CultureInfo.InvariantCulture); }

        public string getAuthorizedAmount() { return Amount(Authorized); }
        /// <summary>
        /// The address and card-code results are always empty here, whereas the SDK returns the
        /// gateway's checks.
        /// </summary>
        public string getAvsCode() { return string.Empty; }
        public string getBankApprovalCode() { return ApprovalCode; }
        public string getBankTransactionId() { return ReferenceId; }
        public string getBatchId() { return Stamp.ToString("yyyyMMdd", CultureInfo.InvariantCulture); }
        public string getCapturedAmount() { return Amount(Captured); }
        public string getCaptureReferenceId() { return ReferenceId; }
        public string getCreditCardVerificationResponse() { return string.Empty; }
        public string getCreditedAmount() { return Amount(Credited); }
        public string getIsoCode() { return ResponseCode == 1 ? "00" : "05"; }
        public DateTime getManageUntil() { return Stamp.AddDays(30); }
        public int getMpdResponseCode() { return 0; }
        public string getMpdResponseCodeText() { return string.Empty; }
        public string getOrderId() { return OrderId; }
        public string getOriginalAuthorizedAmount() { return Amount(Authorized); }
        public object getPayerAuthenticationResponse() { return null; }
        public string getPayerIdentifier() { return string.Empty; }
        public string getReferenceId() { return ReferenceId; }
        public string getRemainingBalance() { return Amount(0); }
        public string getRequestedAmount() { return Amount(Requested); }
        public string getState() { return State; }
        public string getTimeStampCreated() { return ((long)(Stamp.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalMilliseconds).ToString(CultureInfo.InvariantCulture); }
    }

    public class GiftCardRequest : TransactionRequest
    {
        public const string ACTIVATE = "ACTIVATE";
        public const string ISSUE = "ISSUE";
        public const string RELOAD = "RELOAD";
        public const string REDEEM = "REDEEM";
        public const string AUTH = "AUTH";
        public const string CAPTURE = "CAPTURE";
        public const string CASH_OUT = "CASH_OUT";
        public const string BALANCE_INQUIRY = "BALANCE_INQUIRY";
        public const string QUERY = "QUERY";
        public const string REVERSE = "REVERSE";
        public const string CANCEL = "CANCEL";

        public string ChargeType { get; set; }
        public string PreviousChargeType { get; set; }
        public string ChargeTotal { get; set; }
        public string TransactionId { get; set; }
        public string OrderId { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public string Pan { get; set; }
        public string PersonalIdentificationNumber { get; set; }
        public string Track1 { get; set; }
        public string Track2 { get; set; }
        public string MSRKeySerialNumber { get; set; }
        public string MagneticSignature { get; set; }
        public string MagneticSignatureStatus { get; set; }
        public string MSRDeviceSerialNumber { get; set; }
        public string MSREncryptionType { get; set; }
    }

    public class GiftCardResponse : TransactionResponse
    {
        public string AccountCurrency { get; internal set; }
        public string ApprovedAmount { get; internal set; }
        public string Pan { get; internal set; }
        public string PersonalIdentificationNumber { get; internal set; }
        public string RemainingBalance { get; internal set; }
        public string TransactionState { get; internal set; }
    }

    public static class TransactionClient
    {
        private const double ApprovalLimit = 500d;
        private static readonly object Sync = new object();
        private static readonly Dictionary<string, CreditCardResponse> Orders = new Dictionary<string, CreditCardResponse>();
        private static readonly Dictionary<string, decimal> GiftCards = new Dictionary<string, decimal>();
        private static readonly Dictionary<string, Tuple<string, decimal>> GiftTransactions = new Dictionary<string, Tuple<string, decimal>>();
        private static int _sequence;

        public static TransactionResponse doTransaction(TransactionRequest request, string accountToken)
        {
            if (string.IsNullOrEmpty(accountToken))
                throw new ArgumentException("An account token is required.", "accountToken");
            lock (Sync)
            {
                var credit = request as CreditCardRequest;
                if (credit != null) return Credit(credit, accountToken);
                return Gift((GiftCardRequest)request, accountToken);
            }
        }

        private static CreditCardResponse Credit(CreditCardRequest request, string token)
        {
            var key = token + "/" + request.getOrderId();
            CreditCardResponse order;
            Orders.TryGetValue(key, out order);
            var type = request.getChargeType();
            if (type == CreditCardRequest.QUERY_PAYMENT)
            {
                if (order == null) return new CreditCardResponse { ResponseCode = 2, ResponseCodeText = "Order not found", OrderId = request.getOrderId() };
                return Copy(order, 1, "Query approved");
            }
            if (type == CreditCardRequest.SALE || type == CreditCardRequest.AUTH)
            {
                var number = request.getCreditCardNumber() ?? TrackNumber(request.getTrack2());
                var approved = request.getChargeTotal() <= ApprovalLimit && Luhn(number);
                order = new CreditCardResponse
                {
                    OrderId = request.getOrderId(),
                    Requested = request.getChargeTotal(),
                    Authorized = approved ? request.getChargeTotal() : 0,
                    Captured = approved && type == CreditCardRequest.SALE ? request.getChargeTotal() : 0,
                    State = !approved ? "payment_declined" : type == CreditCardRequest.SALE ? "payment_deposited" : "payment_approved",
                    ApprovalCode = approved ? "P" + (++_sequence).ToString("00000", CultureInfo.InvariantCulture) : string.Empty,
                    ReferenceId = Guid.NewGuid().ToString("N")
                };
                Orders[key] = order;
                return Copy(order, approved ? 1 : 100, approved ? "Approved" : "Declined");
            }
            if (order == null || order.State == "payment_declined")
                return new CreditCardResponse { ResponseCode = 2, ResponseCodeText = "Order not found", OrderId = request.getOrderId() };
            switch (type)
            {
                case CreditCardRequest.CAPTURE:
                case CreditCardRequest.ADJUSTMENT:
                    order.Captured = request.getChargeTotal();
                    order.State = "payment_deposited";
                    break;
                case CreditCardRequest.VOID:
                    order.State = "payment_void";
                    break;
                case CreditCardRequest.CREDIT:
                    order.Credited += request.getChargeTotal();
                    order.State = "payment_closed";
                    break;
                default:
                    return new CreditCardResponse { ResponseCode = 3, ResponseCodeText = "Unsupported charge type " + type, OrderId = request.getOrderId() };
            }
            return Copy(order, 1, "Approved");
        }

        private static GiftCardResponse Gift(GiftCardRequest request, string token)
        {
            var pan = request.Pan ?? TrackNumber(request.Track2);
            var key = token + "/" + pan;
            decimal amount;
            decimal.TryParse(request.ChargeTotal, NumberStyles.Number, CultureInfo.InvariantCulture, out amount);
            decimal balance;
            var known = GiftCards.TryGetValue(key, out balance);
            var approved = true;
            switch (request.ChargeType)
            {
                case GiftCardRequest.ACTIVATE:
                case GiftCardRequest.ISSUE:
                    approved = !known;
                    if (approved) balance = amount;
                    break;
                case GiftCardRequest.RELOAD:
                    // Cards are issued blank, so a reload (the SDK's activation) loads any card.
                    balance += amount;
                    break;
                case GiftCardRequest.REDEEM:
                case GiftCardRequest.AUTH:
                case GiftCardRequest.CAPTURE:
                    approved = known && amount <= balance;
                    if (approved) balance -= amount;
                    break;
                case GiftCardRequest.CASH_OUT:
                    approved = known;
                    amount = balance;
                    balance = 0;
                    break;
                case GiftCardRequest.REVERSE:
                case GiftCardRequest.CANCEL:
                    Tuple<string, decimal> original;
                    approved = GiftTransactions.TryGetValue(token + "/" + request.TransactionId, out original);
                    if (approved)
                    {
                        balance += original.Item1 == GiftCardRequest.RELOAD || original.Item1 == GiftCardRequest.ACTIVATE ? -original.Item2 : original.Item2;
                        GiftTransactions.Remove(token + "/" + request.TransactionId);
                    }
                    break;
                case GiftCardRequest.BALANCE_INQUIRY:
                case GiftCardRequest.QUERY:
                    approved = known;
                    amount = 0;
                    break;
            }
            if (approved)
            {
                GiftCards[key] = balance;
                if (request.TransactionId != null && request.ChargeType != GiftCardRequest.REVERSE && request.ChargeType != GiftCardRequest.CANCEL)
                    GiftTransactions[token + "/" + request.TransactionId] = Tuple.Create(request.ChargeType, amount);
            }
            return new GiftCardResponse
            {
                ResponseCode = approved ? 1 : 100,
                ResponseCodeText = approved ? "Approved" : "Declined",
                AccountCurrency = "USD",
                ApprovedAmount = (approved ? amount : 0m).ToString("0.00", CultureInfo.InvariantCulture),
                Pan = pan,
                PersonalIdentificationNumber = request.PersonalIdentificationNumber,
                RemainingBalance = (known || approved ? balance : 0m).ToString("0.00", CultureInfo.InvariantCulture),
                TransactionState = approved ? "Settled" : "Declined"
            };
        }

        private static CreditCardResponse Copy(CreditCardResponse order, int code, string text)
        {
            return new CreditCardResponse
            {
                ResponseCode = code, ResponseCodeText = text, OrderId = order.OrderId, State = order.State,
                Requested = order.Requested, Authorized = order.Authorized, Captured = order.Captured,
                Credited = order.Credited, ApprovalCode = order.ApprovalCode, ReferenceId = order.ReferenceId
            };
        }

        private static string TrackNumber(string track2)
        {
            if (string.IsNullOrEmpty(track2)) return null;
            return new string(track2.TrimStart(';').TakeWhile(char.IsDigit).ToArray());
        }

        private static bool Luhn(string number)
        {
            if (string.IsNullOrEmpty(number) || !number.All(char.IsDigit)) return false;
            var sum = 0;
            for (var i = 0; i < number.Length; i++)
            {
                var digit = number[number.Length - 1 - i] - '0';
                if (i % 2 == 1) { digit *= 2; if (digit > 9) digit -= 9; }
                sum += digit;
            }
            return sum % 10 == 0;
        }
    }
}
