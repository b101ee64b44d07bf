/*
 * Generic data-access contract over Entity subtypes: add, remove, track, merge persisted with
 * current, and query by Guid, all or filtered; UnitOfWork gives the commit point.
 */
namespace TorveTec.Infrastructure.Storage
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;

    public interface IRepository<TEntity>
        where TEntity: Entity
    {
        IUnitOfWork UnitOfWork { get; }

        void Add(TEntity item);

        void Remove(TEntity item);

        void TrackItem(TEntity item);

        void Merge(TEntity persisted, TEntity current);

        TEntity Get(Guid id);

        IEnumerable<TEntity> GetAll();

        IEnumerable<TEntity> GetFiltered(Expression<Func<TEntity, bool>> filter);
    }
}
