/*
 * Extends the commit and rollback contract with Entity Framework operations: making an IDbSet for
 * any class, attaching, marking modified and copying current values.
 */
namespace TorveTec.Infrastructure.Storage
{
    #region using

    using System.Data.Entity;

    #endregion

    public interface IQueryableUnitOfWork: IUnitOfWork
    {
        IDbSet<TEntity> CreateSet<TEntity>() where TEntity: class;

        void Attach<TEntity>(TEntity item) where TEntity: class;

        void SetModified<TEntity>(TEntity item) where TEntity: class;

        void ApplyCurrentValues<TEntity>(TEntity original, TEntity current) where TEntity: class;
    }
}
