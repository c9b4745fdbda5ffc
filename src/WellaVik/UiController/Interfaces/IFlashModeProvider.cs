using System.Collections.Generic;
using WellaVik.UiController.ViewModels.Main.Settings;

namespace WellaVik.UiController.Interfaces
{
    /// <summary>
    /// Lets shared settings code list flash modes without depending on the platform.
    /// </summary>
    public interface IFlashModeProvider
    {
        /// <summary>
        /// Retrieves all possible flash modes
        /// </summary>
        /// <param name="isPhotoRelated">
        /// Should it relate to Photo Video or simply Video.
        /// Light mode implies Video, if false is passed.
        /// </param>
        /// <returns>All flash modes available for current platform/hardware</returns>
        List<FlashAndLightViewModel.FlashModeInfo> GetFlashModes(bool isPhotoRelated);
    }
}
