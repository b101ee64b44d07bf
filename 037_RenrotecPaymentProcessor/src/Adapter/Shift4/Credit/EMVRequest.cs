/*
 * Builds Shift4 card-present credit requests (authorization, sale and refund) for chip-read or
 * keyed cards, using the encrypted block and KSN stored on the payment's card details. Every
 * public method logs a summary first, then runs throwing checks for a 0 invoice number and missing
 * card data, then adds the transaction and amount keys to a dictionary that is written to the
 * request log. The caller gets a TransactionRequest with the card-present flag, P2PE data,
 * customer names and totals. Dictionary.Add rejects repeated keys, so helpers may not run twice on
 * one dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentProcessor.Adapter.Shift4.Credit
{
   internal class EMVRequest : Shift4Request
   {
      public EMVRequest(RequestHeader header, string operatorId) 
         : base(header, operatorId)
      {
      }

      /// <summary>
      /// Total is amount plus tip. With Amount 18.50 and TipAmount 3.50, Purchase is 18.50,
      /// Gratuity 3.50 and Authorize 22.00; a zero tip adds no Gratuity key and leaves Tip unset.
      /// </summary>
      public TransactionRequest Authorization(Payment request)
      {
         var transactionRequest = new TransactionRequest(false);

         LogPaymentRequest("Authorization", request);

         var requestDictionary = CreateTranTypeCredit(request);
         AddMerchantRequiredData(request, requestDictionary);
         AddEMVData(request, requestDictionary);
         AddCustomerInfo(transactionRequest, request);

         requestDictionary.Add("TranCode", "Authorization");
         requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
         requestDictionary.Add("Purchase", $"{request.Amount:f2}");

         transactionRequest.Card.Present = "Y";
         // AddEMVData has already thrown if CardDetails or CardSwipeInfo were null, so these reads
         // always find values.
         transactionRequest.P2PE.Data = request.CardDetails?.CardSwipeInfo?.EncryptedMP;
         transactionRequest.P2PE.Format = "02";
         transactionRequest.P2PE.Ksn = request.CardDetails?.CardSwipeInfo?.KSN;
         transactionRequest.Amount.Total = request.Amount + request.TipAmount;
         if (request.TipAmount != decimal.Zero)
         {
            AddTipToRequest(request, requestDictionary);
            transactionRequest.Amount.Tip = request.TipAmount;
         }

         // Must follow the tip branch, since it formats the Total computed above.
         requestDictionary.Add("Authorize", string.Format("{0:f2}", transactionRequest.Amount.Total));
         Logging.WriteLogRequestData(requestDictionary);
         return transactionRequest;
      }

      /// <summary>
      /// Identical to Authorization apart from TranCode Sale.
      /// </summary>
      public TransactionRequest Sale(Payment request)
      {
         var transactionRequest = new TransactionRequest(false);

         LogPaymentRequest("Sale", request);

         var requestDictionary = CreateTranTypeCredit(request);
         AddMerchantRequiredData(request, requestDictionary);
         AddEMVData(request, requestDictionary);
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
      /// Uses Math.Abs so a signed amount such as -12.00 is sent as 12.00 in both Purchase and
      /// Amount. No tip is sent, and there is no Authorize key.
      /// </summary>
      public TransactionRequest GeneralRefund(Payment request)
      {
         var transactionRequest = new TransactionRequest(false);

         LogPaymentRequest("GeneralRefund", request);

         var requestDictionary = CreateTranTypeCredit(request);
         AddMerchantRequiredData(request, requestDictionary);
         AddEMVData(request, requestDictionary);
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
      /// Logs the operation before any check, so it appears even when validation throws.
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
      /// Throws with no keys added if card details or swipe info are missing. AccountSource is
      /// Keyed for EntryType.Keyed and Chipped for every other entry type.
      /// </summary>
      private static void AddEMVData(Payment request, Dictionary<string, object> requestDictionary)
      {
         if (request.CardDetails == null || request.CardDetails.CardSwipeInfo == null)
         {
            throw new Exception($"Card info not available, swipe another card and try again.");
         }
         requestDictionary.Add("AccountSource", request.CardDetails.EnteredHow == EntryType.Keyed ? "Keyed" : "Chipped");
         requestDictionary.Add("EncryptedBlock", request.CardDetails.CardSwipeInfo.EncryptedMP);
         requestDictionary.Add("EncryptedKey", request.CardDetails.CardSwipeInfo.KSN);
         requestDictionary.Add("EncryptedFormat", "AES");
      }

      private void AddMerchantRequiredData(Payment request, Dictionary<string, object> requestDictionary)
      {
         // Rejects a payment number of 0 before anything else is added.
         if (request.PaymentNumber == 0)
         {
            throw new Exception($"Payment cannot be processed, InvoiceNo is 0. Add the payment to the Session before processing.");
         }
         requestDictionary.Add("InterfaceVersion", Header.InterfaceVersion);
         requestDictionary.Add("InterfaceName", Header.InterfaceName);
         requestDictionary.Add("CompanyName", Header.CompanyName);
         // Logs a masked placeholder, eight asterisks, when a token is set, and an empty string
         // otherwise.
         requestDictionary.Add("AccessToken", string.IsNullOrEmpty(Header.AccessToken) ? "" : "********");
         requestDictionary.Add("InvoiceNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
         requestDictionary.Add("Memo", Memo);
         // Partial authorization is allowed on these chip requests, as on swipe requests.
         requestDictionary.Add("PartialAuth", "Allow");
         requestDictionary.Add("OperatorID", OperatorId);
      }

      /// <summary>
      /// Names equal to the empty string are skipped, but null names are still assigned.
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
      /// Runs only for a non-zero tip; repeating it would throw on the existing Gratuity key.
      /// </summary>
      private static void AddTipToRequest(Payment request, Dictionary<string, object> requestDictionary)
      {
         requestDictionary.Add("Gratuity", $"{request.TipAmount:f2}");
      }
   }
}
