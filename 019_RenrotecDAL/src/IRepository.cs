/*
 * Generic read repository for reference types: one entity by Guid id, or a query over all of them.
 */
using System;
using System.Linq;

namespace Renrotec.DAL
{
  public interface IRepository<T> where T : class
  {
    T Get(Guid id);

    IQueryable<T> GetAll();
  }
}
