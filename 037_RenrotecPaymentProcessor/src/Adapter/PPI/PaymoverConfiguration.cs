/*
 * Reads the PPI account token from the Payment settings group.
 */
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    internal static class PaymoverConfiguration
    {
        public static string GetAccountTokenFromCurrentCALSAVO()
        {
            return GetPaymentSetting("PPI.AccountToken");
        }

        private static string GetPaymentSetting(string name)
        {
            string value = string.Empty;
            Setting setting = SystemSettings.Instance.GetSetting("Payment", name);
            // A missing setting or an empty value leaves the result as an empty string, so callers
            // never get null.
            if (setting != null && string.IsNullOrEmpty(setting.Value) == false)
                value = setting.Value;

            return value;
        }
    }
}
