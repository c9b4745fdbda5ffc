using System.Collections.Generic;
using OrmTest;

namespace WellaVik.Business.DataAccess.Repositories;

/// <summary>
/// Local repository for inspection's InspectionFormTemplate objects
/// </summary>
public interface IInspectionFormTemplateRepository {
	/// <summary>
	/// Returns all inspection form template from database
	/// </summary>
	/// <returns>Collection of all inspection form templates in database</returns>
	IList<InspectionFormTemplate> GetAll();

	/// <summary>
	/// Saves given InspectionFormTemplate to database
	/// </summary>
	/// <param name="template">InspectionFormTemplate object to be saved</param>
	void Save(InspectionFormTemplate template);

	/// <summary>
	/// Deletes given InspectionFormTemplate from database
	/// </summary>
	/// <param name="template">InspectionFormTemplate object to be deleted</param>
	void Delete(InspectionFormTemplate template);
}
