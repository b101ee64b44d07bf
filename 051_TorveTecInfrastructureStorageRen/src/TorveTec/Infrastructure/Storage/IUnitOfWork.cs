/*
 * Contract to commit pending changes, commit with refresh, or discard them.
 */
namespace TorveTec.Infrastructure.Storage
{
    public interface IUnitOfWork
    {
        void Commit();

        void CommitAndRefreshChanges();

        void RollbackChanges();
    }
}
