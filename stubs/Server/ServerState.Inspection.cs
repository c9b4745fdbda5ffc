// Stand-in for the app's back-ends: answers of the inspection operations, computed from the seed.
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.DataContract.Api.New;
using WellaVik.WcfClient.Dto.Estimates;
using WellaVik.WcfClient.Dto.SharedInspections;
using WellaVik.WcfClient.Dto.TypesAndTemplates;

namespace WellaVik.Stubs.Server;

public partial class ServerState
{
	public TemplatesAndTypesResultDataContract GetTypesAndTemplates()
	{
		return new TemplatesAndTypesResultDataContract { Types = _seed.ItemTypes, Templates = _seed.FormTemplates };
	}

	public GetItemJobKeywordsResult GetItemJobKeywords()
	{
		return new GetItemJobKeywordsResult { Keywords = _seed.JobKeywords };
	}

	/// <summary>
	/// The catalogue of the first keyword in the item name (the general one for an empty name),
	/// its ids scoped to the vehicle and name; a named item of an unknown VIN finds no vehicle.
	/// </summary>
	public GetItemJobHierarchyResult GetItemJobHierarchy(GetItemJobHierarchyInfo info)
	{
		var name = info?.InspectionItemName ?? string.Empty;
		var vin = info?.Vin ?? string.Empty;
		if (name.Length > 0 && !_seed.Vehicles.Any(v => Same(v.Vin, vin)))
			return new GetItemJobHierarchyResult { VehicleNotFound = true, Groups = new List<JobHierarchyNode>() };

		var catalogue = _seed.JobCatalogues.FirstOrDefault(c => name.Length == 0
			? string.IsNullOrEmpty(c.Keyword)
			: !string.IsNullOrEmpty(c.Keyword) && name.Contains(c.Keyword, StringComparison.OrdinalIgnoreCase));
		if (catalogue == null)
			return Fail<GetItemJobHierarchyResult>(MobileApiErrorCode.NotFound, "No job catalogue for " + name);
		return new GetItemJobHierarchyResult { Groups = catalogue.Groups.Select(g => Scoped(g, vin + "/" + name + "/")).ToList() };
	}

	private static JobHierarchyNode Scoped(JobHierarchyNode node, string prefix)
	{
		return new JobHierarchyNode { Id = prefix + node.Id, Description = node.Description, Children = node.Children?.Select(c => Scoped(c, prefix)).ToList() };
	}

	public SearchInspectionResult SearchInspection(SearchInspectionInfo info)
	{
		return new SearchInspectionResult
		{
			InspectionList = _seed.SharedInspections.Where(i => string.IsNullOrEmpty(info?.RoNumber) || Same(i.RoNumber, info.RoNumber))
				.Select(i => new SharedInspectionInfo { InspectionId = i.InspectionId, RoNumber = i.RoNumber }).ToList()
		};
	}

	public InspectionDataResult GetInspectionData(InspectionDataInfo info)
	{
		return _seed.SharedInspections.FirstOrDefault(i => i.InspectionId == info?.InspectionId)
			?? Fail<InspectionDataResult>(MobileApiErrorCode.NotFound, "No inspection " + info?.InspectionId);
	}

	public GetPauseReasonListResult GetPauseReasonList()
	{
		return new GetPauseReasonListResult { PauseReasons = _seed.PauseReasons.Select(r => new PauseReasonDto { Id = r.Id, Name = r.Name }).ToList() };
	}

	public GetPhaseListResult GetPhaseList()
	{
		return new GetPhaseListResult { PhaseList = _seed.Phases.Select((p, i) => new PhaseDto { Id = p.Id, Name = p.Name, Index = i }).ToList() };
	}
}
