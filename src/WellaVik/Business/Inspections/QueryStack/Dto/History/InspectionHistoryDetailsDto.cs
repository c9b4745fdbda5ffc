namespace WellaVik.Business.Inspections.QueryStack.Dto.History;

/// <summary>
/// History details of an inspection; nothing in the app reads a member of it yet.
/// </summary>
public class InspectionHistoryDetailsDto
{
}
