/*
 * Builds token-based credit requests for the MPPGv3 web service from a payment and its parent
 * payment. Each public operation logs a short summary of the payment and starts a key/value
 * dictionary with TranType. It adds the merchant fields from AddMerchantRequiredData, then the
 * operation's own fields, and writes the finished dictionary to the log. It then calls AddData,
 * which builds the returned one-element ProcessTokenRequest array from the processor name,
 * payment, transaction type and a total the operation computed. Every operation reads the parent
 * payment's RecordNo, so ParentPayment must be set before any of them is called.
 */
using System;

namespace Renrotec.PaymentProcessor.Adapter.Magensa.Credit
{
    /// <summary>
    /// Each public method adds every dictionary key exactly once. Dictionary.Add throws
    /// ArgumentException on a duplicate key, so an operation must not repeat a key that
    /// AddMerchantRequiredData already adds, such as InvoiceNo or OperatorID.
    /// </summary>
    internal class TokenRequest : MagensaRequest
    {
        #region Constructors

        public TokenRequest(RequestAuthentication authentication, string operatorId)
            : base(authentication, operatorId)
        {
        }

        #endregion

        #region Common Requests


        /// <summary>
        /// Captures a payment with its tip against the parent payment. Purchase is the base amount
        /// alone, while Authorize and the amount sent add the tip. Example: Amount 20.00 and
        /// TipAmount 3.00 give Purchase "20.00", Authorize "23.00", Gratuity "3.00" and a
        /// TransactionInput amount of 2300. The parent payment supplies RecordNo, ApprovalCode and
        /// Notes, and Notes is sent as AcqRefData.
        /// </summary>
        public Renrotec.PaymentProcessor.MPPGv3WebServices.ProcessTokenRequest[] AuthCapture(string processorName, Renrotec.DAL.DTO.Payments.Payment request)
        {
            LogPaymentRequest("AuthCapture", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            var amount = request.Amount + request.TipAmount;
            var tipAmount = request.TipAmount;

            requestDictionary.Add("TranCode", MPPGv3WebServices.TransactionType.CAPTURE);
            requestDictionary.Add("RefNo", request.ReferenceCode);
            // The {0:f2} format always shows two decimal places, so 5 becomes "5.00" and 3.456
            // becomes "3.46".
            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));
            requestDictionary.Add("Authorize", string.Format("{0:f2}", amount));
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", tipAmount));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ParentPayment.ApprovalCode);
            requestDictionary.Add("AcqRefData", request.ParentPayment.Notes); 

            Logging.WriteLogRequestData(requestDictionary);
            return AddData(processorName, request, MPPGv3WebServices.TransactionType.CAPTURE, amount);
        }

        private static void AddTipToRequest(Renrotec.DAL.DTO.Payments.Payment request, System.Collections.Generic.Dictionary<string, object> requestDictionary)
        {
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", request.TipAmount));
        }

        /// <summary>
        /// Math.Abs turns refund amounts into positive values whatever their stored sign. Example:
        /// Amount -10.00 and TipAmount -1.50 give Purchase "11.50", Gratuity "1.50" and a sent
        /// amount of 1150. Unlike AuthCapture, Purchase here already includes the tip, and no
        /// AuthCode or Authorize key is added.
        /// </summary>
        public Renrotec.PaymentProcessor.MPPGv3WebServices.ProcessTokenRequest[] RefundSaleForTokenData(string processorName, Renrotec.DAL.DTO.Payments.Payment request)
        {
            LogPaymentRequest("RefundSaleForTokenData", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", MPPGv3WebServices.TransactionType.REFUND);
            requestDictionary.Add("RefNo", request.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.Amount) + Math.Abs(request.TipAmount)));
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", Math.Abs(request.TipAmount)));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);

