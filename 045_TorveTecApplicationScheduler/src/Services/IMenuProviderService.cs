/*
 * Contract for a disposable store of providers and their menu items. It offers lookups by scan
 * code or name, additions, an async save, and recording a provider's last-update time.
 */
using System;
using System.Threading.Tasks;
using TorveTec.Infrastructure.Storage.RenrotecOrderEntry;

namespace TorveTec.Application.Scheduler.Services
{
    internal interface IMenuProviderService : IDisposable
    {
        ProviderMenuItem GetItem(string scanCode);
        ProviderMenuItem AddItem(ProviderMenuItem item);
        Provider GetProvider(string name);
        Provider AddProvider(Provider provider);
        Task SaveChangesAsync();
        void SetLastUpdateTimestamp(DateTime date, int providerId);
    }
}
