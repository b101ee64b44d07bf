/*
 * Read-only queries over ProviderMenuItem rows from an injected unit of work, looked up by integer
 * id or by scan code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class ProviderMenuItemRepository : IProviderMenuItemRepository
    {
        private readonly IDataStoreUnitOfWork _dataStore;

        public ProviderMenuItemRepository(IDataStoreUnitOfWork dataStoreUnitOfWork)
        {
            if (dataStoreUnitOfWork == null)
            {
                throw new ArgumentNullException("dataStoreUnitOfWork");
            }

            this._dataStore = dataStoreUnitOfWork;
        }

        public IQueryable<ProviderMenuItem> GetAll()
        {
            return this._dataStore.GetAll<ProviderMenuItem>();
        }

        /// <summary>
        /// Throws NotSupportedException for every id.
        /// </summary>
        public ProviderMenuItem Get(Guid id)
        {
            // Provider menu items are keyed by an integer id; see Get(int).
            throw new NotSupportedException();
        }

        /// <summary>
        /// First throws InvalidOperationException when no item has this id.
        /// </summary>
        public ProviderMenuItem Get(int id)
        {
            return this.GetAll().First(c => c.Id == id);
        }

        /// <summary>
        /// Returns null when nothing matches; when several items share the scan code, which one
        /// comes first is not fixed by any ordering here.
        /// </summary>
        public ProviderMenuItem GetProviderMenuItemByScanCode(string scanCode)
        {
            return this.GetAll().FirstOrDefault(p => p.ScanCode == scanCode);
        }

        public IEnumerable<ProviderMenuItem> GetProviderMenuItemsByScanCode(string scanCode)
        {
            return this.GetAll().Where(p => p.ScanCode == scanCode);
        }
    }
}
