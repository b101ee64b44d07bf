/*
 * Supplies an entity predicate as an expression tree, the form GetFiltered accepts.
 */
namespace TorveTec.Infrastructure.Storage
{
    using System;
    using System.Linq.Expressions;

    public interface ISpecification<TEntity>
        where TEntity: class
    {
        Expression<Func<TEntity, bool>> SatisfiedBy();
    }
}
