/*
 * Builds Magensa reference-ID requests for credit payments that act on an earlier parent payment:
 * capture, refund, void and tip adjust. Each public operation first logs the payment. It then
 * fills a fresh key/value dictionary with the credit tran type, the merchant fields and the
 * amounts for that operation, and writes the dictionary to the log. The returned request is built
 * separately by AddData, AddDataHeartland or AddDataTSYS, straight from the Payment and its
 * ParentPayment. The ParentPayment supplies the reference ID of the transaction being acted on.
 * Each public method reads ParentPayment, so a payment without a parent ends in an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentProcessor.MPPGv3WebServices;
using TransactionType = Renrotec.PaymentProcessor.MPPGv3WebServices.TransactionType;

namespace Renrotec.PaymentProcessor.Adapter.Magensa.Credit
{
    /// <summary>
    /// Declares no fields. The authentication and operator ID come from the base class and are read
    /// by AddMerchantRequiredData.
    /// </summary>
    internal class ReferenceIdRequest : MagensaRequest
    {
        public ReferenceIdRequest(RequestAuthentication authentication, string operatorId)
            : base(authentication, operatorId)
        {
        }

        /// <summary>
        /// Captures a prior authorization for the sale amount plus tip. With Amount 20.00 and
        /// TipAmount 3.50, Purchase is "20.00", Authorize is "23.50", Gratuity is "3.50" and the
        /// returned request carries Amount 23.50.
        /// </summary>
        public ProcessReferenceIDRequest[] AuthCapture(string processorName, Payment request)
        {
            LogPaymentRequest("AuthCapture", request);
            // Each call starts a new dictionary, so the keys below cannot collide with an earlier
            // operation. A key repeated within one call would make Dictionary.Add throw
            // ArgumentException.
            var requestData = CreateTranTypeCredit(request);
            // Throws before any merchant field is added if PaymentNumber is 0.
            AddMerchantRequiredData(request, requestData);
            var requestAmount = request.Amount + request.TipAmount;
            decimal tip = request.TipAmount;

            requestData.Add("TranCode", TransactionType.CAPTURE);
            requestData.Add("RefNo", request.ReferenceCode);
            // The f2 format rounds to two decimals. No culture is passed, so the current culture's
            // decimal separator is used.
            requestData.Add("Purchase", string.Format("{0:f2}", request.Amount));
            requestData.Add("Authorize", string.Format("{0:f2}", requestAmount));
            requestData.Add("Gratuity", string.Format("{0:f2}", tip));
            requestData.Add("Frequency", "OneTime");
            // RecordNo, AuthCode and AcqRefData are copied from the parent. A null value is stored
            // as is, because Dictionary rejects only null keys.
            requestData.Add("RecordNo", request.ParentPayment.RecordNo);
            requestData.Add("AuthCode", request.ParentPayment.ApprovalCode);
            requestData.Add("AcqRefData", request.ParentPayment.Notes);

            Logging.WriteLogRequestData(requestData);
            // The field names above exist only in the logged dictionary. AddData takes the amount
            // from requestAmount and the tip from request.TipAmount, not from requestData.
            return AddData(processorName, request, TransactionType.CAPTURE, requestAmount);
        }

        /// <summary>
        /// Writes the tip with two decimals under the Gratuity key. A second Gratuity entry in the
        /// same dictionary would throw.
        /// </summary>
        private static void AddTipToRequest(Payment request, Dictionary<string, object> requestDictionary)
        {
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", request.TipAmount));
        }

        /// <summary>
        /// Refunds against the parent using absolute values, so a refund stored as negative still
        /// sends positive figures. Amount -20.00 and TipAmount -3.00 give Purchase "23.00",
        /// Gratuity "3.00" and a request Amount of 23.00. No AuthCode is added for refunds.
        /// </summary>
        public ProcessReferenceIDRequest[] RefundSaleForReferenceIdData(string processorName, Payment request)
        {
            LogPaymentRequest("RefundSaleForReferenceIdData", request);
            var requestData = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestData);

            requestData.Add("TranCode", TransactionType.REFUND);
            requestData.Add("RefNo", request.ReferenceCode);
            requestData.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.Amount) + Math.Abs(request.TipAmount)));
            requestData.Add("Gratuity", string.Format("{0:f2}", Math.Abs(request.TipAmount)));

            requestData.Add("Frequency", "OneTime");
            requestData.Add("RecordNo", request.ParentPayment.RecordNo);
            Logging.WriteLogRequestData(requestData);

            // If the processor name starts with TSYS, AddData leaves the request Amount unset for
            // REFUND. This total therefore reaches only other processors.
            return AddData(processorName, request, TransactionType.REFUND, Math.Abs(request.Amount)+ Math.Abs(request.TipAmount));
        }

        /// <summary>
        /// Voids using the parent's full original amount and tip, not any amount on this payment.
        /// VoidSaleReversal and VoidSale build the same fields and differ only in the label written
        /// to the log.
        /// </summary>
        public ProcessReferenceIDRequest[] VoidAuthReversal(string processorName, Payment request)
        {
            LogPaymentRequest("VoidAuthReversal", request);
            var requestData = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestData);
            requestData.Add("TranCode", TransactionType.VOID);
            requestData.Add("RefNo", request.ReferenceCode);
            requestData.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.ParentPayment.Amount) + Math.Abs(request.ParentPayment.TipAmount)));
            requestData.Add("Frequency", "OneTime");
            requestData.Add("RecordNo", request.ParentPayment.RecordNo);
            requestData.Add("AuthCode", request.ParentPayment.ApprovalCode);
            Logging.WriteLogRequestData(requestData);

            // As with refunds, a TSYS processor gets no Amount on the void request.
            return AddData(processorName, request, TransactionType.VOID, Math.Abs(request.ParentPayment.Amount) +Math.Abs(request.ParentPayment.TipAmount));
        }

        public ProcessReferenceIDRequest[] VoidSaleReversal(string processorName, Payment request)
        {
            LogPaymentRequest("VoidSaleReversal", request);
            var requestData = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestData);
            requestData.Add("TranCode", TransactionType.VOID);
            requestData.Add("RefNo", request.ReferenceCode);
            requestData.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.ParentPayment.Amount) + Math.Abs(request.ParentPayment.TipAmount)));
            requestData.Add("Frequency", "OneTime");
            requestData.Add("RecordNo", request.ParentPayment.RecordNo);
            requestData.Add("AuthCode", request.ParentPayment.ApprovalCode);
            Logging.WriteLogRequestData(requestData);

            return AddData(processorName, request, TransactionType.VOID, Math.Abs(request.ParentPayment.Amount) + Math.Abs(request.ParentPayment.TipAmount));
        } 
        
        public ProcessReferenceIDRequest[] VoidSale(string processorName, Payment request)
        {
            LogPaymentRequest("VoidSale", request);
            var requestData = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestData);
            requestData.Add("TranCode", TransactionType.VOID);
            requestData.Add("RefNo", request.ReferenceCode);
            requestData.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.ParentPayment.Amount) + Math.Abs(request.ParentPayment.TipAmount)));
            requestData.Add("Frequency", "OneTime");
            requestData.Add("RecordNo", request.ParentPayment.RecordNo);
            requestData.Add("AuthCode", request.ParentPayment.ApprovalCode);
            Logging.WriteLogRequestData(requestData);

            return AddData(processorName, request, TransactionType.VOID, Math.Abs(request.ParentPayment.Amount) + Math.Abs(request.ParentPayment.TipAmount));
        }

        /// <summary>
        /// Tip adjust for Heartland. The new total is what remains of the parent after refunds plus
        /// this payment's amount and tip. A parent remaining of 20.00 with 2.00 tip remaining, plus
        /// Amount 0 and TipAmount 3.00, gives a tip of 5.00 and a Purchase, Authorize and request
        /// Amount of 25.00.
        /// </summary>
        public ProcessReferenceIDRequest[] AdjustHeartland(string processorName, Payment request)
        {
            LogPaymentRequest("Adjust", request);
            var requestData = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestData);

            // tipAmount is folded into adjustedAmount, so the tip is counted both in Gratuity and
            // in the total.
            var tipAmount = request.ParentPayment.TipAmountRemainingAfterRefunds + request.TipAmount;
            var adjustedAmount = request.ParentPayment.AmountRemainingAfterRefunds + request.Amount + tipAmount;
            requestData.Add("TranCode", TransactionType.CAPTURE);
            requestData.Add("RefNo", request.ReferenceCode);
            requestData.Add("Purchase", string.Format("{0:f2}", adjustedAmount));
            requestData.Add("Authorize", string.Format("{0:f2}", adjustedAmount));
            requestData.Add("Gratuity", string.Format("{0:f2}", tipAmount));
            requestData.Add("Frequency", "OneTime");
            requestData.Add("RecordNo", request.ParentPayment.RecordNo);
            requestData.Add("AuthCode", request.ParentPayment.ApprovalCode);
            Logging.WriteLogRequestData(requestData);
            // AddDataHeartland always sets Amount, and for CAPTURE it adds the TipAdjust detail.
            return AddDataHeartland(processorName, request, TransactionType.CAPTURE, adjustedAmount);
        }

        /// <summary>
        /// Tip adjust for TSYS. It sends only the combined tip, the parent's tip plus this
        /// payment's tip, with no Purchase or Authorize, and the request carries no Amount. Unlike
        /// the Heartland path, it uses the parent's original TipAmount rather than the amount
        /// remaining after refunds.
        /// </summary>
        public ProcessReferenceIDRequest[] AdjustTSYS(string processorName, Payment request)
        {
            LogPaymentRequest("Adjust", request);
            var requestData = CreateTranTypeCredit(request);
            AddMerchantRequiredData(request, requestData);

            requestData.Add("TranCode", TransactionType.CAPTURE);
            requestData.Add("RefNo", request.ReferenceCode);         
            requestData.Add("Gratuity", string.Format("{0:f2}", request.ParentPayment.TipAmount + request.TipAmount));
            requestData.Add("Frequency", "OneTime");
            requestData.Add("RecordNo", request.ParentPayment.RecordNo);
            requestData.Add("AuthCode", request.ParentPayment.ApprovalCode);
            Logging.WriteLogRequestData(requestData);
            return AddDataTSYS(processorName, request);
        }

        /// <summary>
        /// Writes one log entry with the operation name, the payment and check IDs and the raw
        /// amounts. It runs before any request field is built, so a later exception still leaves
        /// this record. The amounts here use default decimal formatting, not f2.
        /// </summary>
        private void LogPaymentRequest(string operationDescription, Payment request)
        {
            Logging.WriteLogRequestData(new Dictionary<string, object>
            {
                {
                    "Operation",
                    operationDescription
                },
                {
                    "PaymentId",
                    request.PaymentId
                },
                {
                    "CheckId",
                    request.CheckId
                },
                {
                    "Amounts",
                    string.Format(
                                   "Amount: {0}, Tip: {1}",
                                   request.Amount,
                                   request.TipAmount)
                }
            });
        }

        /// <summary>
        /// The payment argument is not read; the dictionary always starts with TranType set to
        /// Credit.
        /// </summary>
        private Dictionary<string, object> CreateTranTypeCredit(Payment request)
        {
            return new Dictionary<string, object>
            {
                {"TranType", "Credit"}
            };
        }

        /// <summary>
        /// Throws when this payment has no card details or swipe info. The values it adds are read
        /// from the ParentPayment's card details. AccountSource is Keyed only for EntryType.KEYED
        /// and Swiped for any other entry type.
        /// </summary>
        private static void AddEncryptedSwipeData(Payment request, Dictionary<string, object> requestDictionary)
        {
            if (request.CardDetails == null || request.CardDetails.CardSwipeInfo == null)
            {
                throw new Exception("Card info not available, swipe another card and try again.");
            }
            requestDictionary.Add(
                                  "AccountSource",
                                  request.ParentPayment.CardDetails.EnteredHow == EntryType.KEYED
                                      ? "Keyed"
                                      : "Swiped");
            requestDictionary.Add(
                                  "EncryptedBlock",
                                  request.ParentPayment.CardDetails.CardSwipeInfo.EncryptedTrack2);
            requestDictionary.Add("EncryptedKey", request.ParentPayment.CardDetails.CardSwipeInfo.KSN);
            requestDictionary.Add(
                                  "EncryptedMP",
                                  request.ParentPayment.CardDetails.CardSwipeInfo.EncryptedMP);
            requestDictionary.Add(
                                  "EncryptedMPStatus",
                                  request.ParentPayment.CardDetails.CardSwipeInfo.MPStatus);
            requestDictionary.Add("EncryptedFormat", "DES");
        }

        /// <summary>
        /// Sets the frequency to one-time and puts the fixed text RecordNumberRequested in RecordNo
        /// instead of a record number from a payment.
        /// </summary>
        private static void AddOneTimeRecordNumberRequested(Dictionary<string, object> requestDictionary)
        {
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", "RecordNumberRequested");
        }

        /// <summary>
        /// Adds the merchant and invoice fields that every operation shares. InvoiceNo is
        /// PaymentNumber written with the invariant culture, so 1042 becomes "1042" whatever the
        /// machine's culture. PartialAuth is always Allow.
        /// </summary>
        private void AddMerchantRequiredData(Payment request, Dictionary<string, object> requestDictionary)
        {
            if (request.PaymentNumber == 0)
            {
                throw new Exception(
                                    "Payment cannot be processed, InvoiceNo is 0. Add the payment to the Session before processing.");
            }
            requestDictionary.Add("CustomerCode", Authentication.CustomerCode);
            requestDictionary.Add("UserName", Authentication.UserName);
            requestDictionary.Add(
                                  "InvoiceNo",
                                  request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
            requestDictionary.Add("Memo", MagensaRequest.Memo);
            requestDictionary.Add("PartialAuth", "Allow");
            requestDictionary.Add("OperatorID", OperatorId);
        }

          /// <summary>
          /// Builds the single-element request array for captures, refunds and voids.
          /// CustomerTransactionID is this payment's ReferenceCode and ReferenceTransactionID is
          /// the parent's, which ties the new transaction to the one it acts on. PosDecryptAction
          /// is sent as the fixed text shown, and PayloadResponse carries the parent's Notes.
          /// </summary>
          private ProcessReferenceIDRequest[] AddData(string processorName, Payment request, TransactionType type, decimal requestAmount)
        {
            var requestArray = new ProcessReferenceIDRequest[1];
            var list = new List<KeyValuePair<string, string>>();
            list.Add(new KeyValuePair<string, string>("PosDecryptAction", "$Hex2ASCII({DecryptData})"));
            list.Add(new KeyValuePair<string, string>("PayloadResponse", request.ParentPayment.Notes));                        
                requestArray[0] = new ProcessReferenceIDRequest
                {
                    Authentication = new Authentication(),
                    CustomerTransactionID = request.ReferenceCode,
                    AdditionalRequestData = list.ToArray(),
                    TransactionInput = new ReferenceIDTransactionInput
                    {

                        TransactionType = type,
                        ProcessorName = processorName,
                        ReferenceTransactionID = request.ParentPayment.ReferenceCode
                    }
                };
                // The processor is the first space-separated word of processorName, parsed as a
                // MagensaProcessors name, so "TSYS 2" gives TSYS. Enum.Parse throws
                // ArgumentException when that word is not a member name, including an empty name.
                // A null processorName throws earlier, at Split.
                var processor = (MagensaProcessors) Enum.Parse(typeof (MagensaProcessors),
                                                               processorName.Split(' ').FirstOrDefault());
                // Amount is left at its default only for TSYS with VOID or REFUND; any other
                // processor or type gets requestAmount. For example, TSYS with CAPTURE sets it,
                // and TSYS with VOID does not.
                if (processor !=MagensaProcessors.TSYS || (type!=TransactionType.VOID && type !=TransactionType.REFUND) )
                {
                    requestArray[0].TransactionInput.Amount = requestAmount;
                }
                // Input details are added only for AUTHORIZE and CAPTURE. Among this class's
                // callers, that means only AuthCapture.
                if (type == TransactionType.AUTHORIZE || type == TransactionType.CAPTURE)
                {
                    var inputDetails = new List<KeyValuePair<string, string>>();
                    inputDetails.Add(new KeyValuePair<string, string>("MerchCatCode", "5812"));
                    // Parses the same name again and gets the same processor as above.
                    processor = (MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), processorName.Split(' ').FirstOrDefault());
                    if (processor == MagensaProcessors.TSYS && (type != TransactionType.VOID && type != TransactionType.REFUND))
                    {
                        // Inside this branch the type is AUTHORIZE or CAPTURE, so TSYS always gets
                        // a tip detail here. decimal.ToString uses the current culture and keeps
                        // the value's scale, so 3.5 is sent as "3.5" and 3.50 as "3.50".
                        inputDetails.Add(new KeyValuePair<string, string>("tip", request.TipAmount.ToString()));
                    }
                    requestArray[0].TransactionInput.TransactionInputDetails = inputDetails.ToArray();

                }
            return requestArray;
        }
        /// <summary>
        /// Heartland variant. Unlike AddData, it always sets Amount and does not parse the
        /// processor name. For AUTHORIZE or CAPTURE it adds MerchCatCode and a TipAdjust detail of
        /// CreditTxnEdit.
        /// </summary>
        private ProcessReferenceIDRequest[] AddDataHeartland(string processorName, Payment request, TransactionType type, decimal requestAmount)
        {
            var requestArray = new ProcessReferenceIDRequest[1];
            var list = new List<KeyValuePair<string, string>>();
            list.Add(new KeyValuePair<string, string>("PosDecryptAction", "$Hex2ASCII({DecryptData})"));
            list.Add(new KeyValuePair<string, string>("PayloadResponse", request.ParentPayment.Notes));
            requestArray[0] = new ProcessReferenceIDRequest
                {
                    Authentication = new Authentication(),
                    CustomerTransactionID = request.ReferenceCode,
                    AdditionalRequestData = list.ToArray(),
                    TransactionInput = new ReferenceIDTransactionInput
                    {
                        Amount = requestAmount,
                        TransactionType = type,
                        ProcessorName = processorName,
                        ReferenceTransactionID = request.ParentPayment.ReferenceCode
                    }
                };
            if (type == TransactionType.AUTHORIZE || type == TransactionType.CAPTURE)
            {
                var inputDetails = new List<KeyValuePair<string, string>>();
                inputDetails.Add(new KeyValuePair<string, string>("MerchCatCode", "5812"));
                inputDetails.Add(new KeyValuePair<string, string>("TipAdjust", "CreditTxnEdit"));
                requestArray[0].TransactionInput.TransactionInputDetails = inputDetails.ToArray();

            }
            return requestArray;
        }
        /// <summary>
        /// TSYS tip-adjust variant. The type is fixed to CAPTURE, no Amount is set and the input
        /// details are always added.
        /// </summary>
        private ProcessReferenceIDRequest[] AddDataTSYS(string processorName, Payment request)
        {
            var requestArray = new ProcessReferenceIDRequest[1];
            var list = new List<KeyValuePair<string, string>>();
            list.Add(new KeyValuePair<string, string>("PosDecryptAction", "$Hex2ASCII({DecryptData})"));
            list.Add(new KeyValuePair<string, string>("PayloadResponse", request.ParentPayment.Notes));
            requestArray[0] = new ProcessReferenceIDRequest
            {
                Authentication = new Authentication(),
                CustomerTransactionID = request.ReferenceCode,
                AdditionalRequestData = list.ToArray(),
                TransactionInput = new ReferenceIDTransactionInput
                            {
                                TransactionType = TransactionType.CAPTURE,
                                ProcessorName = processorName,
                                ReferenceTransactionID = request.ParentPayment.ReferenceCode
                            }
            };
            
                var inputDetails = new List<KeyValuePair<string, string>>();
                inputDetails.Add(new KeyValuePair<string, string>("MerchCatCode", "5812"));
                // The tip is the parent's TipAmount plus this payment's, unformatted, so 2.00 +
                // 3.50 is sent as "5.50".
                inputDetails.Add(new KeyValuePair<string, string>("tip", (request.ParentPayment.TipAmount + request.TipAmount).ToString()));
                requestArray[0].TransactionInput.TransactionInputDetails = inputDetails.ToArray();

            return requestArray;
        }
    }
}
