/*
 * Builds Magensa EMV SRED requests for credit pre-authorizations, sales and refunds. It follows
 * the same sequence as the card-swipe builder: log the operation, fill and log a key/value
 * dictionary of merchant, encrypted-data, reference and amount fields, then call AddData for the
 * returned array. The EMV data is read from CardSwipeInfo.EncryptedTrack2. AddData overwrites
 * CardSwipeInfo.KSN with a value cut from that data, which changes the caller's Payment after the
 * dictionary has already logged the earlier KSN. The returned array holds a TOKEN request first
 * and the processor request second.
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
	class EMVSREDRequest : MagensaRequest
	{
		/// <summary>
		/// Only forwards its arguments to MagensaRequest, which supplies Authentication, OperatorId
		/// and Memo.
		/// </summary>
		public EMVSREDRequest(RequestAuthentication authentication, string operatorId) :base (authentication,operatorId)
		{
		}

		/// <summary>
		/// Throws when PaymentNumber is 0 or when CardDetails or CardSwipeInfo is null. Authorize
		/// logs Amount plus TipAmount, so 40.00 and 6.00 give 46.00, and Gratuity is present only
		/// for a nonzero tip.
		/// </summary>
		public ProcessEMVSREDRequest[] PreAuthForEMVData(string processorName, Payment request)
		{
            LogPaymentRequest("PreAuthForEMVData", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            // Add the encrypted swipe data
            AddEncryptedSwipeData(request, requestDictionary);

            // Add TranCode
            requestDictionary.Add("TranCode", TransactionType.AUTHORIZE);

            // Add Ref No
            requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));

            // {0:f2} gives two decimals using the current culture's separator.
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

            return AddData(processorName, request, TransactionType.AUTHORIZE);
		}

		/// <summary>
		/// Same fields as PreAuthForEMVData; only the TranCode and the type passed to AddData
		/// differ.
		/// </summary>
		public ProcessEMVSREDRequest[] SaleForEMVData(string processorName, Payment request)
		{
            LogPaymentRequest("SaleForEMVData", request);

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
		/// Dictionary.Add throws on a second Gratuity key, so this runs at most once per
		/// dictionary.
		/// </summary>
		static void AddTipToRequest(Payment request, Dictionary<string, object> requestDictionary)
		{
			requestDictionary.Add("Gratuity", string.Format("{0:f2}", request.TipAmount));
		}

		/// <summary>
		/// Purchase and Gratuity use absolute values, so -15.50 is logged as 15.50. Gratuity is
		/// added even when zero. Frequency is added without RecordNo, and adding it again would
		/// throw.
		/// </summary>
		public ProcessEMVSREDRequest[] RefundSaleForEMVData(string processorName, Payment request)
		{
            LogPaymentRequest("RefundSaleForEMVData", request);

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
        /// Logs the signed, unformatted amounts as a separate entry ahead of the request
        /// dictionary.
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
        /// A fresh dictionary per call keeps each request's keys separate.
        /// </summary>
        Dictionary<string, object> CreateTranTypeCredit(Payment request)
        {
            return new Dictionary<string, object>() { { "TranType", "Credit" } };
        }

        /// <summary>
        /// Every public method calls this before AddData, so this null check protects AddData's
        /// reads of CardSwipeInfo. EncryptedBlock logs the EMV data held in EncryptedTrack2.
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
        /// Rejecting PaymentNumber 0 keeps InvoiceNo and RefNo nonzero.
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


        ProcessEMVSREDRequest[] AddData(string processorName, Payment request, TransactionType type)
        {

            //TokenRequestData will always be the first element in the array.
            var requests = new ProcessEMVSREDRequest[2];

            // A refund uses |Amount| without the tip; other types add the tip, so 40.00 plus 6.00
            // gives 46.00.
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

            //update KSN : take it from the EMV data after the DF56 tag

            if ((request.CardDetails.CardSwipeInfo.EncryptedTrack2 ?? "") != "")
            {
                // The KSN starts six characters past the start of the DF56 tag, after the four tag
                // characters and two more, and is 20 characters long. If the tag starts at index
                // 100, characters 106 to 125 become the KSN. Substring throws when fewer than 20
                // characters follow that point. Null or empty data keeps the existing KSN.
                request.CardDetails.CardSwipeInfo.KSN = request.CardDetails.CardSwipeInfo.EncryptedTrack2.Substring(
                    request.CardDetails.CardSwipeInfo.EncryptedTrack2.IndexOf("DF56") + 6, 20).Trim();
            }


            var amount = default(decimal);
            // Parses only the first space-separated word of processorName and throws when it is
            // not a MagensaProcessors value.
            var processorEnum = ((MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), processorName.Split(' ').FirstOrDefault()));

            switch (processorEnum)
            {

                //no conversion for vantive and tsys
                case MagensaProcessors.TSYS:
                    // For TSYS captures the amount is |Amount| alone, with the tip sent as a detail.
                    // Otherwise the tip is included except on refunds, for example 20.00 + 3.00 sends 23.00.
                    amount = type == TransactionType.CAPTURE ? Math.Abs(request.Amount) : calculatedAmount;
                    break;
                case MagensaProcessors.VantivExpress:
                case MagensaProcessors.Heartland:
                    amount = calculatedAmount;
                    break;
                default:
                    // The amount is sent in hundredths as a whole number, so 46.00 becomes 4600;
                    // Convert.ToInt64 rounds any leftover fraction.
                    amount = Convert.ToInt64(calculatedAmount * 100);
                    break;
            }

            // Both requests carry identical EMV input, with EncryptionType always 80 whatever
            // CardSwipeInfo.EncryptionType holds, and the KSN just derived above.
            for (int i = 0; i < requests.Length; i++)
            {
                requests[i] = new ProcessEMVSREDRequest
                              {
                                  Authentication = new Authentication(),
                                  EMVSREDInput = new EMVSREDInput
                                                 {
                                                     EMVSREDData = request.CardDetails.CardSwipeInfo.EncryptedTrack2,
                                                     EncryptionType = "80",
                                                     KSN = request.CardDetails.CardSwipeInfo.KSN,
                                                     NumberOfPaddedBytes = 0,
                                                     PaymentMode = PaymentMode.EMV
                                                 },
                                  TransactionInput = new TransactionInput
                                                     {
                                                         Amount = amount
                                                     }
                              };
            }

            // Request For Token
            requests[0].TransactionInput.ProcessorName = "Token";
            // The token request is always at index 0, with the fixed processor name Token.
            requests[0].TransactionInput.TransactionType = TransactionType.TOKEN;

            // Process Credit
            requests[1].TransactionInput.ProcessorName = processorName;
            requests[1].TransactionInput.TransactionType = type;


            if (type == TransactionType.AUTHORIZE || type == TransactionType.CAPTURE)
            {
                var keyValuePairs = new List<KeyValuePair<string, string>>();
                keyValuePairs.Add(new KeyValuePair<string, string>("MerchCatCode", "5812"));
                // Parses the same first word as processorEnum, so it holds the same value.
                var processorLocal = ((MagensaProcessors)Enum.Parse(typeof(MagensaProcessors), processorName.Split(' ').FirstOrDefault()));

                if (processorLocal == MagensaProcessors.TSYS && type == TransactionType.CAPTURE)
                {
                    // Concatenation uses the current culture and keeps the decimal's own scale, so
                    // 3.50 is sent as "3.50" and 3 as "3".
                    keyValuePairs.Add(new KeyValuePair<string, string>("tip", request.TipAmount + ""));
                }

                // ToArray gives each request its own copy of the details.
                requests[0].TransactionInput.TransactionInputDetails = keyValuePairs.ToArray();
                requests[1].TransactionInput.TransactionInputDetails = keyValuePairs.ToArray();
            }

            return requests;
        }
	}
}
