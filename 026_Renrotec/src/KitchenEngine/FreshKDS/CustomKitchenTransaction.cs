/*
 * Hands a kitchen check's items to KitchenOutput when Send is called; the base class groups the
 * items by location route, and this output needs no work on open or close. The transaction type is
 * stored here because the base constructor does not take it, and Send forwards it with the check
 * and the output configuration.
 */
using System.Linq;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.KitchenEngine.Interfaces;
using Renrotec.KitchenEngine.Transaction;
using CyvoFen.Core.DTO.Data;

namespace Renrotec.KitchenEngine.FreshKDS
{
    public class CustomKitchenTransaction : BaseCustomKitchenTransaction
    {
        public CustomKitchenTransaction(
            OrderType orderType,
            KitchenCheck c,
            KitchenTransactionType transactionType,
            KitchenOutputConfiguration outputConfiguration,
            OrderEntryConfiguration configuration) : base(orderType, c, outputConfiguration, configuration)
        {
            TransactionType = transactionType;
        }

        public override void Send()
        {
            // ToDictionary builds a new dictionary with the same key/value pairs as the route
            // collection, and that dictionary is what SendAsync receives.
            KitchenOutput.SendAsync(KitchenVideoMenuItemsByLocationRoute.ToDictionary(entry => entry.Key, entry => entry.Value), Check, TransactionType, OutputConfiguration);
        }

        public override void Open()
        {
            //Do Nothing
        }

        public override void Close()
        {
            //Do Nothing
        }
    }
}
