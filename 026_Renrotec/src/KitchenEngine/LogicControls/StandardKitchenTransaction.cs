/*
 * Implements the transaction KitchenSystem creates in Standard presentation mode. Its constructor
 * hands order type, check and both configurations to BaseKitchenTransaction and then sets
 * TransactionType. Send copies the base's per-location routing of menu items into a new dictionary
 * and passes it, with the check, transaction type and output configuration, to
 * KitchenOutput.SendAsync. Open and Close do nothing in this mode.
 */
using System.Linq;
using Renrotec.DAL.DTO;
using Renrotec.KitchenEngine.Interfaces;
using Renrotec.KitchenEngine.Transaction;
using Renrotec.DAL.Configuration;

namespace Renrotec.KitchenEngine.LogicControls
{
    public class StandardKitchenTransaction : BaseKitchenTransaction
    {
        #region Construction

        public StandardKitchenTransaction()
        {
        }

        public StandardKitchenTransaction(OrderType orderType, KitchenCheck c, KitchenTransactionType transactionType, KitchenOutputConfiguration outputConfiguration,OrderEntryConfiguration configuration)
            : base(orderType, c, outputConfiguration, configuration)
        {
            // Set after the base constructor runs, because the base receives no transaction type.
            TransactionType = transactionType;
        }

        #endregion

        public override void Send()
        {
            // Send the printers and displays
            KitchenOutput.SendAsync(KitchenVideoMenuItemsByLocationRoute.ToDictionary(entry => entry.Key,
                                         entry => entry.Value), Check, TransactionType, OutputConfiguration);
        }

        public override void Open()
        {
            // Do nothing.
        }

        public override void Close()
        {
            // Do nothing.
        }
    }
}
