/*
 * Fourteen inspection states valued in sequence from New (0) to Occupied (13).
 */
namespace OrmTest;

public enum InspectionStatus
{
	New = 0,
	Sending,
	Inqueue,
	Sent,
	Resending,
	Failed,
	InqueueResend,
	InProgress,
	InCloud,
	Stopped,
	Pending,
	InMemory,
	Empty,
	Occupied
}
