/*
 * Wraps an injected unit of work to read and store Cashout rows. Every lookup adds a LINQ filter
 * to GetAll, so results are deferred queries run when enumerated, while each add or update is
 * committed at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class CashoutRepository : ICashoutRepository
    {
        private readonly IDataStoreUnitOfWork _dataStore;

        public CashoutRepository(IDataStoreUnitOfWork dataStoreUnitOfWork)
        {
            // Rejecting null here means no later method needs to check _dataStore.
            if (dataStoreUnitOfWork == null)
            {
                throw new ArgumentNullException("dataStoreUnitOfWork");
            }

            _dataStore = dataStoreUnitOfWork;
        }

        #region ICashoutRepository Members

        /// <summary>
        ///     Adds a new cashout record to the data store.
        /// </summary>
        /// <param name="cashout">The cashout to add.</param>
        public void AddNewCashout(Cashout cashout)
        {
            _dataStore.Add(cashout);
            _dataStore.Commit();
        }

        /// <summary>
        /// Returns null when no cashout matches the punch-in, unlike Get, which throws.
        /// </summary>
        public Cashout GetCashoutByPunchInId(Guid punchInId)
        {
            return GetAll().FirstOrDefault(c => c.PunchInId == punchInId);
        }

        #endregion

        /// <summary>
        /// First throws InvalidOperationException when no cashout has this id.
        /// </summary>
        public Cashout Get(Guid id)
        {
            return GetAll().First(c => c.CashoutId == id);
        }

        public IQueryable<Cashout> GetAll()
        {
            return _dataStore.GetAll<Cashout>();
        }

        public void UpdateCashout(Cashout cashout)
        {
            _dataStore.Update(cashout);
            _dataStore.Commit();
        }

        /// <summary>
        /// Matches BusinessDate exactly, so a stored date with a time part will not equal a
        /// midnight argument.
        /// </summary>
        public IEnumerable<Cashout> GetCashoutsByBusinessDate(DateTime businessDate)
        {
            return GetAll().Where(o => o.BusinessDate == businessDate);
        }

        public IEnumerable<Cashout> GetCashoutsByBusinessDate(DateTime businessDate, Guid userId)
        {
            return GetAll().Where(o => o.BusinessDate == businessDate & o.UserId == userId);
        }
    }
}
