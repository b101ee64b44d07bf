/*
 * Writes payment traffic to the "Magensa" log4net logger. LogPaymentResult writes one line per
 * field of a finished card payment. WriteLogRequestData and WriteLogResponseData write a banner,
 * then pass FilterList to LogDictionary so that entries keyed EncryptedBlock or EncryptedKey are
 * never written. LogDictionary is public and also returns the entries it logged.
 */
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Objects;

namespace Renrotec.PaymentProcessor.Adapter.Magensa
{
    public class Logging
    {
        /// <summary>
        /// MagensaProcessor uses the same logger name, so both files write to one log4net category.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("Magensa");

        /// <summary>
        /// Keys are matched by exact, case-sensitive string equality against top-level dictionary
        /// keys only.
        /// </summary>
        private static readonly List<string> FilterList = new List<string>()
            {
              "EncryptedBlock",
              "EncryptedKey"
            };

        /// <summary>
        /// The response and its PaymentInfo must be non-null, because every line reads them. Any
        /// status other than Authorized also logs StatusMsg at Error level, so declines show up in
        /// error-only logs.
        /// </summary>
        public static void LogPaymentResult(CreditCardPaymentResponse  response)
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
            if (response.PaymentInfo.PaymentStatus != AuthorizationStatus.Authorized)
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
        /// Builds a new dictionary and leaves the input unchanged. An entry is skipped if its key
        /// is in filterList or its value is null; each remaining entry is logged as "key:value" and
        /// copied. Example: {Amount:10, EncryptedKey:x, Zip:null} logs only "Amount:10" and returns
        /// {Amount:10}.
        /// </summary>
        public static Dictionary<string, object> LogDictionary(Dictionary<string, object> dictionary,
                                                   List<string> filterList)
        {
            Dictionary<string, object> filterListDictionary = new Dictionary<string, object>();
            foreach (var item in dictionary.Where(o => !filterList.Contains(o.Key)))
            {
                if (item.Value != null)
                {
                    Log.Info(item.Key + ":" + item.Value);
                    filterListDictionary.Add(item.Key, item.Value);
                }
            }
            return filterListDictionary;
        }

        /// <summary>
        /// Applies the same filtering and logging as the object overload, for string-valued
        /// dictionaries.
        /// </summary>
        public static Dictionary<string, string> LogDictionary(Dictionary<string, string> dictionary, List<string> filterList)
        {
            Dictionary<string, string> filterListDictionary = new Dictionary<string, string>();
            foreach (var item in dictionary.Where(o => filterList.Contains(o.Key) == false))
            {
                if (item.Value != null)
                {
                    Log.Info(item.Key + ":" + item.Value);
                    filterListDictionary.Add(item.Key, item.Value);
                }
            }
            return filterListDictionary;
        }
    }
}
