namespace OrmTest;

/// <summary>
/// Work state of an inspection item (InspectionItem.Status); the upload state of a subnode is
/// InspectionSubnodeStatus.
/// </summary>
public enum InspectionItemStatus
{
	NotStarted = 0,
	InProgress,
	PartialyCompleted,
	Fail,
	Pending,
	Inactive
}
