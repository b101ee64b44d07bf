/*
 * Writes Mercury payment traffic to the "Mercury" log4net logger. It logs a block of labelled
 * lines for a parsed card payment response, and key:value lines for raw request and response
 * dictionaries. Each block opens with a dashed separator. Both dictionary writers go through
 * LogDictionary with the shared FilterList, so the encrypted card fields listed there are never
 * written.
 */
namespace Renrotec.PaymentProcessor.Adapter.Mercury
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Renrotec.PaymentManagement.Objects;

    using log4net;

    public class Logging
    {
        private static readonly ILog Log = LogManager.GetLogger("Mercury");

        #region helpers

        /// <summary>
        /// Reads response.PaymentInfo on almost every line, so a response without PaymentInfo fails
        /// here. Any status other than Approved also writes StatusMsg at Error level, between the
        /// status lines and the message line.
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
            
            if (response.PaymentInfo.PaymentStatus != Renrotec.DAL.DTO.Payments.AuthorizationStatus.Approved)
            {
                Log.Error(response.StatusMsg);
            }

            Log.InfoFormat("Payment Message:         {0}", response.Message);
            Log.InfoFormat("Payment Transaction Timestamp:         {0}", response.PaymentInfo.TransactionTimestamp);
        }

        /// <summary>
        /// Pretty Print the dictionary for log file
        /// </summary>
        public static void WriteLogRequestData(Dictionary<string, object> requestDictionary)
        {
            Log.Info("---------- ---------- ---------- ---------- ----------");
            Log.Info("Request");
            LogDictionary(requestDictionary, FilterList);
        }

        /// <summary>
        /// Pretty Print the dictionary for log file
        /// </summary>
        public static void WriteLogResponseData(Dictionary<string, string> responseDictionary)
        {
            Log.Info("---------- ---------- ---------- ---------- ----------");
            Log.Info("Response");
            LogDictionary(responseDictionary, FilterList);
        }
        
        #endregion helpers

        /// <summary>
        /// Keys dropped from logged dictionaries. Matching uses exact, case-sensitive string
        /// equality, so a key spelled "encryptedblock" would still be logged.
        /// </summary>
        private static readonly List<string> FilterList = new List<string>() { "EncryptedBlock", "EncryptedKey" };

        //Removing strings to show on the Destination
        public static Dictionary<string, object> LogDictionary(Dictionary<string, object> dictionary, List<string> filterList)
        {
            var filterDictionary = new Dictionary<string, object>();

            foreach (var kvp in dictionary.Where(o => !filterList.Contains(o.Key)))
            {
                if (kvp.Value != null)
                {
                    Log.Info(kvp.Key + ":" + kvp.Value);
                    filterDictionary.Add(kvp.Key, kvp.Value);
                }
            }

            return filterDictionary;
        }

        //Removing strings to show on the Destination
        public static Dictionary<string, string> LogDictionary(Dictionary<string, string> dictionary, List<string> filterList)
        {
            var filterDictionary = new Dictionary<string, string>();

            foreach (var kvp in dictionary.Where(o => !filterList.Contains(o.Key)))
            {
                if (kvp.Value != null)
                {
                    Log.Info(kvp.Key + ":" + kvp.Value);
                    filterDictionary.Add(kvp.Key, kvp.Value);
                }
            }

            return filterDictionary;
        }
    }
}
