// Stand-in for the app's back-ends: seed data of inspections (item types, form templates, job
// catalogue, shared inspections), part of seed.json.
using WellaVik.WcfClient.Dto.Estimates;
using WellaVik.WcfClient.Dto.SharedInspections;
using WellaVik.WcfClient.Dto.TypesAndTemplates;

namespace WellaVik.Stubs.Server;

public partial class Seed
{
	public List<InspectionItemTypeDataContract> ItemTypes { get; set; } = new();
	public List<InspectionFormTemplateDataContract> FormTemplates { get; set; } = new();
	public List<string> JobKeywords { get; set; } = new();
	public List<JobCatalogueSeed> JobCatalogues { get; set; } = new();
	public List<InspectionDataResult> SharedInspections { get; set; } = new();
}

/// <summary>The jobs for item types whose name contains Keyword; an empty keyword is the general catalogue.</summary>
public class JobCatalogueSeed
{
	public string Keyword { get; set; }
	public List<JobHierarchyNode> Groups { get; set; } = new();
}
