/*
 * Nine info-list kinds valued Normal = 0 through VehicleMedia = 8.
 */
namespace OrmTest;

public enum ShortInspectionSystemInfoType{
	Normal,
	RecentlyUsed,
	Other,
	All,
	AudioNotes,
	AllAudioNotes,
	NoIssuesSection,
	Media,
	VehicleMedia,
}
