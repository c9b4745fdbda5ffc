using System.Linq;

namespace OrmTest
{
	public static class InspectionFormTemplateLogic
	{
		/// <summary>
		/// The first stored template of the shop's own (not a manufacturer-approved one), or null.
		/// </summary>
		public static InspectionFormTemplate GetAnyTemplate()
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<InspectionFormTemplate>().
					Where(x => !x.IsManufacturerApprovedTemplate).
					FirstOrDefault();
			}
		}

		public static InspectionFormTemplate GetByServerId(int serverTemplateId)
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<InspectionFormTemplate>().
					Where(x => x.ServerTemplateId == serverTemplateId).
					FirstOrDefault();
			}
		}
	}
}
