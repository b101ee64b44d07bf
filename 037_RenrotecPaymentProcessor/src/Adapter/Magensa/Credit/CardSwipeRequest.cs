/*
 * Builds Magensa card-swipe requests for credit pre-authorizations, sales and refunds from a
 * Payment. Each public method logs the operation, fills a key/value dictionary with merchant,
 * encrypted-swipe, reference and amount fields, writes that dictionary to the log, and then calls
 * AddData to build the returned array. AddData works only from the Payment and the transaction
 * type. It returns two requests: a TOKEN request first and the processor request second, both
 * carrying the same encrypted track data and amount. The helpers must run in the order shown,
 * because AddEncryptedSwipeData performs the null check that AddData relies on, and each
 * dictionary key can be added only once.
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
    internal class CardSwipeRequest : MagensaRequest
    {
        /// <summary>
        /// Only forwards its arguments; Authentication, OperatorId and Memo, used below, come from
        /// MagensaRequest.
        /// </summary>
        public CardSwipeRequest(RequestAuthentication authentication, string operatorId) : base(authentication, operatorId)
        {
        }

        /// <summary>
        /// Purchase is Amount, Authorize is Amount plus TipAmount, and Gratuity appears only for a
        /// nonzero tip; for example, Amount 20.00 with tip 3.00 logs Purchase 20.00, Gratuity 3.00
        /// and Authorize 23.00. The method throws before any request is built when PaymentNumber is
        /// 0 or the swipe data is missing.
        /// </summary>
        public ProcessCardSwipeRequest[] PreAuthForEncryptedSwipeData(string processorName, Payment request)
        {
            LogPaymentRequest("PreAuthForEncryptedSwipeData", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            // Add the encrypted swipe data
            AddEncryptedSwipeData(request, requestDictionary);

            // Add TranCode 
            requestDictionary.Add("TranCode", TransactionType.AUTHORIZE);

            // Add Ref No 
            requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));

            // {0:f2} always gives two decimals using the current culture's separator, so 20
            // becomes 20.00.
            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));

            AddOneTimeRecordNumberRequested(requestDictionary);

            //check if tip exists
            if (request.TipAmount != decimal.Zero)
            {
                AddTipToRequest(request, requestDictionary);
                requestDictionary.Add("Authorize", string.Format("{0:f2}", (request.Amount + request.TipAmount)));
            }
            else
            {
                requestDictionary.Add("Authorize", string.Format("{0:f2}", request.Amount));
            }


            Logging.WriteLogRequestData(requestDictionary);

            // AddData recomputes the amount from the payment, tip included for AUTHORIZE, rather
            // than reading it from the dictionary.
            return AddData(processorName, request, TransactionType.AUTHORIZE);
        }

        /// <summary>
        /// Has the same field layout as the pre-auth method; only the TranCode and the transaction
        /// type passed to AddData differ.
        /// </summary>
        public ProcessCardSwipeRequest[] SaleForEncryptedSwipeData(string processorName, Payment request)
        {
            LogPaymentRequest("SaleForEncryptedSwipeData", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            // Add the encrypted swipe data
            AddEncryptedSwipeData(request, requestDictionary);

            // Add TranCode
            requestDictionary.Add("TranCode", TransactionType.SALE);

            // Add Ref No
            requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));

            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));
            
            AddOneTimeRecordNumberRequested(requestDictionary);

            //check if tip exists
            if (request.TipAmount != decimal.Zero)
            {
                AddTipToRequest(request, requestDictionary);
                requestDictionary.Add("Authorize", string.Format("{0:f2}", (request.Amount + request.TipAmount)));
            }
            else
            {
                requestDictionary.Add("Authorize", string.Format("{0:f2}", request.Amount));
            }

            Logging.WriteLogRequestData(requestDictionary);

            return AddData(processorName, request, TransactionType.SALE);
        }

        /// <summary>
        /// Dictionary.Add throws if Gratuity is already present, so this must run at most once per
        /// dictionary.
        /// </summary>
        static void AddTipToRequest(Payment request, Dictionary<string, object> requestDictionary)
        {
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", request.TipAmount));
        }

        /// <summary>
        /// Absolute values are used, so a refund stored as -15.50 is sent as 15.50. Gratuity is
        /// always added here, even when zero. Frequency is added directly without RecordNo, so
        /// calling AddOneTimeRecordNumberRequested as well would throw on the duplicate key.
        /// </summary>
        public ProcessCardSwipeRequest[] RefundSaleForEncryptedSwipeData(string processorName, Payment request)
        {
            LogPaymentRequest("RefundSaleForEncryptedSwipeData", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            AddEncryptedSwipeData(request, requestDictionary);

            requestDictionary.Add("TranCode", TransactionType.REFUND);

            requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));

            requestDictionary.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.Amount)));

            requestDictionary.Add("Gratuity", string.Format("{0:f2}", Math.Abs(request.TipAmount)));

            requestDictionary.Add("Frequency", "OneTime");

            Logging.WriteLogRequestData(requestDictionary);

            return AddData(processorName, request, TransactionType.REFUND);
        }

        /// <summary>
        /// Written as a separate log entry before the request dictionary, with the signed,
        /// unformatted amounts.
        /// </summary>
        private void LogPaymentRequest(string operationDescription, Payment request)
        {
            Logging.WriteLogRequestData(new Dictionary<string, object>()
                                        {
                                            {"Operation", operationDescription},
                                            {"PaymentId", request.PaymentId},
                                            {"CheckId", request.CheckId},
                                            {"Amounts", $"Amount: {request.Amount}, Tip: {request.TipAmount}"}
                                        });
        }

        /// <summary>
        /// Each call returns a fresh dictionary, so keys from one request never carry into another.
        /// </summary>
        Dictionary<string, object> CreateTranTypeCredit(Payment request)
        {
            return new Dictionary<string, object>() { { "TranType", "Credit" } };
        }

        /// <summary>
        /// Throws when CardDetails or CardSwipeInfo is null. Every public method runs this before
        /// AddData, which reads CardSwipeInfo with no check of its own. AccountSource is Keyed for
        /// manual entry and Swiped for any other EnteredHow value.
        /// </summary>
        static void AddEncryptedSwipeData(Payment request, Dictionary<string, object> requestDictionary)
        {
            if (request.CardDetails == null || request.CardDetails.CardSwipeInfo == null)
            {
                throw new Exception("Card info not available, swipe another card and try again.");
            }
            requestDictionary.Add("AccountSource", request.CardDetails.EnteredHow == Renrotec.DAL.DTO.Payments.EntryType.Manual ? "Keyed" : "Swiped");
            requestDictionary.Add("EncryptedBlock", request.CardDetails.CardSwipeInfo.EncryptedTrack2);
            requestDictionary.Add("EncryptedKey", request.CardDetails.CardSwipeInfo.KSN);
            requestDictionary.Add("EncryptedMP", request.CardDetails.CardSwipeInfo.EncryptedMP);
            requestDictionary.Add("EncryptedMPStatus", request.CardDetails.CardSwipeInfo.MPStatus);
            requestDictionary.Add("EncryptedFormat", "DES");
        }

        static void AddOneTimeRecordNumberRequested(Dictionary<string, object> requestDictionary)
        {
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", "RecordNumberRequested");
        }

        /// <summary>
        /// Rejecting PaymentNumber 0 here guarantees the InvoiceNo and RefNo fields carry a nonzero
        /// number.
        /// </summary>
        private void AddMerchantRequiredData(Payment request, Dictionary<string, object> requestDictionary)
        {
            if (request.PaymentNumber == 0)
            {
                throw new Exception("Payment cannot be processed, InvoiceNo is 0. Add the payment to the Session before processing.");
            }


            requestDictionary.Add("CustomerCode", Authentication.CustomerCode);

            requestDictionary.Add("UserName", Authentication.UserName);

            requestDictionary.Add("InvoiceNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));

            requestDictionary.Add("Memo", Memo);

            // Partial Authorization

            requestDictionary.Add("PartialAuth", "Allow");

            requestDictionary.Add("OperatorID", OperatorId);

        }


        /// <summary>
        /// For a refund the amount is |Amount| with no tip, so -20.00 with a 3.00 tip sends 20.00.
        /// Any other type adds the tip, so 20.00 plus 3.00 sends 23.00.
        /// </summary>
        ProcessCardSwipeRequest[] AddData(string processorName, Payment request, TransactionType type)
        {
            //TokenRequestData will always be the first element in the array.
            var requests = new ProcessCardSwipeRequest[2]; // TranCode = ProcessCardSwipe

            decimal calculatedAmount;

            if (type == TransactionType.REFUND)
            {
                calculatedAmount = Math.Abs(request.Amount);
            }
            else
            {
                if (request.TipAmount != decimal.Zero)
                {
                    calculatedAmount = request.Amount + request.TipAmount;
                }
                else calculatedAmount = request.Amount;
            }

            var amount = default(decimal);

            // Only the text before the first space is parsed, so a name such as "TSYS Primary"
            // selects TSYS. Enum.Parse throws when that word is not a valid MagensaProcessors
            // value.
            var processorEnum = ((MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), processorName.Split(' ').FirstOrDefault()));

            switch (processorEnum)
            {

                //no conversion for vantive and tsys
                case MagensaProcessors.VantivExpress:
                case MagensaProcessors.TSYS:
                case MagensaProcessors.Heartland:
                    amount = calculatedAmount;
                    break;
                default:
                    // Processors not listed above receive the amount in hundredths as a whole
                    // number, so 23.45 becomes 2345. Convert.ToInt64 rounds any fraction of a
                    // hundredth to the nearest integer.
                    amount = Convert.ToInt64(calculatedAmount * 100);
                    break;
            }




            // Both slots get separate but identical objects; the token and processor fields are
            // set on each afterwards.
            for (int i = 0; i < requests.Length; i++)
            {
                requests[i] = new ProcessCardSwipeRequest
                              {
                                  Authentication = new Authentication(),
                                  CardSwipeInput = new CardSwipeInput
                                                   {
                                                       EncryptedCardSwipe = new EncryptedCardSwipe
                                                                            {
                                                                                Track2 = request.CardDetails.CardSwipeInfo.EncryptedTrack2,
                                                                                KSN = request.CardDetails.CardSwipeInfo.KSN,
                                                                                MagnePrint = request.CardDetails.CardSwipeInfo.EncryptedMP,
                                                                                MagnePrintStatus = request.CardDetails.CardSwipeInfo.MPStatus
                                                                            }
                                                   },
                                  TransactionInput = new TransactionInput
                                                     {
                                                         Amount = amount
                                                     }
                              };
            }

            // Request For Token
            requests[0].TransactionInput.ProcessorName = "Token";
            // The token request always sits at index 0 and uses the fixed processor name Token,
            // whatever processorName holds.
            requests[0].TransactionInput.TransactionType = TransactionType.TOKEN;

            // Process Credit
            requests[1].TransactionInput.ProcessorName = processorName;
            requests[1].TransactionInput.TransactionType = type;


            // ToArray gives each request its own copy of the detail array.
            if (type == TransactionType.AUTHORIZE || type == TransactionType.CAPTURE)
            {
                var keyValuePairs = new List<KeyValuePair<string, string>>();
                keyValuePairs.Add(new KeyValuePair<string, string>("MerchCatCode", "5812"));
                requests[0].TransactionInput.TransactionInputDetails = keyValuePairs.ToArray();
                requests[1].TransactionInput.TransactionInputDetails = keyValuePairs.ToArray();
            }
            //Add Additional Data to both requests for encryption type 01
            if (request.CardDetails.CardSwipeInfo.EncryptionType == "01")
            {
                // The comparison is exact, so any other EncryptionType, including null, leaves
                // AdditionalRequestData unset.
                var keyValuePairs = new List<KeyValuePair<string, string>>();
                keyValuePairs.Add(new KeyValuePair<string, string>("EncryptionType", "80"));
                requests[0].AdditionalRequestData = keyValuePairs.ToArray();
                requests[1].AdditionalRequestData = keyValuePairs.ToArray();
            }

            return requests;
        }
    }
}
