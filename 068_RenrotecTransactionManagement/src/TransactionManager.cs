/*
 * Hands out site transaction numbers and purges old site transactions through the local database's
 * site transaction DAL. Each call opens its own DAL and disposes it before returning.
 */
using System.Reflection;
using Renrotec.Common.Utils;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using log4net;

namespace Renrotec.TransactionManagement
{
    /// <summary>
    /// Site transaction numbers come from the local database, numbered per site up to the maximum.
    /// </summary>
    public class TransactionManager : ITransactionManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const int MaxTransactionNumber = int.MaxValue;

        public int GenerateTransactionNumber()
        {
            using (var siteTransactionDal = new SiteTransactionDal())
            {
                // Numbering is per site. The DAL gets the current site's id and int.MaxValue as
                // the upper bound.
                int transactionNumber = siteTransactionDal.GenerateNewTransactionNumber(ApplicationSettings.ServerSite.SiteId, MaxTransactionNumber);
                Log.DebugFormat("Generated transaction number {0}", transactionNumber);
                return transactionNumber;
            }
        }

        public int DeleteTransactions(int daysBack)
        {
            using (var siteTransactionDal = new SiteTransactionDal())
            {
                // The count returned is whatever the DAL reports. It is logged with the day count
                // and passed back.
                int deleted = siteTransactionDal.DeleteTransactions(daysBack);
                Log.InfoFormat("Deleted {0} site transactions older than {1} days", deleted, daysBack);
                return deleted;
            }
        }
    }
}
