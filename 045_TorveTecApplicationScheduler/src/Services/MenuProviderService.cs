/*
 * Wraps one OrderEntryContext that is created per service instance. It looks up and adds provider
 * menu items and providers, and it records a provider's last menu update time. The writes differ
 * in when they persist: AddProvider and SetLastUpdateTimestamp save at once, while AddItem only
 * stages the item until SaveChangesAsync is called. Dispose releases the context, so the service
 * must not be used afterward.
 */
using System;
using System.Threading.Tasks;
using TorveTec.Infrastructure.Storage.RenrotecOrderEntry;
using System.Linq;
using System.Data.Entity;

namespace TorveTec.Application.Scheduler.Services
{
    /// <summary>
    /// MenuProviderService implements the data operations necessary for menu provider data.
    /// </summary>
    internal class MenuProviderService : IMenuProviderService, IDisposable
    {
        #region Private Fields

        private readonly OrderEntryContext _orderEntryContext;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuProviderService"/> class.
        /// </summary>
        public MenuProviderService()
        {
            _orderEntryContext = new OrderEntryContext();
        }

        #endregion

        #region IMenuProviderService Members

        public ProviderMenuItem GetItem(string scanCode)
        {
            // Returns null when no item has the scan code; with duplicates, it returns whichever
            // row the query yields first.
            return _orderEntryContext.ProviderMenuItems.FirstOrDefault(m => m.ScanCode == scanCode);
        }

        public ProviderMenuItem AddItem(ProviderMenuItem item)
        {
            // Add only marks the item for insertion in the context; the item reaches the database
            // on the next SaveChanges or SaveChangesAsync.
            return _orderEntryContext.ProviderMenuItems.Add(item);
        }

        public Provider GetProvider(string name)
        {
            return _orderEntryContext.Providers.FirstOrDefault(p => p.Name == name);
        }

        public Provider AddProvider(Provider provider)
        {
            var po = _orderEntryContext.Providers.Add(provider);
            _orderEntryContext.SaveChanges();
            return po;
        }

        public void SetLastUpdateTimestamp(DateTime date, int providerId)
        {
            var m = _orderEntryContext.Providers.FirstOrDefault(p => p.Id == providerId);
            // An unknown providerId does nothing and throws nothing.
            if (m != null)
            {
                m.ProviderMenuitemsLastUpdated = date;
                _orderEntryContext.SaveChanges();
            }
        }

        public async Task SaveChangesAsync()
        {
            await _orderEntryContext.SaveChangesAsync();
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            _orderEntryContext?.Dispose();
        }

        #endregion
    }
}
