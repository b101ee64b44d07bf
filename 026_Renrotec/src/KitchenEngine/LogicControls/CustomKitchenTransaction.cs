/*
 * Passes a kitchen check to the kitchen output path. The constructor records which kitchen
 * transaction type this instance stands for, and Send hands the base's routed items, check and
 * output settings to KitchenOutput. Open and Close do nothing.
 */
using System.Linq;
using CyvoFen.Core.DTO.Data;
using Renrotec.KitchenEngine.Interfaces;
using Renrotec.DAL.DTO;
using Renrotec.DAL.Configuration;
using Renrotec.KitchenEngine.Transaction;

namespace Renrotec.KitchenEngine.LogicControls
{
    public class CustomKitchenTransaction : BaseCustomKitchenTransaction
    {
        public CustomKitchenTransaction(Renrotec.DAL.DTO.OrderType orderType,  Transaction.KitchenCheck c, KitchenTransactionType transactionType, KitchenOutputConfiguration outputConfiguration, OrderEntryConfiguration configuration)
            : base(orderType, c, outputConfiguration, configuration)
        {
            TransactionType = transactionType;
        }

        /// <summary>
        /// Returns as soon as the work is queued, so errors while writing output never reach the
        /// caller.
        /// </summary>
        public override void Send()
        {
            KitchenOutput.SendAsync(KitchenVideoMenuItemsByLocationRoute.ToDictionary(entry => entry.Key,
                                               entry => entry.Value), Check, TransactionType,
                                               OutputConfiguration);
        }

        public override void Open()
        {
            
        }

        public override void Close()
        {
            
        }
    }
}
