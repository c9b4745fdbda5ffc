/*
 * Two popup kinds; InCharge has value zero, so it is the default.
 */
namespace WellaVik.AndroidUI.Views.Inspection.Contacts {
    public enum TeamMembersPopupType {
        InCharge,
        AssignedTo
    }
}
