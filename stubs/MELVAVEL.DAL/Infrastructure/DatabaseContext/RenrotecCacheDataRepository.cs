// Stand-in for the MELVAVEL cloud back office: the repository of an account's cached Renrotec
// data, over the host's context.
using System;

namespace MELVAVEL.DAL.Infrastructure.DatabaseContext
{
    public class RenrotecCacheDataRepository : IDisposable
    {
        public MelvavelContext DataContext { get; } = new MelvavelContext();

        public Guid AccountId { get; private set; }

        public static RenrotecCacheDataRepository GetRenrotecCacheDataRepository(Guid accountId)
        {
            return new RenrotecCacheDataRepository { AccountId = accountId };
        }

        public void Dispose()
        {
        }
    }
}
