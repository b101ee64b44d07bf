/*
 * Hands out deposit controllers through one shared factory instance, which is created lazily on
 * the first CreateInstance call; every GetDepositController call then builds a fresh
 * DepositController.
 */
using Renrotec.PaymentProcessor.Adapter.PhoenixDepositVault;
using Renrotec.PaymentProcessor.Adapter.GARNOVO;

namespace Renrotec.PaymentProcessor
{
    public class DepositControllerFactory : IDepositControllerFactory
    {
        private static DepositControllerFactory factory;
        
        /// <summary>
        /// Creates instance of DepositControllerFactory
        /// </summary>
        public static IDepositControllerFactory CreateInstance()
        {
            // Locking on the type makes sure that two first callers arriving together still create
            // only one factory.
            lock (typeof(DepositControllerFactory))
            {
                if (factory == null)
                {
                    factory = new DepositControllerFactory();
                }

                return factory;
            }
        }
        
        /// <summary>
        /// Get Instance of Deposit Controller
        /// </summary>
        public IDepositController GetDepositController()
        {
            // Nothing is cached here, so each caller owns its own controller.
            return new DepositController();
        }
    }
}
