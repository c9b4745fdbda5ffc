/*
 * Declares generic storage of entities keyed by a comparable id, with a LINQ query, id lookup,
 * save, remove and create.
 */
using System;
using System.Linq;

namespace WellaVik.Common.Interfaces
{
    public interface IRepository<TId, TEntity>
        where TId : IComparable<TId>
        where TEntity : IEntity<TId>
    {
        IQueryable<TEntity> Items();
        TEntity GetById(TId id);

        void Save(TEntity entity);
        void Remove(TEntity entity);
        TEntity Create();
    }
}
