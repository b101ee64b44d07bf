/*
 * Writes payment results and request/response field dictionaries to the shared "Heartland" logger.
 * The dictionary helpers drop filtered keys and null values before logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;
using Renrotec.PaymentProcessor.Adapter.Heartland.Credit;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.Heartland
{
    // This is a generic logging tool. Should hopefully assist with development issues.

    public class Logging
    {
        /// <summary>
        /// The logger name matches the one used by HeartlandProcessor and HeartlandWebServices, so
        /// all three write to the same log.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("Heartland");

        /// <summary>
        /// Entries with these exact keys are never logged; the match is case-sensitive.
        /// </summary>
        private static readonly List<String> FilterList = new List<string>
        {
            "EncryptedBlock",
            "EncryptedKey"
        };

        /// <summary>
        /// Writes a fixed set of fields at Info level. A result that isn't Approved also has its
        /// status message written at Error level. The approval code comes from PaymentInfo, while
        /// the reference code, status code and messages come from the response itself.
        /// </summary>
        public static void LogPaymentResult(CreditCardPaymentResponse response)
        {
            Log.Info(@"---------- ---------- ---------- ---------- ----------");
            Log.Info(@"Credit Card Payment Response");

            Log.InfoFormat(@"Payment Id:             {0}", response.PaymentInfo.PaymentId);
            Log.InfoFormat(@"Payment Number:         {0}", response.PaymentInfo.PaymentNumber);
            Log.InfoFormat(@"Payment Reference Code:     {0}", response.ReferenceCode);
            Log.InfoFormat(@"Payment Status:         {0}", response.PaymentInfo.PaymentStatus);
            Log.InfoFormat(@"Payment Approval Code:  {0}", response.PaymentInfo.ApprovalCode);
            Log.InfoFormat(@"Payment Status Code:         {0}", response.StatusCode);
            Log.InfoFormat(@"Payment Status Message:         {0}", response.StatusMsg);

            if (response.PaymentInfo.PaymentStatus != AuthorizationStatus.Approved)
            {
                Log.Error(response.StatusMsg);
            }
            Log.InfoFormat(@"Payment Message:         {0}", response.Message);

            Log.InfoFormat(@"Payment Transaction Timestamp:         {0}", response.PaymentInfo.TransactionTimestamp);
        }



        /// <summary>
        /// The filtered copy returned by LogDictionary is discarded; this method only writes to the
        /// log.
        /// </summary>
        public static void WriteLogRequestData(Dictionary<String, Object> requestDictionary)
        {
            Log.Info(@"---------- ---------- ---------- ---------- ----------");
            Log.Info("Request");
            LogDictionary(requestDictionary, FilterList);
        }

        public static void WriteLogResponseData(Dictionary<String, String> responseDictionary)
        {
            Log.Info(@"---------- ---------- ---------- ---------- ----------");
            Log.Info("Response");
            LogDictionary(responseDictionary, FilterList);
        }

        /// <summary>
        /// Returns a new dictionary with the entries that were logged. For example, {"Amount":"5",
        /// "EncryptedBlock":"x", "Tip":null} logs and returns only Amount. An empty input gives an
        /// empty result, and a null dictionary throws.
        /// </summary>
        public static Dictionary<String, Object> LogDictionary(Dictionary<String, Object> dictionary, List<String> filterList)
        {
            var filteredDictionary = new Dictionary<String, Object>();
            foreach (KeyValuePair<String, Object> kvp in dictionary.Where(o => !filterList.Contains(o.Key)))
            {
                if (kvp.Value != null)
                {
                    Log.Info(kvp.Key + ":" + kvp.Value);
                    filteredDictionary.Add(kvp.Key, kvp.Value);
                }
            }

            return filteredDictionary;
        }

        /// <summary>
        /// String-valued overload with the same filtering and null-skipping rules, used for
        /// response data.
        /// </summary>
        public static Dictionary<String, String> LogDictionary(Dictionary<String, String> dictionary, List<String> filterList)
        {
            var filteredDictionary = new Dictionary<String, String>();

            foreach (KeyValuePair<String, String> kvp in dictionary.Where(o => !filterList.Contains(o.Key)))
            {
                if (kvp.Value != null)
                {
                    Log.Info(kvp.Key + ":" + kvp.Value);
                    filteredDictionary.Add(kvp.Key, kvp.Value);
                }
            }

            return filteredDictionary;
        }
    }
}
