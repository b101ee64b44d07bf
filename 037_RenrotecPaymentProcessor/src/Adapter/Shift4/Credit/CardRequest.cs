/*
 * Builds Shift4 credit follow-up requests (capture, tip adjust, refund and void) for payments that
 * have a parent transaction, reading its record number and amounts. Each public method logs an
 * operation summary, then fills a key/value dictionary with TranType, base-class header and
 * operator data and the operation's own fields, and writes that dictionary to the request log.
 * Capture, Adjust and Refund also return a TransactionRequest carrying the totals; Void returns
 * nothing. Keys go in through Dictionary.Add, so each key can be set only once per request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentProcessor.Adapter.Shift4.Credit
{
   internal class CardRequest : Shift4Request
   {
      public CardRequest(RequestHeader header, string operatorId) 
         : base(header, operatorId) { }


      public TransactionRequest Capture(Payment request)
      {
         var transactionRequest = new TransactionRequest(request.ReferenceCode);

         LogPaymentRequest("Capture", request);
         var requestDictionary = CreateTranTypeCredit(request);

         AddMerchantRequiredData(request, requestDictionary);

         // Authorize is amount plus tip and Purchase is the amount alone. For Amount 10.00 and
         // TipAmount 2.00 the log shows Purchase 10.00, Authorize 12.00 and Gratuity 2.00, and the
         // returned request gets Tip 2.00 and Total 12.00.
         var authorize = request.Amount + request.TipAmount;
         var gratuity = request.TipAmount;
         requestDictionary.Add("TranCode", "Capture");
         requestDictionary.Add("RefNo", request.ReferenceCode);
         // string.Format with no provider uses the current culture, so the decimal separator
         // follows it; f2 rounds to two decimals.
         requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));
         requestDictionary.Add("Authorize", string.Format("{0:f2}", authorize));
         requestDictionary.Add("Gratuity", string.Format("{0:f2}", gratuity));
         requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
         requestDictionary.Add("AuthCode", request.ApprovalCode);
         Logging.WriteLogRequestData(requestDictionary);
         transactionRequest.Amount.Tip = gratuity;
         transactionRequest.Amount.Total = authorize;
         return transactionRequest;
      }

      public TransactionRequest Adjust(Payment request)
      {
         var transactionRequest = new TransactionRequest(request.ReferenceCode);

         LogPaymentRequest("Adjust", request);
         var requestDictionary = CreateTranTypeCredit(request);

         AddMerchantRequiredData(request, requestDictionary);

         // Totals are rebuilt from what is left on the parent after refunds plus this request's
         // increments. A parent with 20.00 amount and 3.00 tip remaining, adjusted by Amount 5.00
         // and TipAmount 1.00, gives gratuity 4.00, Purchase 25.00 and Authorize 29.00.
         var gratuity = request.ParentPayment.TipAmountRemainingAfterRefunds + request.TipAmount;
         var authorize = request.ParentPayment.AmountRemainingAfterRefunds + request.Amount + gratuity;

         requestDictionary.Add("TranCode", "Capture");
         requestDictionary.Add("RefNo", request.ReferenceCode);
         requestDictionary.Add("Purchase", string.Format("{0:f2}", request.ParentPayment.AmountRemainingAfterRefunds + request.Amount));
         requestDictionary.Add("Authorize", string.Format("{0:f2}", authorize));
         requestDictionary.Add("Gratuity", string.Format("{0:f2}", gratuity));
         requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
         requestDictionary.Add("AuthCode", request.ApprovalCode);
         Logging.WriteLogRequestData(requestDictionary);
         transactionRequest.Amount.Tip = gratuity;
         transactionRequest.Amount.Total = authorize;
         return transactionRequest;
      }

      /// <summary>
      /// Refund amounts may be signed, and Math.Abs sends the magnitude, so -15.50 becomes 15.50.
      /// Only Total is set on the returned request, although Gratuity is logged.
      /// </summary>
      public TransactionRequest Refund(Payment request)
      {
         var transactionRequest = new TransactionRequest(true);

         LogPaymentRequest("Refund", request);
         var requestDictionary = CreateTranTypeCredit(request);
         AddMerchantRequiredData(request, requestDictionary);
         AddCustomerInfo(transactionRequest, request);

         requestDictionary.Add("TranCode", "Refund");
         // RefNo here is the payment number, while Capture and Adjust use ReferenceCode.
         requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
         requestDictionary.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.Amount)));
         requestDictionary.Add("Gratuity", string.Format("{0:f2}", Math.Abs(request.TipAmount)));
         requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
         requestDictionary.Add("AuthCode", request.ApprovalCode);
         Logging.WriteLogRequestData(requestDictionary);
         transactionRequest.Amount.Total = Math.Abs(request.Amount);
         // The token takes this payment's own RecordNo, while the logged RecordNo comes from the
         // parent payment.
         transactionRequest.Card.Token.Value = request.RecordNo;
         return transactionRequest;
      }

      public void Void(Payment request)
      {
         LogPaymentRequest("VoidSale", request);
         var requestDictionary = CreateTranTypeCredit(request);

         AddMerchantRequiredData(request, requestDictionary);
         requestDictionary.Add("TranCode", "CreditVoid");
         requestDictionary.Add("RefNo", request.ReferenceCode);
         // Purchase is the parent's full amount plus tip, so 30.00 and 5.00 give 35.00.
         requestDictionary.Add("Purchase", $"{request.ParentPayment.Amount + request.ParentPayment.TipAmount:f2}");
         requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
         requestDictionary.Add("AuthCode", request.ApprovalCode);
         Logging.WriteLogRequestData(requestDictionary);
      }
      
      /// <summary>
      /// Runs before validation, so the operation and its amounts reach the log even when
      /// AddMerchantRequiredData throws.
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
      /// Throws when PaymentNumber is 0, before any key is added, so such a payment never reaches
      /// the request dictionary log.
      /// </summary>
      private void AddMerchantRequiredData(Payment request, Dictionary<string, object> requestDictionary)
      {
         if (request.PaymentNumber == 0)
         {
            throw new Exception($"Payment cannot be processed, InvoiceNo is 0. Add the payment to the Session before processing.");
         }
         requestDictionary.Add("InterfaceVersion", Header.InterfaceVersion);
         requestDictionary.Add("InterfaceName", Header.InterfaceName);
         requestDictionary.Add("CompanyName", Header.CompanyName);
         // The log shows eight asterisks when a token exists and an empty string otherwise, never
         // the token itself.
         requestDictionary.Add("AccessToken", string.IsNullOrEmpty(Header.AccessToken) ? "" : "********");
         requestDictionary.Add("InvoiceNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
         requestDictionary.Add("Memo", Memo);
         requestDictionary.Add("OperatorID", OperatorId);
      }

      /// <summary>
      /// Only empty strings are skipped, so a null name is still copied; with no CardDetails the
      /// customer is left as it was.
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
   }
}
