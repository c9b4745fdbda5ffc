/*
 * Adds photo and video flags to the default result; a newly added video sets IsVideoAdded.
 */
namespace WellaVik.UiController.Models.Base
{
    public class CameraResult : DefaultViewModelResult
    {

        #region Public properties

        public bool IsPhotoAdded { get; set; }

        public bool IsVideoAdded { get; set; }

        #endregion

    }
}
