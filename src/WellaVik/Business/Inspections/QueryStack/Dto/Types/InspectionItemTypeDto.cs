/*
 * Plain data holder for an inspection item type: an id, a name and a ShowOnlyInTemplate flag.
 */
namespace WellaVik.Business.Inspections.QueryStack.Dto.Types;

public class InspectionItemTypeDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public bool ShowOnlyInTemplate { get; set; }
}
