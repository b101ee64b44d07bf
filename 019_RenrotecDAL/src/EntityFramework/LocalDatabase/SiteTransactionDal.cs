/*
 * Reads site transactions with the highest number first and wraps two SQL calls. One runs a stored
 * procedure that hands out the next transaction number; the other deletes rows by age. Insert and
 * lookup by id throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class SiteTransactionDal : DataAccessBase<SiteTransaction>
    {
        public override Guid InsertRecord(SiteTransaction entity, Guid currentUser)
        {
			throw new NotSupportedException();
        }

        public override SiteTransaction SelectRecordById(Guid id)
        {
			throw new NotSupportedException();
        }

        public override List<SiteTransaction> SelectRecordAll()
        {
            return DataContext.SiteTransactions.OrderByDescending(trans => trans.SiteTransactionNumber).ToList();
        }

        public int GenerateNewTransactionNumber(Guid siteId, int nMaxTransactionNumber)
        {
            // SqlQuery sends the {0} and {1} placeholders as parameters. First() throws if the
            // procedure returns no row.
            string command = "exec spRenrotec_GenerateNewTransactionNumber @SiteId = {0}, @MaxTransactionNumber = {1}";

            return DataContext.Database.SqlQuery<int>(command, siteId, nMaxTransactionNumber).First();
        }

        public int DeleteTransactions(int daysBack)
        {
            // With daysBack 30, rows whose CreateDate is earlier than now minus 30 days are
            // deleted. Returns the number of rows affected.
            string command = "delete from SiteTransactions where CreateDate < dateadd(dd, -{0}, getdate())";

            return DataContext.Database.ExecuteSqlCommand(command, daysBack);
        }
    }
}
