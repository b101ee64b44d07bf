/*
 * Builds Shift4 card-present credit requests (authorization, sale and refund) from a payment's
 * swiped or keyed encrypted card data. Each public method logs a summary, runs helpers that throw
 * when the invoice number is 0 or card data is missing, then fills a logged key/value dictionary
 * and a returned TransactionRequest with the encrypted block, KSN and amounts. The helpers must
 * run before the amount keys, and since Dictionary.Add throws on a repeated key, each helper may
 * be called only once per dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentProcessor.Adapter.Shift4.Credit
{
   internal class CardSwipeRequest : Shift4Request
   {
      public CardSwipeRequest(RequestHeader header, string operatorId)
         : base(header, operatorId) { }

      /// <summary>
      /// Authorization and Sale differ only in TranCode. With Amount 40.00 and TipAmount 6.00,
      /// Purchase is 40.00, Gratuity 6.00 and Authorize 46.00; with a zero tip no Gratuity key is
      /// added, Tip stays unset and Authorize equals Purchase.
      /// </summary>
      public TransactionRequest Authorization(Payment request)
      {
         var transactionRequest = new TransactionRequest(false);

         LogPaymentRequest("Authorization", request);

         var requestDictionary = CreateTranTypeCredit(request);
         AddMerchantRequiredData(request, requestDictionary);
         AddEncryptedSwipeData(request, requestDictionary);
         AddCustomerInfo(transactionRequest, request);

         requestDictionary.Add("TranCode", "Authorization");
         requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
         requestDictionary.Add("Purchase", $"{request.Amount:f2}");

         transactionRequest.Card.Present = "Y";
         // CardDetails and CardSwipeInfo are never null here, because AddEncryptedSwipeData would
         // already have thrown.
         transactionRequest.P2PE.Data = request.CardDetails?.CardSwipeInfo?.EncryptedMP;
         transactionRequest.P2PE.Format = "02";
         transactionRequest.P2PE.Ksn = request.CardDetails?.CardSwipeInfo?.KSN;
         transactionRequest.Amount.Total = request.Amount + request.TipAmount;
         if (request.TipAmount != decimal.Zero)
         {
            AddTipToRequest(request, requestDictionary);
            transactionRequest.Amount.Tip = request.TipAmount;
         }

         // Added last because it reads the Total set above, including any tip.
         requestDictionary.Add("Authorize", string.Format("{0:f2}", transactionRequest.Amount.Total));
         Logging.WriteLogRequestData(requestDictionary);
         return transactionRequest;
      }

      /// <summary>
      /// Same steps and amounts as Authorization, only the TranCode differs.
      /// </summary>
      public TransactionRequest Sale(Payment request)
      {
         var transactionRequest = new TransactionRequest(false);

         LogPaymentRequest("Sale", request);

         var requestDictionary = CreateTranTypeCredit(request);
         AddMerchantRequiredData(request, requestDictionary);
         AddEncryptedSwipeData(request, requestDictionary);
         AddCustomerInfo(transactionRequest, request);

         requestDictionary.Add("TranCode", "Sale");
         requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
         requestDictionary.Add("Purchase", $"{request.Amount:f2}");
         
         transactionRequest.Card.Present = "Y";
         transactionRequest.P2PE.Data = request.CardDetails?.CardSwipeInfo?.EncryptedMP;
         transactionRequest.P2PE.Format = "02";
         transactionRequest.P2PE.Ksn = request.CardDetails?.CardSwipeInfo?.KSN;
         transactionRequest.Amount.Total = request.Amount + request.TipAmount;
         if (request.TipAmount != decimal.Zero)
         {
            AddTipToRequest(request, requestDictionary);
            transactionRequest.Amount.Tip = request.TipAmount;
         }

         requestDictionary.Add("Authorize", string.Format("{0:f2}", transactionRequest.Amount.Total));
         Logging.WriteLogRequestData(requestDictionary);
         return transactionRequest;
      }

      /// <summary>
      /// Sends the magnitude of a signed amount, so -25.00 gives Purchase and Amount 25.00. The tip
      /// is not sent, and the total goes under an Amount key rather than Authorize.
      /// </summary>
      public TransactionRequest GeneralRefund(Payment request)
      {
         var transactionRequest = new TransactionRequest(false);

         LogPaymentRequest("GeneralRefund", request);

         var requestDictionary = CreateTranTypeCredit(request);
         AddMerchantRequiredData(request, requestDictionary);
         AddEncryptedSwipeData(request, requestDictionary);
         AddCustomerInfo(transactionRequest, request);

         requestDictionary.Add("TranCode", "Refund");
         requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
         requestDictionary.Add("Purchase", $"{Math.Abs(request.Amount):f2}");
         
         transactionRequest.Card.Present = "Y";
         transactionRequest.P2PE.Data = request.CardDetails?.CardSwipeInfo?.EncryptedMP;
         transactionRequest.P2PE.Format = "02";
         transactionRequest.P2PE.Ksn = request.CardDetails?.CardSwipeInfo?.KSN;
         transactionRequest.Amount.Total = Math.Abs(request.Amount);
         requestDictionary.Add("Amount", string.Format("{0:f2}", transactionRequest.Amount.Total));
         Logging.WriteLogRequestData(requestDictionary);
         return transactionRequest;
      }

      /// <summary>
      /// Runs before validation, so the operation is logged even when a helper throws.
      /// </summary>
      private void LogPaymentRequest(string operationDescription, Payment request)
      {
         Logging.WriteLogRequestData(new Dictionary<string, object>
         {
            { "Operation", operationDescription },
            {"PaymentId", request.PaymentId },
            {"CheckId", request.CheckId },
            {"Amounts", $"Amount: {request.Amount}, Tip: {request.TipAmount}" }
         });
      }

      private Dictionary<string, object> CreateTranTypeCredit(Payment request)
      {
         return new Dictionary<string, object>
         {
            { "TranType", "Credit" }
         };
      }

      /// <summary>
      /// Throws before adding anything when CardDetails or CardSwipeInfo is missing. AccountSource
      /// is Keyed only for EntryType.Keyed; any other entry type is reported as Swiped.
      /// </summary>
      private static void AddEncryptedSwipeData(Payment request, Dictionary<string, object> requestDictionary)
      {
         if (request.CardDetails == null || request.CardDetails.CardSwipeInfo == null)
         {
            throw new Exception($"Card info not available, swipe another card and try again.");
         }
         requestDictionary.Add("AccountSource", request.CardDetails.EnteredHow == EntryType.Keyed ? "Keyed" : "Swiped");
         requestDictionary.Add("EncryptedBlock", request.CardDetails.CardSwipeInfo.EncryptedMP);
         requestDictionary.Add("EncryptedKey", request.CardDetails.CardSwipeInfo.KSN);
         requestDictionary.Add("EncryptedFormat", "AES");
      }

      private void AddMerchantRequiredData(Payment request, Dictionary<string, object> requestDictionary)
      {
         // A payment number of 0 stops the request before any merchant key is added.
         if (request.PaymentNumber == 0)
         {
            throw new Exception($"Payment cannot be processed, InvoiceNo is 0. Add the payment to the Session before processing.");
         }
         requestDictionary.Add("InterfaceVersion", Header.InterfaceVersion);
         requestDictionary.Add("InterfaceName", Header.InterfaceName);
         requestDictionary.Add("CompanyName", Header.CompanyName);
         // The token value is masked: eight asterisks when present, empty otherwise.
         requestDictionary.Add("AccessToken", string.IsNullOrEmpty(Header.AccessToken) ? "" : "********");
         requestDictionary.Add("InvoiceNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
         requestDictionary.Add("Memo", Memo);
         // Card-present requests here allow partial authorization; CardRequest does not add this
         // key.
         requestDictionary.Add("PartialAuth", "Allow");
         requestDictionary.Add("OperatorID", OperatorId);
      }
      
      /// <summary>
      /// Skips only empty names, so null names are copied; no CardDetails leaves the customer
      /// untouched.
      /// </summary>
      private void AddCustomerInfo(TransactionRequest transactionRequest, Payment request)
      {
         if (request.CardDetails != null)
         {
            if (request.CardDetails.FirstName != "")
            {
               transactionRequest.Customer.FirstName = request.CardDetails.FirstName;
            }

            if (request.CardDetails.LastName != "")
            {
               transactionRequest.Customer.LastName = request.CardDetails.LastName;
            }
         }
      }

      /// <summary>
      /// Called only for a non-zero tip; a second call on the same dictionary would throw because
      /// Gratuity already exists.
      /// </summary>
      private static void AddTipToRequest(Payment request, Dictionary<string, object> requestDictionary)
      {
         requestDictionary.Add("Gratuity", $"{request.TipAmount:f2}");
      }
   }
}
