/*
 * Four job titles valued 0 to 3, with Other last.
 */
namespace OrmTest;

public enum UserJobTitle {
	ServiceAdvisor,
	Technician,
	ServiceManager,
	Other
}
