/*
 * A unit of work over one RenrotecDataEntities context, created with the object. Add, Remove and
 * Update only stage changes; nothing reaches the database until Commit calls SaveChanges. GetAll
 * returns the live set. Rollback throws NotSupportedException.
 */
using System;
using System.Data.Entity;
using System.Linq;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    public class SqlDataStoreUnitOfWork : IDataStoreUnitOfWork
    {
		private readonly RenrotecDataEntities _context = new RenrotecDataEntities();

        public void Add<T>(T obj) where T : class
        {
            _context.Set<T>().Add(obj);
        }

        public IQueryable<T> GetAll<T>() where T : class
        {
            return _context.Set<T>();
        }

        public void Remove<T>(T obj) where T : class
        {
            _context.Set<T>().Remove(obj);
        }

        public void Update<T>(T obj) where T : class
        {
            _context.Entry(obj).State = EntityState.Modified;
        }

        public void Commit()
        {
            _context.SaveChanges();
        }

        public void Rollback()
        {
            throw new NotSupportedException();
        }
    }
}
