using SQLite;

namespace OrmTest
{
	/// <summary>
	/// A row with a generated integer key: 0 until it is first inserted.
	/// </summary>
	public abstract class SqliteEntityBase : Entity
	{
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		/// <summary>
		/// A shallow copy without the key, so saving it stores a new row.
		/// </summary>
		public object Clone()
		{
			return Clone(0);
		}

		public object Clone(int newId)
		{
			var copy = (SqliteEntityBase)MemberwiseClone();
			copy.Id = newId;
			return copy;
		}
	}
}
