/*
 * Implements IInspectionFormTemplateRepository by passing each call and its argument straight to
 * the static InspectionFormTemplateLogic; it holds no state of its own.
 */
using System.Collections.Generic;
using OrmTest;

namespace WellaVik.Business.DataAccess.Repositories;

/// <summary>
/// IInspectionFormTemplateRepository over the local database.
/// </summary>
public class InspectionFormTemplateRepository : IInspectionFormTemplateRepository
{
	public IList<InspectionFormTemplate> GetAll()
	{
		return InspectionFormTemplateLogic.GetAll();
	}

	public void Save(InspectionFormTemplate template)
	{
		InspectionFormTemplateLogic.Save(template);
	}

	public void Delete(InspectionFormTemplate template)
	{
		InspectionFormTemplateLogic.Delete(template);
	}
}
