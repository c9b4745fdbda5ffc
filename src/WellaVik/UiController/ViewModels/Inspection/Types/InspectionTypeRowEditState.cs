/*
 * Lists the edit modes of an inspection type row: none, priority or visual evidence.
 */
namespace WellaVik.UiController.ViewModels.Inspection.Types;

public enum InspectionTypeRowEditState
{
    None,
    Priority,
    VisualEvidence
}
