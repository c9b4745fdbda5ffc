/*
 * Reads and saves ConsumerContact rows through one repository, and counts an inspection's contacts
 * with a query on the shared connection.
 */
namespace OrmTest
{
	/// <summary>
	/// Extra recipients of an inspection's upload report.
	/// </summary>
	public static class ContactsLogic
	{
		static SqliteRepository<ConsumerContact> _ConsumerContactRepository = new SqliteRepository<ConsumerContact>();

		public static ConsumerContact GetById(int id)
		{
			return _ConsumerContactRepository.GetById(id);
		}

		public static void Save(ConsumerContact contact)
		{
			_ConsumerContactRepository.Save(contact);
		}

		public static int GetCustomContactsCountForInspection(int inspectionId)
		{
			// The lock keeps this query apart from other work on the shared connection.
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<ConsumerContact>().Where(x => x.InspectionId == inspectionId).Count();
			}
		}
	}
}
