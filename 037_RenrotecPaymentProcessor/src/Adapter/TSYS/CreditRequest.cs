/*
 * Builds key/value request bodies for TSYS credit operations from a Payment and hands them back to
 * the caller; nothing is sent from here. Each public method first logs a short summary of the
 * operation, then fills a fresh dictionary, logs it and returns it. Sale and pre-auth read
 * encrypted swipe data and add fixed terminal tags through AddRequiredTags. A refund uses either
 * swipe data or the parent payment's RecordNo. Capture, void and adjust refer only to the parent's
 * RecordNo, plus amounts where needed.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentProcessor.Adapter.TSYS
{
    class CreditRequest:TSYSRequest
    {
        public CreditRequest(RequestHeader header, string operatorId) : base(header,operatorId)
        {

        }

        /// <summary>
        /// transactionAmount includes the tip, e.g. Amount 40.00 and Tip 6.00 give
        /// transactionAmount 46.00 and tip 6.00. CardDetails and CardSwipeInfo must be non-null, or
        /// a NullReferenceException is thrown.
        /// </summary>
        public Dictionary<string, object> SaleForEncryptedSwipeData(Payment request)
        {
            LogPaymentRequest("SaleForEncryptedSwipeData",request);

            Dictionary<string, object> requestData = new Dictionary<string, object>();

            requestData.Add("cardDataSource", "SWIPE");
            requestData.Add("transactionAmount", request.Amount + request.TipAmount);
            requestData.Add("tip", request.TipAmount);
            requestData.Add("track2Data", request.CardDetails.CardSwipeInfo.EncryptedTrack2);

            // A null or empty KSN skips both keys, so track2Data is sent without encryptionType or
            // ksn.
            if ((request.CardDetails.CardSwipeInfo.KSN??"")!="")
            {
                requestData.Add("encryptionType", "TDES");
                requestData.Add("ksn", request.CardDetails.CardSwipeInfo.KSN);
            }

            // Tags are added last; Dictionary.Add throws ArgumentException on a duplicate key, so
            // none of the tag keys may already be in the dictionary.
            AddRequiredTags(request, requestData);

            Logging.WriteLogRequestData(requestData);
            return requestData;
        }

        /// <summary>
        /// A parent payment with a RecordNo turns this into a linked refund by transactionID;
        /// otherwise the card must be swiped again.
        /// </summary>
        public Dictionary<string, object> RefundSaleForEncryptedSwipeData(Payment request)
        {
            bool cardSwipe = true;
            LogPaymentRequest("RefundSaleForEncryptedSwipeData", request);
            Dictionary<string, object> requestDictionary = new Dictionary<string, object>();
            if (request.ParentPayment!=null && request.ParentPayment.RecordNo != null)
            {
                cardSwipe = false;
            }
            
            if(cardSwipe)
            {
                requestDictionary.Add("cardDataSource", "SWIPE");
                // Math.Abs makes negative refund figures positive, e.g. Amount -25.00 and Tip
                // -5.00 give transactionAmount 30.00 and tip 5.00. Unlike the sale path, no
                // terminal tags are added.
                requestDictionary.Add("transactionAmount", Math.Abs(request.Amount) + Math.Abs(request.TipAmount));
                requestDictionary.Add("tip", Math.Abs(request.TipAmount));
                requestDictionary.Add("track2Data", request.CardDetails.CardSwipeInfo.EncryptedTrack2);
                if ((request.CardDetails.CardSwipeInfo.KSN ?? "") != "")
                {
                    requestDictionary.Add("ksn", request.CardDetails.CardSwipeInfo.KSN);
                    requestDictionary.Add("encryptionType", "TDES");
                }
            }
            else
            {
                // This branch sends only transactionID, with no amount or tip keys.
                requestDictionary.Add("transactionID", request.ParentPayment.RecordNo);

            }

            Logging.WriteLogRequestData(requestDictionary);
            return requestDictionary;
        }

        /// <summary>
        /// The body is built the same way as SaleForEncryptedSwipeData; only the logged operation
        /// name differs.
        /// </summary>
        public Dictionary<string, object> PreAuthForEncryptedSwipeData(Payment request)
        {
            LogPaymentRequest("PreAuthForEncryptedSwipeData", request);

            Dictionary<string, object> requestData = new Dictionary<string, object>();

            requestData.Add("cardDataSource", "SWIPE");
            requestData.Add("transactionAmount", request.Amount + request.TipAmount);
            requestData.Add("tip", request.TipAmount);
            requestData.Add("track2Data", request.CardDetails.CardSwipeInfo.EncryptedTrack2);

            if ((request.CardDetails.CardSwipeInfo.KSN ?? "") != "")
            {
                requestData.Add("encryptionType", "TDES");
                requestData.Add("ksn", request.CardDetails.CardSwipeInfo.KSN);
            }

            AddRequiredTags(request, requestData);

            Logging.WriteLogRequestData(requestData);
            return requestData;
        }


        /// <summary>
        /// ParentPayment must be non-null; its RecordNo names the transaction being captured, and
        /// no card data is included.
        /// </summary>
        public Dictionary<string, object> AuthCapture(Payment request)
        {
            LogPaymentRequest("AuthCapture", request);

            Dictionary<string, object> requestData = new Dictionary<string, object>
            {
                {"transactionAmount",request.Amount + request.TipAmount },
                {"tip",request.TipAmount },
                {"transactionID",request.ParentPayment.RecordNo }
            };

            Logging.WriteLogRequestData(requestData);
            return requestData;
        }

        /// <summary>
        /// VoidAuthReversal, VoidSaleReversal and VoidSale build identical single-key dictionaries
        /// and differ only in the logged operation name; each needs a non-null ParentPayment.
        /// </summary>
        public Dictionary<string, object> VoidAuthReversal(Payment request)
        {
            LogPaymentRequest("VoidAuthReversal", request);
            Dictionary<string, object> requestData = new Dictionary<string, object> { { "transactionID", request.ParentPayment.RecordNo } };

            Logging.WriteLogRequestData(requestData);
            return requestData;
        }

        public Dictionary<string, object> VoidSaleReversal(Payment request)
        {
            LogPaymentRequest("VoidSaleReversal", request);
            Dictionary<string, object> requestDictionary = new Dictionary<string, object> { { "transactionID", request.ParentPayment.RecordNo } };

            Logging.WriteLogRequestData(requestDictionary);
            return requestDictionary;
        }

        public Dictionary<string, object> VoidSale(Payment request)
        {
            LogPaymentRequest("VoidSale", request);
            Dictionary<string, object> requestDictionary = new Dictionary<string, object> { { "transactionID", request.ParentPayment.RecordNo } };

            Logging.WriteLogRequestData(requestDictionary);
            return requestDictionary;
        }

        public Dictionary<string, object> Adjust(Payment request)
        {
            LogPaymentRequest("Adjust", request);
            Dictionary<string, object> requestData = new Dictionary<string, object>();
            // The new tip adds this payment's TipAmount to the parent's tip remaining after
            // refunds, e.g. 2.00 + 1.50 = 3.50.
            decimal tip = request.ParentPayment.TipAmountRemainingAfterRefunds + request.TipAmount;
            // The new total is the parent's remaining amount, this payment's amount and the new
            // tip, e.g. 20.00 + 0 + 3.50 = 23.50, while "tip" below carries the new tip.
            decimal amount = request.ParentPayment.AmountRemainingAfterRefunds + request.Amount + tip;

            requestData.Add("transactionAmount", amount);
            requestData.Add("tip", tip);
            requestData.Add("transactionID", request.ParentPayment.RecordNo);

            Logging.WriteLogRequestData(requestData);
            return requestData;
        }

        /// <summary>
        /// Writes a separate log entry ahead of the request data, holding only the operation name,
        /// ids and the raw amounts, with no card fields.
        /// </summary>
        private void LogPaymentRequest(string operationDescription, Payment request)
        {
            string amounts = $"Amount: {request.Amount}, Tip: {request.TipAmount}";

            Logging.WriteLogRequestData(new Dictionary<string, object>
            {
                {"Operation", operationDescription },
                {"PaymentId", request.PaymentId },
                {"CheckId", request.CheckId },
                {"Amounts", amounts }
            });
        }

        private void AddRequiredTags(Payment request, Dictionary<string, object> requestDictionary)
        {
            // These six values are the same on every call, whatever the payment holds.
            requestDictionary.Add("terminalCapability", "ICC_CHIP_CONTACT_CONTACTLESS");
            requestDictionary.Add("terminalOperatingEnvironment", "ON_MERCHANT_PREMISES_ATTENDED");
            requestDictionary.Add("cardholderAuthenticationMethod", "NOT_AUTHENTICATED");
            requestDictionary.Add("terminalAuthenticationCapability", "NO_CAPABILITY");
            requestDictionary.Add("terminalOutputCapability", "PRINT_AND_DISPLAY");
            requestDictionary.Add("maxPinLength", "NOT_SUPPORTED");

            // The fixed tags are already in the dictionary at this point, so a null request still
            // leaves all six of them in place.
            if (request != null)
            {
                // The length check keeps Substring from throwing on an empty masked value.
                if (request.CardDetails?.CardSwipeInfo?.MaskedPAN != null && request.CardDetails.CardSwipeInfo.MaskedPAN.Length >= 1)
                {
                    // Only a first character of "2" or "5" adds authorizationIndicator; for any
                    // other value the key is left out.
                    if (request.CardDetails.CardSwipeInfo.MaskedPAN.Substring(0, 1) == "2" || request.CardDetails.CardSwipeInfo.MaskedPAN.Substring(0, 1) == "5")
                    {
                        requestDictionary.Add("authorizationIndicator", "PREAUTH");
                    }
                }
            }
        }
    }

}
