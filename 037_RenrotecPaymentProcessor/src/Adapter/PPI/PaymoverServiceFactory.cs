/*
 * Chooses between the live gateway service and the simulator from the Payment setting
 * CreditCardProcessorEngine. CreateInstance builds one shared factory under a lock, and its
 * constructor reads the setting only once. A changed setting is therefore seen only by a new
 * process. GetService returns a new service object on every call.
 */
using System;
using log4net;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.PaymentProcessor.Adapter.PPI
{
    public class PaymoverServiceFactory
    {
        private static readonly ILog Log = LogManager.GetLogger("PayMover");

        private static PaymoverServiceFactory factory;

        private const string SIMULATOR = "PaymoverSimulator";

        private readonly string _type;

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <returns>IPaymoverService</returns>
        public IPaymoverService GetService()
        {
            IPaymoverService service = null;

            // Only an engine value equal to ppi, ignoring case, selects the live service; PPI or
            // Ppi does. Any other name, a missing setting, or anything containing Simulator goes
            // to PaymoverSimulator.
            var type = _type.ToLower();
            if (type.Equals("ppi"))
            {
                service = new PaymoverService();
            }
            else 
            {
                service = new PaymoverSimulator();
            }

            return service;
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <returns>PaymoverServiceFactory</returns>
        public static PaymoverServiceFactory CreateInstance()
        {
            lock (typeof(PaymoverServiceFactory))
            {
                if (factory == null)
                {
                    factory = new PaymoverServiceFactory();
                }
            }

            return factory;
        }

        private PaymoverServiceFactory()
        {
            var engine = GetPaymentSetting("CreditCardProcessorEngine");

            if (string.IsNullOrEmpty(engine) == false)
            {
                // Contains is case-sensitive, so a lower-case simulator value is kept as written
                // and reaches the simulator only because it is not ppi.
                if (engine.Contains("Simulator") == true)
                {
                    _type = SIMULATOR;
                }
                else
                {
                    _type = engine;
                }
            }
            else
            {
                _type = SIMULATOR;
            }

            Log.InfoFormat("CreditCardProcessorEngine: {0}", _type);            
        }

        private static string GetPaymentSetting(string name)
        {
            string value = string.Empty;
            Setting setting = SystemSettings.Instance.GetSetting("Payment", name);
            if (setting != null && String.IsNullOrEmpty(setting.Value) == false)
                value = setting.Value;

            return value;
        }
    }
}
