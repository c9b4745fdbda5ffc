/*
 * Two-member enum whose first member, StayInStack, has the value zero.
 */
namespace WellaVik.AndroidUI.Views.FastTransitionRefactoring {
    public enum ScreenStackBehavior
    {
        // default value
        StayInStack,
        DontStayInStack
    }
}
