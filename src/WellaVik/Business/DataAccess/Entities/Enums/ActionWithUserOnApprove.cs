/*
 * Two values for approval handling: None is 0 and Login is 1.
 */
namespace WellaVik.Business.DataAccess.Entities.Enums;

public enum ActionWithUserOnApprove {
    None,
    Login
}
