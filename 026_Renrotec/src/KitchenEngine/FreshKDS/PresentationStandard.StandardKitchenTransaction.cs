using CyvoFen.Core.DTO.Data;
using Renrotec.DAL.Configuration;
using Renrotec.KitchenEngine.Transaction;
using Renrotec.DAL.DTO;
using Renrotec.KitchenEngine.Interfaces;
using System.Linq;

namespace Renrotec.KitchenEngine.FreshKDS
{
    /// <summary>
    /// Concrete implementation of a transaction to FreshKDS
    /// </summary>
    public class StandardKitchenTransaction : BaseKitchenTransaction
    {
        /// <summary>
        /// Default ctor - for serialization.
        /// </summary>
        public StandardKitchenTransaction()
        {

        }

        /// <summary>
        /// Specialized constructor for the class.
        /// </summary>
        /// <param name="orderType"></param>
        /// <param name="c">The established Check structure.</param>
        /// <param name="transactionType"></param>
        /// <param name="outputConfiguration">Kitchen output configuration</param>
        /// <param name="configuration">Configuration</param>
        public StandardKitchenTransaction(OrderType orderType, KitchenCheck c, KitchenTransactionType transactionType, KitchenOutputConfiguration outputConfiguration, OrderEntryConfiguration configuration)
            : base(orderType, c, outputConfiguration, configuration)
        {
            // The transaction type decides in KitchenOutput whether modifiers are sent and whether
            // Modify is rejected.
            TransactionType = transactionType;
        }

        #region IKitchenTransaction Members

        public override void Send()
        {
            // The route map is copied into a new dictionary before the asynchronous send, so later
            // changes to the source collection do not alter what is routed.
            KitchenOutput.SendAsync(KitchenVideoMenuItemsByLocationRoute.ToDictionary(entry => entry.Key, entry => entry.Value), Check, TransactionType, OutputConfiguration);
        }

        /// <summary>
        /// Open and Close do nothing for this system; each Send is self-contained.
        /// </summary>
        public override void Open()
        {

        }

        public override void Close()
        {

        }

        #endregion
    }
}
