/*
 * Six node processing states valued None = 0 through Aborted = 5.
 */
namespace OrmTest;

public enum ProcessingNodeState
{
	None,
	Processing,
	Processed,
	Failed,
	Skip,
	Aborted
}
