/*
 * Plain string holder for one TSYS reply. It is filled by reflection: every public property is set
 * from the dictionary entry whose key equals the property name exactly, so names must match the
 * gateway's element names, lower-camel casing included. TimeStampCreated matches the key added by
 * TSYSProcessor.ParseResponse.
 */
using System.Collections.Generic;

namespace Renrotec.PaymentProcessor.Adapter.TSYS
{
    public class TSYSResponse
    {
        public string status { get; set; }
        public string responseCode { get; set; }
        public string responseMessage { get; set; }
        public string authCode { get; set; }
        public string hostReferenceNumber { get; set; }
        public string taskID { get; set; }
        public string transactionID { get; set; }
        public string transactionTimestamp { get; set; }
        public string transactionAmount { get; set; }
        public string processedAmount { get; set; }
        public string totalAmount { get; set; }
        public string tip { get; set; }
        public string addressVerificationCode { get; set; }
        public string cardType { get; set; }
        public string maskedCardNumber { get; set; }
        public string commercialCard { get; set; }
        public string customerReceipt { get; set; }
        public string merchantReceipt { get; set; }

        public string TimeStampCreated { get; set; }

        /// <summary>
        /// Every public property is assigned, so any property added here must be a string; SetValue
        /// with a string into another type throws. A null dictionary throws in GetValue.
        /// </summary>
        public static TSYSResponse ConvertDictionaryToTSYSResponse(Dictionary<string, string> responseDictionary)
        {
            var response = new TSYSResponse();

            var properties = typeof(TSYSResponse).GetProperties();
            foreach(var property in properties)
            {
                property.SetValue(response, GetValue(responseDictionary, property.Name), null);
            }

            return response;
        }

        /// <summary>
        /// Absent keys yield "" rather than null, so callers can test with IsNullOrEmpty or string
        /// comparison without null checks. Key matching follows whatever comparer the dictionary
        /// was built with.
        /// </summary>
        private static string GetValue(Dictionary<string, string> responseDictionary, string key)
        {
            if (responseDictionary.ContainsKey(key))
            {
                return responseDictionary[key];
            }
            return "";
        }
    }
}
