using System.Collections.Generic;
using System.Linq;

namespace OrmTest
{
	public class SqliteRepository<T> where T : SqliteEntityBase, new()
	{
		public T Create()
		{
			return new T();
		}

		/// <summary>
		/// Null when no row has the id.
		/// </summary>
		public T GetById(int id)
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Find<T>(id);
			}
		}

		public IList<T> GetAll()
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<T>().ToList();
			}
		}

		/// <summary>
		/// Inserts a row never stored (Id 0, which then gets its new key), else updates it.
		/// </summary>
		public void Save(T entity)
		{
			lock (DbContext.Locker)
			{
				if (entity.Id == 0)
					DbContext.DB.Insert(entity);
				else
					DbContext.DB.Update(entity);
			}
		}

		public void Delete(T entity)
		{
			lock (DbContext.Locker)
			{
				DbContext.DB.Delete(entity);
			}
		}
	}
}
