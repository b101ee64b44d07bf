using Renrotec.DAL.Configuration;
using Renrotec.KitchenEngine.Interfaces;

namespace Renrotec.KitchenEngine.QSRSimulator
{
    /// <summary>
    /// Represents a kitchen system that can create a kitchen transaction
    /// </summary>
    public class KitchenSystem : IKitchenSystem
    {

        #region Public Methods

        /// <summary>
        /// Creates a Kitchen Transaction
        /// </summary>
        /// <param name="configuration">Order Entry Configuration</param>
        /// <param name="transactionDetail">Transaction Detail</param>
        /// <returns>Kitchen Transaction</returns>
        public IKitchenTransaction CreateTransaction(OrderEntryConfiguration configuration,
                                                     KitchenTransactionDetail transactionDetail)
        {
            // Always a new simulator transaction; the configuration and transaction detail are
            // ignored, so every call returns the same fixed test values.
            return new KitchenTransaction();
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// Fixed value, so callers can detect that orders are going to the simulator rather than a
        /// real kitchen.
        /// </summary>
        public KitchenSystemTypeEnum KitchenSystemType { get { return KitchenSystemTypeEnum.Simulator; } }
        #endregion

    }
}
