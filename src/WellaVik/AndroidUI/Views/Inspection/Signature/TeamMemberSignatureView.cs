/*
 * Gives the team member's signature screen its view model and media file types, leaving all the
 * signing work to the shared signature base.
 */
using Android.Content;
using OrmTest;
using WellaVik.UiController.ViewModels.Inspection.Signature;
using WellaVik.UiController.ViewModels.Inspection.Signature.TeamMember;

namespace WellaVik.AndroidUI.Views.Inspection.Signature
{
    /// <summary>
    /// The team member's (technician's) signature of the inspection.
    /// </summary>
    public class TeamMemberSignatureView : SignatureViewBase<TeamMemberSignatureViewModel, TeamMemberSignatureMediaFile>
    {
        /// <summary>
        /// Passes the screen's fixed title to the base.
        /// </summary>
        public TeamMemberSignatureView(Context context)
            : base(context, "Team member signature")
        {
        }
    }
}
