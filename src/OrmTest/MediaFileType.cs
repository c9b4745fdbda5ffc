/*
 * Three media kinds; Image aliases Photo, so both have value 0.
 */
namespace OrmTest;

public enum MediaFileType {
	Photo,
	Video,
	Audio,
	Image = Photo
}
