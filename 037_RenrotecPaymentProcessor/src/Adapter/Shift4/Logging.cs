/*
 * Writes payment traffic to the log4net logger named "Shift4", the same logger name the web
 * service and web utility classes use. LogPaymentResult prints a separator and the main fields of
 * a CreditCardPaymentResponse, and adds an error-level entry when the payment was not approved.
 * The request and response writers print a separator and a heading, then pass the dictionary to
 * LogDictionary. LogDictionary drops filtered keys and null values before writing each remaining
 * pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Objects;
using log4net;

namespace Renrotec.PaymentProcessor.Adapter.Shift4
{
    public class Logging
    {
        private static readonly ILog Log = LogManager.GetLogger("Shift4");

        /// <summary>
        /// Keys named here are never written by LogDictionary, whatever their value; both the
        /// request and the response writers pass this list.
        /// </summary>
        private static readonly List<string> FilterList = new List<string>() { "EncryptedBlock", "EncryptedKey" };

        /// <summary>
        /// response and response.PaymentInfo must be non-null, since both are dereferenced.
        /// StatusMsg is written twice when the status is anything other than Approved: once at info
        /// level and once at error level.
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
            if (response.PaymentInfo.PaymentStatus != AuthorizationStatus.Approved)
            {
                Log.Error(response.StatusMsg);
            }
            Log.InfoFormat("Payment Message:         {0}", response.Message);
            Log.InfoFormat("Payment Transaction Timestamp:         {0}", response.PaymentInfo.TransactionTimestamp);
        }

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
        /// Writes each kept entry as "key:value" and returns a new dictionary holding just the
        /// written entries. For {Invoice: 12, EncryptedKey: k, Note: null}, only "Invoice:12" is
        /// logged and returned. There are separate overloads because a
        /// Dictionary&lt;string,string&gt; cannot be passed where a Dictionary&lt;string,object&gt;
        /// is expected.
        /// </summary>
        public static Dictionary<string, object> LogDictionary(Dictionary<string, object> dictionary, List<string> filterList)
        {
            var newDictionary = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> entry in dictionary.Where(o => (!filterList.Contains(o.Key))))
            {
                if (entry.Value != null)
                {
                    Log.Info(entry.Key + ":" + entry.Value);
                    newDictionary.Add(entry.Key, entry.Value);
                }
            }
            return newDictionary;
        }

        public static Dictionary<string, string> LogDictionary(Dictionary<string, string> dictionary, List<string> filterList)
        {
            var newDictionary = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> entry in dictionary.Where(o => (!filterList.Contains(o.Key))))
            {
                if (entry.Value != null)
                {
                    Log.Info(entry.Key + ":" + entry.Value);
                    newDictionary.Add(entry.Key, entry.Value);
                }
            }
            return newDictionary;
        }
    }
}
