/*
 * Generic data session over reference types: add, query, remove and update objects of any class,
 * then Commit or Rollback.
 */
using System.Linq;
using System.Linq.Expressions;


namespace Renrotec.DAL
{
    public interface IUnitOfWork
    {
        void Add<T>(T obj) where T : class;
        IQueryable<T> GetAll<T>() where T : class;
        void Remove<T>(T obj) where T : class;
        void Update<T>(T obj) where T : class;
        void Commit();
        void Rollback();
    }
}
