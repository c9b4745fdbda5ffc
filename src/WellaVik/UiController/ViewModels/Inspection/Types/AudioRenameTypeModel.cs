/*
 * Provides an inspection type row whose HasAudio is always true, whatever audio duration the data
 * contract holds.
 */
namespace WellaVik.UiController.ViewModels.Inspection.Types
{
    using global::WellaVik.Common.Interfaces;
    using global::OrmTest;

    using WellaVik.Business;
    using WellaVik.Business.Logic;
    using WellaVik.Common.Drawings;
    using WellaVik.Common.Helpers;
    using WellaVik.UiController.Helpers;
    using WellaVik.UiController.Interfaces;
    using WellaVik.UiController.Models.Base;

    public class AudioRenameTypeModel : InspectionTypeModel
    {
        public AudioRenameTypeModel(InspectionTypeDetailed dataContract, int index, InspectionTypeSearchViewModelBase parentModel)
            : base(dataContract, index, parentModel)
        {
        }

        /// <summary>
        /// This override ignores AudioDurationSeconds, which the base property checks.
        /// </summary>
        public override bool HasAudio
        {
            get
            {
                return true;
            }
        }
    }
}