            Logging.WriteLogRequestData(requestDictionary);
            return AddData(processorName, request, MPPGv3WebServices.TransactionType.REFUND, Math.Abs(request.Amount) + Math.Abs(request.TipAmount));
        }

        /// <summary>
        /// A void takes its amount from the parent payment, not from this request, so it covers the
        /// whole original charge. Example: parent Amount 40.00 and TipAmount 6.00 give Purchase
        /// "46.00" and a sent amount of 4600. VoidSaleReversal and VoidSale build the same request
        /// and differ only in the label passed to LogPaymentRequest.
        /// </summary>
        public Renrotec.PaymentProcessor.MPPGv3WebServices.ProcessTokenRequest[] VoidAuthReversal(string processorName, Renrotec.DAL.DTO.Payments.Payment request)
        {
            LogPaymentRequest("VoidAuthReversal", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", MPPGv3WebServices.TransactionType.VOID);
            requestDictionary.Add("RefNo", request.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.ParentPayment.Amount) + Math.Abs(request.ParentPayment.TipAmount)));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ParentPayment.ApprovalCode);

            Logging.WriteLogRequestData(requestDictionary);
            return AddData(processorName, request, MPPGv3WebServices.TransactionType.VOID, Math.Abs(request.ParentPayment.Amount) + Math.Abs(request.ParentPayment.TipAmount));
        }

        /// <summary>
        /// Builds the same fields and amount as VoidAuthReversal, so a change to one void usually
        /// needs the same change in the other two.
        /// </summary>
        public Renrotec.PaymentProcessor.MPPGv3WebServices.ProcessTokenRequest[] VoidSaleReversal(string processorName, Renrotec.DAL.DTO.Payments.Payment request)
        {
            LogPaymentRequest("VoidSaleReversal", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", MPPGv3WebServices.TransactionType.VOID);
            requestDictionary.Add("RefNo", request.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.ParentPayment.Amount) + Math.Abs(request.ParentPayment.TipAmount)));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ParentPayment.ApprovalCode);

            Logging.WriteLogRequestData(requestDictionary);
            return AddData(processorName, request, MPPGv3WebServices.TransactionType.VOID, Math.Abs(request.ParentPayment.Amount) + Math.Abs(request.ParentPayment.TipAmount));
        }

        public Renrotec.PaymentProcessor.MPPGv3WebServices.ProcessTokenRequest[] VoidSale(string processorName, Renrotec.DAL.DTO.Payments.Payment request)
        {
            LogPaymentRequest("VoidSale", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", MPPGv3WebServices.TransactionType.VOID);
            requestDictionary.Add("RefNo", request.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.ParentPayment.Amount) + Math.Abs(request.ParentPayment.TipAmount)));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ParentPayment.ApprovalCode);

            Logging.WriteLogRequestData(requestDictionary);
            return AddData(processorName, request, MPPGv3WebServices.TransactionType.VOID, Math.Abs(request.ParentPayment.Amount) + Math.Abs(request.ParentPayment.TipAmount));
        }

        /// <summary>
        /// Recomputes a capture from what remains of the parent payment after refunds plus this
        /// request's change. Example: remaining amount 50.00, remaining tip 5.00, request Amount 0
        /// and TipAmount 2.00 give tipAmount 7.00 and amount 57.00. Purchase and Authorize are then
        /// both "57.00" and the sent amount is 5700. Unlike AuthCapture, Purchase here includes the
        /// gratuity.
        /// </summary>
        public Renrotec.PaymentProcessor.MPPGv3WebServices.ProcessTokenRequest[] Adjust(string processorName, Renrotec.DAL.DTO.Payments.Payment request)
        {
            LogPaymentRequest("Adjust", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            var tipAmount = request.ParentPayment.TipAmountRemainingAfterRefunds + request.TipAmount;
            var amount = request.ParentPayment.AmountRemainingAfterRefunds + request.Amount + tipAmount;

            requestDictionary.Add("TranCode", MPPGv3WebServices.TransactionType.CAPTURE);
            requestDictionary.Add("RefNo", request.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", amount));
            requestDictionary.Add("Authorize", string.Format("{0:f2}", amount));
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", tipAmount));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ParentPayment.ApprovalCode);

            Logging.WriteLogRequestData(requestDictionary);
            return AddData(processorName, request, MPPGv3WebServices.TransactionType.CAPTURE, amount);
        }

        #endregion

        #region Common Methods

        /// <summary>
        /// Logs only the operation label, the ids and the request's own Amount and TipAmount, not
        /// card or parent data. Each operation calls it first, so the log shows which operation
        /// started even when a later step throws.
        /// </summary>
        private void LogPaymentRequest(string operationDescription, DAL.DTO.Payments.Payment request)
        {
            Logging.WriteLogRequestData(new System.Collections.Generic.Dictionary<string, object>()
                    {
                        {"Operation", operationDescription},
                        {"PaymentId", request.PaymentId},
                        {"CheckId", request.CheckId},
                        {"Amounts", string.Format("Amount: {0}, Tip: {1}", request.Amount, request.TipAmount)}
                    });
        }

        /// <summary>
        /// Starts every request dictionary. All operations in this class send TranType "Credit",
        /// and the payment argument does not change the result.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, object> CreateTranTypeCredit(Renrotec.DAL.DTO.Payments.Payment request)
        {
            return new System.Collections.Generic.Dictionary<string, object>() { { "TranType", "Credit" } };
        }


        private static void AddEncryptedSwipeData(Renrotec.DAL.DTO.Payments.Payment request, System.Collections.Generic.Dictionary<string, object> requestDictionary)
        {
            if (request.CardDetails == null || request.CardDetails.CardSwipeInfo == null)
            {
                throw new Exception("Card info not available, swipe another card and try again.");
            }

            requestDictionary.Add("AccountSource", (request.ParentPayment.CardDetails.EnteredHow == Renrotec.DAL.DTO.Payments.EntryType.ManuallyEntered) ? "Keyed" : "Swiped");
            requestDictionary.Add("EncryptedBlock", request.ParentPayment.CardDetails.CardSwipeInfo.EncryptedTrack2);
            requestDictionary.Add("EncryptedKey", request.ParentPayment.CardDetails.CardSwipeInfo.KSN);
            requestDictionary.Add("EncryptedMP", request.ParentPayment.CardDetails.CardSwipeInfo.EncryptedMP);
            requestDictionary.Add("EncryptedMPStatus", request.ParentPayment.CardDetails.CardSwipeInfo.MPStatus);
            requestDictionary.Add("EncryptedFormat", "DES");
        }

        private static void AddOneTimeRecordNumberRequested(System.Collections.Generic.Dictionary<string, object> requestDictionary)
        {
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", "RecordNumberRequested");
        }


        /// <summary>
        /// Throws before adding any key when PaymentNumber is 0, so a payment without a number
        /// stops the operation before AddData builds a request. InvoiceNo is formatted with the
        /// invariant culture, giving plain digits such as "1042" whatever the machine's culture.
        /// PartialAuth is always "Allow".
        /// </summary>
        private void AddMerchantRequiredData(Renrotec.DAL.DTO.Payments.Payment request, System.Collections.Generic.Dictionary<string, object> requestDictionary)
        {
            if (request.PaymentNumber == 0)
            {
                throw new Exception("Payment cannot be processed, InvoiceNo is 0. Add the payment to the Session before processing.");
            }

            requestDictionary.Add("CustomerCode", Authentication.CustomerCode);
            requestDictionary.Add("UserName", Authentication.UserName);
            requestDictionary.Add("InvoiceNo", request.PaymentNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            requestDictionary.Add("Memo", Memo);
            requestDictionary.Add("PartialAuth", "Allow");
            requestDictionary.Add("OperatorID", OperatorId);
        }

        /// <summary>
        /// Builds the single request that the operations return. The token is the parent payment's
        /// RecordNo, and the additional data carries a fixed PosDecryptAction template plus the
        /// parent's Notes as PayloadResponse.
        /// </summary>
        private Renrotec.PaymentProcessor.MPPGv3WebServices.ProcessTokenRequest[] AddData(string processorName, Renrotec.DAL.DTO.Payments.Payment request,
            MPPGv3WebServices.TransactionType type, decimal requestAmount)
        {
            var processTokenRequest = new MPPGv3WebServices.ProcessTokenRequest[1];
            var requestAdditionalData = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
            // The value is passed as literal text, braces and all; nothing here fills in the
            // placeholder.
            requestAdditionalData.Add(new System.Collections.Generic.KeyValuePair<string, string>("PosDecryptAction", "$Hex2ASCII({DecryptData})"));
            requestAdditionalData.Add(new System.Collections.Generic.KeyValuePair<string, string>("PayloadResponse", request.ParentPayment.Notes));

            // Convert.ToInt64 rounds the decimal cent value to the nearest whole number, with ties
            // going to the even neighbour. So 23.00 becomes 2300, and 12.345 gives 1234.5, which
            // becomes 1234. A negative total stays negative here, because only the refund and void
            // callers apply Math.Abs.
            processTokenRequest[0] = new MPPGv3WebServices.ProcessTokenRequest()
                                         {
                                             Authentication = new MPPGv3WebServices.Authentication(),
                                             Token = request.ParentPayment.RecordNo,
                                             AdditionalRequestData = requestAdditionalData.ToArray(),
                                             TransactionInput = new MPPGv3WebServices.TransactionInput()
                                                                    {
                                                                        Amount = Convert.ToInt64(requestAmount * 100),
                                                                        TransactionType = type,
                                                                        ProcessorName = processorName
                                                                    }
                                         };

            // Only AUTHORIZE and CAPTURE requests get TransactionInputDetails, holding the fixed
            // MerchCatCode entry. AuthCapture and Adjust therefore carry it, while refunds and
            // voids leave it unset.
            if (type == MPPGv3WebServices.TransactionType.AUTHORIZE || type == MPPGv3WebServices.TransactionType.CAPTURE)
            {
                var transactionInputDetails = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
                transactionInputDetails.Add(new System.Collections.Generic.KeyValuePair<string, string>("MerchCatCode", "5812"));

                processTokenRequest[0].TransactionInput.TransactionInputDetails = transactionInputDetails.ToArray();
            }


            // The array always has length one. Callers that expect several requests get one entry
            // per operation call.
            return processTokenRequest;
        }

        #endregion
    }
}
