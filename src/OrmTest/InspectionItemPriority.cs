/*
 * Four priorities; colour names and Other alias them, so Red equals UrgentService.
 */
namespace OrmTest;

public enum InspectionItemPriority {
	UrgentService,
	NeedsServiceSoon,
	CheckedAndOk,
	NA,
	Red = UrgentService,
	Yellow = NeedsServiceSoon,
	Green = CheckedAndOk,
	Other = NA
}
