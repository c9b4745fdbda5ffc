/*
 * Two overlay shapes: Arrow has value 0 and Circle has 1.
 */
namespace OrmTest;

public enum PhotoOverlayType {
	Arrow,
	Circle
}
