/*
 * Enumerates note template kinds; LicencePlate aliases Plates, so both equal 2.
 */
namespace OrmTest;

public enum FillInBlankOtherNoteTemplateType {
	Common,
	Mileage,
	Plates,
	LicencePlate = Plates
}
