/*
 * Reads the credit card send timeout from the CreditCard.SendTimeout app setting once, holding it
 * in a static TimeSpan.
 */
using System;
using System.Configuration;

namespace Renrotec.PaymentProcessor
{
    internal static class CreditCardConfiguration
    {
        private static TimeSpan GetCreditCardSendTimeout()
        {
            int milliSec;

            string appSetting = ConfigurationManager.AppSettings["CreditCard.SendTimeout"];
            if (int.TryParse(appSetting, out milliSec))            
                return TimeSpan.FromMilliseconds(milliSec);

            // If the setting is missing or not an integer, the timeout falls back to 6000 ms,
            // which is six seconds.
            return TimeSpan.FromMilliseconds(6000);
        }

        /// <summary>
        /// Set once when the class is first used, so this code never rereads the setting
        /// afterwards.
        /// </summary>
        public static TimeSpan SendTimeout = GetCreditCardSendTimeout();
    }
}
