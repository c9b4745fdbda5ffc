namespace OrmTest
{
	public static class InspectionLogic
	{
		static SqliteRepository<Inspection> _InspectionRepository = new SqliteRepository<Inspection>();

		public static Inspection GetById(int id)
		{
			return _InspectionRepository.GetById(id);
		}

		public static void Save(Inspection inspection)
		{
			_InspectionRepository.Save(inspection);
		}
	}
}
