/*
 * Builds the key/value request payloads for Mercury credit sales, refunds, pre-authorizations,
 * captures, voids and adjustments from a Payment record. Each public method fills a
 * Dictionary<string, object> by chaining shared private helpers: an optional TranType entry,
 * merchant data, card or device fields, a TranCode, amounts formatted to two decimals and
 * record-number fields. It then writes the finished dictionary to the log and returns it. Entries
 * go in with Dictionary.Add, which throws ArgumentException on a repeated key, so each method
 * combines helpers whose keys do not overlap. Merchant and operator identity come from the base
 * MercuryRequest, and this class only builds and logs the payloads without sending them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
	/// <summary>
	/// Derives from MercuryRequest and reads its MerchantId, OperatorId and Memo in
	/// AddMerchantRequiredData; it declares no fields of its own, so each call builds its payload
	/// only from the Payment passed in.
	/// </summary>
	internal class MercuryRequestCredit : MercuryRequest
	{
		/// <summary>
		/// Selects the SecureDevice string written by AddSecureDeviceForDeviceType; the non-EMV
		/// sale, refund and pre-auth builders pass VX805XPI_MERCURY_E2E, while every EMV builder
		/// passes EMV_VX805_MERCURY.
		/// </summary>
		public enum DeviceType
		{
			VX805XPI_MERCURY_E2E,
			EMV_VX805_MERCURY
		}

		/// <summary>
		/// Passes both identifiers to MercuryRequest; AddMerchantRequiredData later reads them back
		/// as MerchantId and OperatorId for every request.
		/// </summary>
		public MercuryRequestCredit(string merchantId, string operatorId) : base(merchantId, operatorId)
		{
		}

		/// <summary>
		/// Sale from encrypted track data stored on the Payment; after logging, it throws if
		/// PaymentNumber is 0 or the swipe info is missing.
		/// </summary>
		public Dictionary<string, object> SaleForEncryptedSwipeData(Payment request)
		{
			LogPaymentRequest("SaleForEncryptedSwipeData", request);

			var requestDictionary = CreateTranTypeCredit(request);

			AddMerchantRequiredData(request, requestDictionary);

			AddEncryptedSwipeData(request, requestDictionary);

			requestDictionary.Add("TranCode", MercuryCreditTranCode.Sale);
			// RefNo repeats the InvoiceNo value, so a sale's reference is its own payment number,
			// for example PaymentNumber 1042 gives "1042" for both; the void methods instead take
			// RefNo from the parent's ReferenceCode.
			requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
			// The "f2" format gives two decimals, so 12.5 becomes "12.50"; string.Format uses the
			// current culture here, whereas RefNo is formatted with the invariant culture.
			requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));
			requestDictionary.Add("Gratuity", string.Format("{0:f2}", request.TipAmount));

			// Supplies Frequency and RecordNo, so neither key may be added anywhere else in this
			// method or Add throws on the duplicate.
			AddOneTimeRecordNumberRequested(requestDictionary);

			Logging.WriteLogRequestData(requestDictionary);

			return requestDictionary;
		}

		/// <summary>
		/// Sale through the non-EMV secure device: instead of swipe fields it names the device and
		/// adds an AcctNo placeholder chosen from the card's entry type.
		/// </summary>
		public Dictionary<string, object> SaleForSecureDevice(Payment request)
		{
			LogPaymentRequest("SaleForSecureDevice", request);

			var requestDictionary = CreateTranTypeCredit(request);

			AddMerchantRequiredData(request, requestDictionary);

			AddSecureDeviceType(request, requestDictionary, DeviceType.VX805XPI_MERCURY_E2E);

			AddAcctNoBasedOnEntryTypeRequested(request, requestDictionary);

			requestDictionary.Add("TranCode", MercuryCreditTranCode.Sale);
			requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
			requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));
			requestDictionary.Add("Gratuity", string.Format("{0:f2}", request.TipAmount));

			AddOneTimeRecordNumberRequested(requestDictionary);

			Logging.WriteLogRequestData(requestDictionary);

			return requestDictionary;
		}

        /// <summary>
        /// EMV sale; it starts from an empty dictionary rather than CreateTranTypeCredit, so no
        /// TranType entry is sent, and it adds a Gratuity chosen by tipIsEnabled plus a SequenceNo.
        /// </summary>
        public Dictionary<string, object> SaleForSecureDeviceEMV(Payment request, Boolean tipIsEnabled)
		{
			LogPaymentRequest("SaleForSecureDeviceEMV", request);

			var requestDictionary = new Dictionary<string, object>();

			AddMerchantRequiredData(request, requestDictionary);

			AddSecureDeviceType(request, requestDictionary, DeviceType.EMV_VX805_MERCURY);

			AddAcctNoBasedOnEntryTypeRequested(request, requestDictionary);

			requestDictionary.Add("TranCode", MercuryCreditTranCode.EMVSale);
			requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
			requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));
			AddTipToRequest(request, tipIsEnabled, requestDictionary);

			AddSequenceNumber(request, requestDictionary);

			AddOneTimeRecordNumberRequested(requestDictionary);

			Logging.WriteLogRequestData(requestDictionary);

			return requestDictionary;
		}

		/// <summary>
		/// With tips enabled and TipAmount 0, Gratuity is "Prompt"; with TipAmount 2.5 it is
		/// "2.50"; with tips disabled it is always the formatted amount, even "0.00".
		/// </summary>
		private static void AddTipToRequest(Payment request, bool tipIsEnabled, Dictionary<string, object> requestDictionary)
		{
			if (tipIsEnabled && request.TipAmount == 0)
			{
				requestDictionary.Add("Gratuity", "Prompt");
			}
			else
			{
				requestDictionary.Add("Gratuity", string.Format("{0:f2}", request.TipAmount));
			}
		}

		/// <summary>
		/// Refunds pass amounts through Math.Abs, so a refund stored as Amount -25.00 and TipAmount
		/// -5.00 sends Purchase "25.00" and Gratuity "5.00"; positive amounts are sent unchanged.
		/// </summary>
		public Dictionary<string, object> RefundSaleForEncryptedSwipeData(Payment request)
        {
            LogPaymentRequest("RefundSaleForEncryptedSwipeData", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            AddEncryptedSwipeData(request, requestDictionary);

            requestDictionary.Add("TranCode", MercuryCreditTranCode.Return);
            requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
            requestDictionary.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.Amount)));
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", Math.Abs(request.TipAmount)));

            AddOneTimeRecordNumberRequested(requestDictionary);

            Logging.WriteLogRequestData(requestDictionary);

            return requestDictionary;
        }

        /// <summary>
        /// Refund through the non-EMV secure device, with the same amount handling as the swipe
        /// refund and device and AcctNo fields in place of swipe data.
        /// </summary>
        public Dictionary<string, object> RefundSaleForSecureDevice(Payment request)
		{
			LogPaymentRequest("RefundSaleForSecureDevice", request);

			var requestDictionary = CreateTranTypeCredit(request);
			
			AddMerchantRequiredData(request, requestDictionary);
			
			AddSecureDeviceType(request, requestDictionary, DeviceType.VX805XPI_MERCURY_E2E);
			
			AddAcctNoBasedOnEntryTypeRequested(request, requestDictionary);

			requestDictionary.Add("TranCode", MercuryCreditTranCode.Return);
			requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
			requestDictionary.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.Amount)));
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", Math.Abs(request.TipAmount)));

            AddOneTimeRecordNumberRequested(requestDictionary);

			Logging.WriteLogRequestData(requestDictionary);

			return requestDictionary;
		}

		/// <summary>
		/// EMV refund: it rejects any nonzero tip before building the payload but after logging,
		/// sends no Gratuity key and, like the EMV sale, sends no TranType.
		/// </summary>
		public Dictionary<string, object> RefundSaleForSecureDeviceEMV(Payment request)
		{
			LogPaymentRequest("RefundSaleForSecureDeviceEMV", request);

			// A tip of either sign fails here, so a refund of -20.00 with tip -2.00 throws; only a
			// TipAmount of exactly 0 passes.
			if (request.TipAmount != 0)
			{
				throw new Exception("Tip must be 0 to process a refund using this payment device. Set the tip to 0 and try again.");
			}

            var requestDictionary = new Dictionary<string, object>();


            AddMerchantRequiredData(request, requestDictionary);

			AddSecureDeviceType(request, requestDictionary, DeviceType.EMV_VX805_MERCURY);

			AddAcctNoBasedOnEntryTypeRequested(request, requestDictionary);

			requestDictionary.Add("TranCode", MercuryCreditTranCode.EMVReturn);
			requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
			requestDictionary.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.Amount)));
			
			AddSequenceNumber(request, requestDictionary);

			AddOneTimeRecordNumberRequested(requestDictionary);

			Logging.WriteLogRequestData(requestDictionary);

			return requestDictionary;
		}

		/// <summary>
		/// Pre-authorization from encrypted swipe data; Purchase and Authorize both carry the
		/// payment amount, and no Gratuity is sent.
		/// </summary>
		public Dictionary<string, object> PreAuthForEncryptedSwipeData(Payment request)
        {
            LogPaymentRequest("PreAuthForEncryptedSwipeData", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            AddEncryptedSwipeData(request, requestDictionary);

            requestDictionary.Add("TranCode", MercuryCreditTranCode.PreAuth);
            requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));
            requestDictionary.Add("Authorize", string.Format("{0:f2}", request.Amount));

            AddOneTimeRecordNumberRequested(requestDictionary);

            Logging.WriteLogRequestData(requestDictionary);

            return requestDictionary;
        }

        /// <summary>
        /// Same payload as the swipe pre-auth but with device and AcctNo fields; no operation
        /// summary is written first, so only the finished dictionary reaches the log.
        /// </summary>
        public Dictionary<string, object> PreAuthForSecureDevice(Payment request)
		{
			var requestDictionary = CreateTranTypeCredit(request);
			
			AddMerchantRequiredData(request, requestDictionary);
			
			AddSecureDeviceType(request, requestDictionary, DeviceType.VX805XPI_MERCURY_E2E);
			
			AddAcctNoBasedOnEntryTypeRequested(request, requestDictionary);

			requestDictionary.Add("TranCode", MercuryCreditTranCode.PreAuth);
			requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
			requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));
			requestDictionary.Add("Authorize", string.Format("{0:f2}", request.Amount));

			AddOneTimeRecordNumberRequested(requestDictionary);

			Logging.WriteLogRequestData(requestDictionary);

			return requestDictionary;
		}

		/// <summary>
		/// Capture: RecordNo, AuthCode and AcqRefData are read from this Payment's own RecordNo,
		/// ApprovalCode and Notes rather than from a parent. Frequency is added directly because
		/// the RecordNumberRequested helper is not used, and Gratuity carries this payment's tip.
		/// </summary>
		public Dictionary<string, object> AuthCapture(Payment request)
        {
            LogPaymentRequest("AuthCapture", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", MercuryCreditTranCode.PreAuthCapture);
            requestDictionary.Add("RefNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.Amount));
            requestDictionary.Add("Authorize", string.Format("{0:f2}", request.Amount));
            requestDictionary.Add("Gratuity", string.Format("{0:f2}", request.TipAmount));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.RecordNo);
            requestDictionary.Add("AuthCode", request.ApprovalCode);
            requestDictionary.Add("AcqRefData", request.Notes);

            Logging.WriteLogRequestData(requestDictionary);

            return requestDictionary;
        }

        /// <summary>
        /// Void built from ParentPayment, which must be non-null or the first parent access throws
        /// NullReferenceException; Purchase is the parent's Amount alone, without its tip, and the
        /// parent's ProcessData is passed back.
        /// </summary>
        public Dictionary<string, object> VoidAuthReversal(Payment request)
        {
            LogPaymentRequest("VoidAuthReversal", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", MercuryCreditTranCode.VoidSale);
            requestDictionary.Add("RefNo", request.ParentPayment.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", request.ParentPayment.Amount));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ParentPayment.ApprovalCode);
            requestDictionary.Add("AcqRefData", request.ParentPayment.Notes);
            requestDictionary.Add("ProcessData", request.ParentPayment.ProcessData);

            Logging.WriteLogRequestData(requestDictionary);

            return requestDictionary;
        }

        /// <summary>
        /// Same fields as VoidAuthReversal, except that Purchase adds the parent's tip: Amount
        /// 20.00 and TipAmount 3.00 send "23.00".
        /// </summary>
        public Dictionary<string, object> VoidSaleReversal(Payment request)
        {
            LogPaymentRequest("VoidSaleReversal", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", MercuryCreditTranCode.VoidSale);
            requestDictionary.Add("RefNo", request.ParentPayment.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", (request.ParentPayment.Amount + request.ParentPayment.TipAmount)));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ParentPayment.ApprovalCode);
            requestDictionary.Add("AcqRefData", request.ParentPayment.Notes);
            requestDictionary.Add("ProcessData", request.ParentPayment.ProcessData);

            Logging.WriteLogRequestData(requestDictionary);

            return requestDictionary;
        }

        /// <summary>
        /// Same amount as VoidSaleReversal, but the AcqRefData and ProcessData keys are left out.
        /// </summary>
        public Dictionary<string, object> VoidSale(Payment request)
        {
            LogPaymentRequest("VoidSale", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", MercuryCreditTranCode.VoidSale);
            requestDictionary.Add("RefNo", request.ParentPayment.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", (request.ParentPayment.Amount + request.ParentPayment.TipAmount)));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ParentPayment.ApprovalCode);

            Logging.WriteLogRequestData(requestDictionary);

            return requestDictionary;
        }

        /// <summary>
        /// The VoidSaleReversal fields followed by the EMV device name and SequenceNo; no AcctNo is
        /// added, and unlike the EMV sale and refund, this payload keeps TranType.
        /// </summary>
        public Dictionary<string, object> VoidSaleReversalForSecureDeviceEMV(Payment request)
        {
            LogPaymentRequest("VoidSaleReversalForSecureDeviceEMV", request);

            var requestDictionary = CreateTranTypeCredit(request);

            AddMerchantRequiredData(request, requestDictionary);

            requestDictionary.Add("TranCode", MercuryCreditTranCode.VoidSale);
            requestDictionary.Add("RefNo", request.ParentPayment.ReferenceCode);
            requestDictionary.Add("Purchase", string.Format("{0:f2}", (request.ParentPayment.Amount + request.ParentPayment.TipAmount)));
            requestDictionary.Add("Frequency", "OneTime");
            requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
            requestDictionary.Add("AuthCode", request.ParentPayment.ApprovalCode);
            requestDictionary.Add("AcqRefData", request.ParentPayment.Notes);
            requestDictionary.Add("ProcessData", request.ParentPayment.ProcessData);
            AddSecureDeviceType(request, requestDictionary, DeviceType.EMV_VX805_MERCURY);
            AddSequenceNumber(request, requestDictionary);

            Logging.WriteLogRequestData(requestDictionary);

            return requestDictionary;
        }

        /// <summary>
        /// Mirrors VoidSaleReversalForSecureDeviceEMV without the AcqRefData and ProcessData keys.
        /// </summary>
        public Dictionary<string, object> VoidSaleForSecureDeviceEMV(Payment request)
		{
			LogPaymentRequest("VoidSaleForSecureDeviceEMV", request);

			var requestDictionary = CreateTranTypeCredit(request);
			
			AddMerchantRequiredData(request, requestDictionary);

			requestDictionary.Add("TranCode", MercuryCreditTranCode.VoidSale);
			requestDictionary.Add("RefNo", request.ParentPayment.ReferenceCode);
			requestDictionary.Add("Purchase", string.Format("{0:f2}", (request.ParentPayment.Amount + request.ParentPayment.TipAmount)));
			requestDictionary.Add("Frequency", "OneTime");
			requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
			requestDictionary.Add("AuthCode", request.ParentPayment.ApprovalCode);
			
			AddSecureDeviceType(request, requestDictionary, DeviceType.EMV_VX805_MERCURY);
			AddSequenceNumber(request, requestDictionary);

			Logging.WriteLogRequestData(requestDictionary);

			return requestDictionary;
		}

		/// <summary>
		/// The parent's amount and tip are summed before Math.Abs, so Amount -20.00 with TipAmount
		/// -3.00 sends Purchase "23.00".
		/// </summary>
		public Dictionary<string, object> VoidReturnForSecureDeviceEMV(Payment request)
		{
			LogPaymentRequest("ViudReturnforSecureDeviceEMV", request);

			var requestDictionary = CreateTranTypeCredit(request);

			AddMerchantRequiredData(request, requestDictionary);

			requestDictionary.Add("TranCode", MercuryCreditTranCode.VoidReturn);
			requestDictionary.Add("RefNo", request.ParentPayment.ReferenceCode);
			requestDictionary.Add("Purchase", string.Format("{0:f2}", Math.Abs(request.ParentPayment.Amount + request.ParentPayment.TipAmount)));
			requestDictionary.Add("Frequency", "OneTime");
			requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
			requestDictionary.Add("AuthCode", request.ParentPayment.ApprovalCode);

			AddSecureDeviceType(request, requestDictionary, DeviceType.EMV_VX805_MERCURY);
			AddSequenceNumber(request, requestDictionary);

			Logging.WriteLogRequestData(requestDictionary);

			return requestDictionary;
		}

		/// <summary>
		/// Sends a new total for the parent payment, built from the parent's amounts remaining
		/// after refunds plus this Payment's own amounts.
		/// </summary>
		public Dictionary<string, object> Adjust(Payment request)
		{
			LogPaymentRequest("Adjust", request);

			var requestDictionary = CreateTranTypeCredit(request);

			AddMerchantRequiredData(request, requestDictionary);
			
			// Example: a remaining amount of 50.00 plus Amount -10.00 gives 40.00 for both
			// Purchase and Authorize; a remaining tip of 5.00 plus TipAmount 2.00 gives Gratuity
			// "7.00".
			var amount = request.ParentPayment.AmountRemainingAfterRefunds + request.Amount;
			var gratuityAmount = request.ParentPayment.TipAmountRemainingAfterRefunds + request.TipAmount;

			requestDictionary.Add("TranCode", MercuryCreditTranCode.Adjust);
			requestDictionary.Add("RefNo", request.ParentPayment.ReferenceCode);
			requestDictionary.Add("Purchase", string.Format("{0:f2}", amount));
			requestDictionary.Add("Authorize", string.Format("{0:f2}", amount));
			requestDictionary.Add("Gratuity", string.Format("{0:f2}", gratuityAmount));
			requestDictionary.Add("Frequency", "OneTime");
			requestDictionary.Add("RecordNo", request.ParentPayment.RecordNo);
			requestDictionary.Add("AuthCode", request.ParentPayment.ApprovalCode);

			Logging.WriteLogRequestData(requestDictionary);

			return requestDictionary;
		}

		/// <summary>
		/// Writes a short summary with the operation label, both ids and the raw unformatted
		/// amounts; callers invoke it before any validating helper runs, so the summary is written
		/// even when a later check throws.
		/// </summary>
		private void LogPaymentRequest(string operationDescription, Payment request)
		{
			Logging.WriteLogRequestData(
				new Dictionary<string, object>
				{
					{"Operation", operationDescription},
					{"PaymentId", request.PaymentId},
					{"CheckId", request.CheckId},
					{"Amounts", $"Amount: {request.Amount}, Tip: {request.TipAmount}"}
				}
			);
		}

		/// <summary>
		/// Seeds the dictionary with TranType Credit; the EMV sale and EMV refund builders skip
		/// this step and start with an empty dictionary.
		/// </summary>
		private Dictionary<string, object> CreateTranTypeCredit(Payment request)
		{
			var requestDictionary = new Dictionary<string, object>
			{
				{"TranType","Credit"}
			};
			return requestDictionary;
		}

		/// <summary>
		/// Throws a plain Exception when the card details or swipe info are absent, leaving the
		/// caller's dictionary partly filled; otherwise it adds four encryption fields.
		/// </summary>
		static private void AddEncryptedSwipeData(Payment request, Dictionary<string, object> requestDictionary)
		{
			if (request.CardDetails == null || request.CardDetails.CardSwipeInfo == null)
			{
				throw new Exception("Card info not available, swipe another card and try again.");
			}

			// Only EntryType.MagStripeKeyed is reported as Keyed; every other entry type is sent
			// as Swiped.
			requestDictionary.Add("AccountSource", request.CardDetails.EnteredHow == EntryType.MagStripeKeyed ? "Keyed" : "Swiped");
			requestDictionary.Add("EncryptedBlock", request.CardDetails.CardSwipeInfo.EncryptedTrack2);
			requestDictionary.Add("EncryptedKey", request.CardDetails.CardSwipeInfo.KSN);
			requestDictionary.Add("EncryptedFormat", "MagneSafe");
		}

		/// <summary>
		/// The request argument is not read; the device type alone decides the SecureDevice value.
		/// </summary>
		static private void AddSecureDeviceType(Payment request, Dictionary<string, object> requestDictionary, DeviceType deviceType)
		{
			AddSecureDeviceForDeviceType(requestDictionary, deviceType);
		}
		/// <summary>
		/// Only ForceSecureDevice yields AcctNo "Prompt"; missing card details, SecureDevice and
		/// every other entry type yield "SecureDevice".
		/// </summary>
		static private void AddAcctNoBasedOnEntryTypeRequested(Payment request, Dictionary<string, object> requestDictionary)
		{
            if (request.CardDetails == null)
            {
				AddAcctNoSecureDevice(requestDictionary);
            }
			else
			{
				if (request.CardDetails.EnteredHow == EntryType.SecureDevice)
				{
					AddAcctNoSecureDevice(requestDictionary);
				}
				else if (request.CardDetails.EnteredHow == EntryType.ForceSecureDevice)
				{
					AddAcctNoPrompt(requestDictionary);
				}
				else
				{
					AddAcctNoSecureDevice(requestDictionary);
				}
			}
		}

		/// <summary>
		/// Adds the two record-number keys used by the sale, refund and pre-auth builders;
		/// captures, voids and adjustments write Frequency themselves and send a stored RecordNo
		/// instead.
		/// </summary>
		static private void AddOneTimeRecordNumberRequested(Dictionary<string, object> requestDictionary)
		{
			requestDictionary.Add("Frequency", "OneTime");
			requestDictionary.Add("RecordNo", "RecordNumberRequested");
		}

		/// <summary>
		/// Checks PaymentNumber first, so a value of 0 throws before any merchant key is added;
		/// otherwise the same number becomes InvoiceNo, and PartialAuth and CollectData get fixed
		/// values on every request.
		/// </summary>
		private void AddMerchantRequiredData(Payment request, Dictionary<string, object> requestDictionary)
		{
			if (request.PaymentNumber == 0)
			{
				throw new Exception("Payment cannot be processed, InvoiceNo is 0. Add the payment to the Session before processing.");
			}

			requestDictionary.Add("MerchantID", MerchantId);
			requestDictionary.Add("InvoiceNo", request.PaymentNumber.ToString(CultureInfo.InvariantCulture));
			requestDictionary.Add("Memo", Memo);
			requestDictionary.Add("PartialAuth", "Allow");
			requestDictionary.Add("CollectData", "CardholderName");
			requestDictionary.Add("OperatorID", OperatorId);
		}

		/// <summary>
		/// Adds a fixed SequenceNo string; the request argument is not read, so every EMV payload
		/// carries the same value.
		/// </summary>
		private void AddSequenceNumber(Payment request, Dictionary<string, object> requestDictionary)
		{
			requestDictionary.Add("SequenceNo", "0010010000");
		}

		/// <summary>
		/// Maps each DeviceType member to an identically spelled string; a value outside the two
		/// members adds no SecureDevice key at all.
		/// </summary>
		static private void AddSecureDeviceForDeviceType(Dictionary<string, object> requestDictionary, DeviceType deviceType)
		{
			if (deviceType == DeviceType.VX805XPI_MERCURY_E2E)
			{
				requestDictionary.Add("SecureDevice", "VX805XPI_MERCURY_E2E");
			}
			else if (deviceType == DeviceType.EMV_VX805_MERCURY)
			{
				requestDictionary.Add("SecureDevice", "EMV_VX805_MERCURY");
			}
		}

		static private void AddAcctNoSecureDevice(Dictionary<string, object> requestDictionary)
		{
			requestDictionary.Add("AcctNo", "SecureDevice");
		}
		
		static private void AddAcctNoPrompt(Dictionary<string, object> requestDictionary)
		{
			requestDictionary.Add("AcctNo", "Prompt");
		}
	}

}
