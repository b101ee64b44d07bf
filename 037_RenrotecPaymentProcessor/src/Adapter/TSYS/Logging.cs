/*
 * Writes request, response and payment-result details to the log4net logger named "TSYS". Request
 * and response dictionaries go through a shared key filter first, and only entries whose key is
 * not in the filter and whose value is not null reach the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.PaymentManagement.Objects;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.TSYS
{
    public class Logging
    {
        private static readonly ILog Log = LogManager.GetLogger("TSYS");
        /// <summary>
        /// Keys compared by exact, case-sensitive string equality; an entry named "DeviceID" would
        /// not be filtered.
        /// </summary>
        private static readonly List<string> FilterList = new List<string>(){"deviceID", "transactionKey", "developerID"};

        /// <summary>
        /// Expects response.PaymentInfo to be set, since it is read on several lines without a null
        /// check.
        /// </summary>
        public static void LogPaymentResult(CreditCardPaymentResponse response)
        {
            Log.Info("---------- ---------- ---------- ---------- ----------");
            Log.Info("Credit Card Payment Response");
            Log.InfoFormat("Payment Id:             {0}", response.PaymentInfo.PaymentId);
            Log.InfoFormat("Payment Number:         {0}", response.PaymentInfo.PaymentNumber);
            Log.InfoFormat("Payment Reference Code:     {0}", response.ReferenceCode);
            Log.InfoFormat("Payment Status:         {0}", response.PaymentInfo.PaymentStatus);
            Log.InfoFormat("Payment Approval Code:  {0}", response.PaymentInfo.ApprovalCode);
            Log.InfoFormat("Payment Status Code:         {0}", response.StatusCode);
            Log.InfoFormat("Payment Status Message:         {0}", response.StatusMsg);
            // Any status other than Approved also writes the status message at Error level, so
            // declines show up in error-level output.
            if (response.PaymentInfo.PaymentStatus != Renrotec.DAL.DTO.Payments.AuthorizationStatus.Approved)
            {
                Log.Error(response.StatusMsg);
            }
            Log.InfoFormat("Payment Message:         {0}", response.Message);
            Log.InfoFormat("Payment Transaction Timestamp:         {0}", response.PaymentInfo.TransactionTimestamp);
        }

        /// <summary>
        /// The dictionary of logged entries that LogDictionary returns is discarded here.
        /// </summary>
        public static void WriteLogRequestData(Dictionary<string, object> requestDictionary)
        {
            Log.Info("---------- ---------- ---------- ---------- ----------");
            Log.Info("Request");
            LogDictionary(requestDictionary, FilterList);
        }

        public static void WriteLogResponseData(Dictionary<string, string> responseDictionary)
        {
            Log.Info("---------- ---------- ---------- ---------- ----------");
            Log.Info("Response");
            LogDictionary(responseDictionary, FilterList);
        }

        /// <summary>
        /// Returns a new dictionary holding only the entries that were logged, in enumeration
        /// order; an empty input gives an empty result.
        /// </summary>
        public static Dictionary<string, object> LogDictionary(Dictionary<string, object> dictionary, List<string> filterList)
        {
            var jsonPayload = new Dictionary<string, object>();

            // Filtered keys are skipped before the null test, so they are neither logged nor
            // returned.
            foreach (var item in dictionary.Where(o => !filterList.Contains(o.Key)))
            {
                // Null values are dropped from both the log and the returned dictionary.
                if (item.Value != null)
                {
                    Log.Info(item.Key + ":" + item.Value);
                    // Add cannot hit a duplicate key because the source is itself a dictionary.
                    jsonPayload.Add(item.Key, item.Value);
                }
            }

            return jsonPayload;
        }

        /// <summary>
        /// String-valued twin of the overload above, used for response data; the filtering and null
        /// rules are the same.
        /// </summary>
        public static Dictionary<string, string> LogDictionary(Dictionary<string, string> dictionary, List<string> filterList)
        {
            var jsonPayload = new Dictionary<string, string>();

            foreach (var item in dictionary.Where(o => !filterList.Contains(o.Key)))
            {
                if (item.Value != null)
                {
                    Log.Info(item.Key + ":" + item.Value);
                    jsonPayload.Add(item.Key, item.Value);
                }
            }

            return jsonPayload;
        }
    }
}
