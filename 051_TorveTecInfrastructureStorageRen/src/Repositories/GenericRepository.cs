using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace TorveTec.Infrastructure.Storage
{
	/// <summary>
	/// Base data access for one entity type; every operation goes through the single unit of work
	/// given at construction.
	/// </summary>
	public class Repository<TEntity> : IRepository<TEntity> where TEntity : Entity
	{
		private readonly IQueryableUnitOfWork _UnitOfWork;

		/// <summary>
		/// 	Constructor. You can automatically pass in a unit of work to a new
		/// 	repository by declaring this as a constructor injected dependency.
		/// </summary>
		/// <param name="unitOfWork"> </param>
		public Repository(IQueryableUnitOfWork unitOfWork)
		{
			// Fail at construction rather than on the first query, since every member dereferences
			// the unit of work.
			if (unitOfWork == null)
			{
				throw new ArgumentNullException("unitOfWork");
			}

			_UnitOfWork = unitOfWork;
		}

		/// <summary>
		/// 	The unit of work in which to perform queries and track
		/// 	entities in memory. Use to call
		/// 	SaveChanges on IUnitOfWork.
		/// </summary>
		public IUnitOfWork UnitOfWork
		{
			get { return _UnitOfWork; }
		}

		/// <summary>
		/// 	Adds an entity to the repository in memory.
		/// </summary>
		/// <param name="item"> </param>
		public virtual void Add(TEntity item)
		{
			// Null items are silently ignored here and in Remove, TrackItem and Modify rather than
			// raising an error.
			if (item != null)
			{
				IDbSet<TEntity> dbEntityEntry = GetSet();
				dbEntityEntry.Add(item);
			}
		}

		/// <summary>
		/// 	Removes an entity from the repository in memory.
		/// </summary>
		/// <param name="item"> </param>
		public virtual void Remove(TEntity item)
		{
			if (item != null)
			{
				// Attach first so an entity loaded elsewhere is tracked by this unit of work
				// before Remove, which needs a tracked entity.
				_UnitOfWork.Attach(item);
				IDbSet<TEntity> set = GetSet();
				set.Remove(item);
			}
		}

		/// <summary>
		/// 	Marks entity as tracked for unit of work.
		/// </summary>
		/// <param name="item"> </param>
		public virtual void TrackItem(TEntity item)
		{
			if (item != null)
			{
				_UnitOfWork.Attach(item);
			}
		}

		/// <summary>
		/// 	Applies changes to item. You still have to call Commit changes from unit of work
		/// 	this should only be used for entities returned from a context that is still alive
		/// 	and db connection is still open.
		/// </summary>
		/// <param name="item"> </param>
		public virtual void Modify(TEntity item)
		{
			if (item != null)
			{
                // Only marks the entity as modified; nothing is written until the unit of work
                // commits.
                _UnitOfWork.SetModified(item);
			}
		}

		/// <summary>
		/// 	Returns an entity with the specified identifier.
		/// </summary>
		/// <param name="id"> The identifier of the entity to find. </param>
		/// <returns> The entity found, or null. </returns>
		public virtual TEntity Get(int id)
		{
			IDbSet<TEntity> dbSet = GetSet();
			// Find checks entities already tracked before querying, and returns null when no
			// entity has this key.
			return dbSet.Find(id);
		}

		/// <summary>
		/// 	Returns an entity with the specified identifier.
		/// </summary>
		/// <param name="id"> The identifier of the entity to find. </param>
		/// <returns> The entity found, or null. </returns>
		public virtual TEntity Get(Guid id)
		{
			// An empty Guid never reaches the database and yields null as if not found.
			if (id != Guid.Empty)
			{
				IDbSet<TEntity> dbSet = GetSet();
				return dbSet.Find(id);
			}
			return null;
		}

		/// <summary>
		/// 	Gets all entities in the repository.
		/// </summary>
		/// <returns>
		/// 	A collection that contains all entities.
		/// </returns>
		public virtual IEnumerable<TEntity> GetAll()
		{
			// The whole set is read on enumeration, with no filtering applied in the database.
			return GetSet().AsEnumerable();
		}

		/// <summary>
		/// 	Gets all entities matching a specification.
		/// </summary>
		/// <param name="specification"> The specification to match. </param>
		/// <returns>
		/// 	A collection that contains all matching entities.
		/// </returns>
		public virtual IEnumerable<TEntity> AllMatching(ISpecification<TEntity> specification)
		{
			// The specification's expression runs as part of the query; the call throws if
			// specification is null.
			return GetSet().Where(specification.SatisfiedBy()).AsEnumerable();
		}

		/// <summary>
		/// 	Gets all entities matching a filter.
		/// </summary>
		/// <param name="filter"> The filter to match. </param>
		/// <returns> A collection that contains all matching entities. </returns>
		public virtual IEnumerable<TEntity> GetFiltered(Expression<Func<TEntity, bool>> filter)
		{
			// The filter is translated into the query, so it may only use expressions the provider
			// can translate.
			return GetSet().Where(filter).AsEnumerable();
		}

		/// <summary>
		/// 	Helper methods to perform microsoft suggested data merge.
		/// </summary>
		/// <param name="persisted"> </param>
		/// <param name="current"> </param>
		public virtual void Merge(TEntity persisted, TEntity current)
		{
			// Copies current's values onto persisted, which must already be tracked by this unit
			// of work.
			_UnitOfWork.ApplyCurrentValues(persisted, current);
		}

		/// <summary>
		/// 	Helper for ef dbset actions.
		/// </summary>
		/// <returns> </returns>
		protected IDbSet<TEntity> GetSet()
		{
			// Each call asks the unit of work for the set, so all repositories see the same
			// tracked entities.
			return _UnitOfWork.CreateSet<TEntity>();
		}
	}
}
