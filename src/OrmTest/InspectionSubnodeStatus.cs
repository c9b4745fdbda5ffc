/*
 * Four subnode states, explicitly anchored at New = 0, ending Failed = 3.
 */
namespace OrmTest;

public enum InspectionSubnodeStatus
{
	New = 0,
	Uploaded,
	Edited,
	Failed
}
