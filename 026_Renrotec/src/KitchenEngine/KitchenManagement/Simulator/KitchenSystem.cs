/*
 * Simulator kitchen back end: each call creates a new KitchenTransaction that does nothing, and
 * the configuration and detail are ignored. Because its type is Simulator, KitchenManager does not
 * also route tickets through the printing system.
 */
namespace Renrotec.KitchenEngine.KitchenManagement.Simulator
{
    #region

	using Renrotec.Common.Utils;

    using Renrotec.DAL.Configuration;
    using Renrotec.KitchenEngine.Interfaces;

    #endregion

    public class KitchenSystem : IKitchenSystem
    {
        #region Implementation of IKitchenSystem

        public IKitchenTransaction CreateTransaction(OrderEntryConfiguration configuration, KitchenTransactionDetail ktd)
        {
            return new KitchenTransaction();
        }

        public KitchenSystemTypeEnum KitchenSystemType
        {
            get { return KitchenSystemTypeEnum.Simulator; }
        }

        #endregion
    }
}
