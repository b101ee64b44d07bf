using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.KitchenEngine.Interfaces
{
    /// <summary>
    /// One implementation for each kitchen system type. It builds the transactions that are sent to
    /// that system.
    /// </summary>
    public interface IKitchenSystem
    {
        /// <summary>
        /// Create the kitchen transaction.
        /// </summary>
        /// <param name="configuration"> an OrderEntryConfiguration param.</param>
        /// <param name="transactionDetail"> an KitchenTransactionDetail param.</param>
        /// <returns>return a station transaction.</returns>
        IKitchenTransaction CreateTransaction(OrderEntryConfiguration configuration, KitchenTransactionDetail transactionDetail);

        /// <summary>
        /// Get the kitchen system type
        /// </summary>
        KitchenSystemTypeEnum KitchenSystemType { get; }
    }
}
