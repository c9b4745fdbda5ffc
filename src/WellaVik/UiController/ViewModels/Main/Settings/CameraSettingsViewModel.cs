/*
 * Exposes camera options as bindable properties that read and write Settings directly and keep no
 * copy of their own, so each getter always returns the current stored value. There is no shared
 * state between properties beyond Settings, and no call order is needed.
 */
namespace WellaVik.UiController.ViewModels.Main.Settings
{
    /// <summary>
    /// Each property writes straight through to Settings and raises a change only when the stored
    /// value differs.
    /// </summary>
    public class CameraSettingsViewModel : SettingsViewModelBase
    {
        public bool UseCustomPhotoCamera
        {
            get { return Settings.UseCustomPhotoCamera; }
            set
            {
                // The early return means assigning the current value again neither writes Settings
                // nor raises PropertyChanged; the other properties follow the same pattern.
                if (Settings.UseCustomPhotoCamera == value) return;

                Settings.UseCustomPhotoCamera = value;
                OnPropertyChanged(nameof(UseCustomPhotoCamera));
            }
        }

        public bool ShowPreviewResolutionSwitcher
        {
            get { return Settings.ShowPreviewResolutionSwitcher; }
            set
            {
                if (Settings.ShowPreviewResolutionSwitcher == value) return;

                Settings.ShowPreviewResolutionSwitcher = value;
                OnPropertyChanged(nameof(ShowPreviewResolutionSwitcher));
            }
        }
        public bool UseCustomVideoCamera
        {
            get { return Settings.UseCustomVideoCamera; }
            set
            {
                if (Settings.UseCustomVideoCamera == value) return;

                Settings.UseCustomVideoCamera = value;
                OnPropertyChanged(nameof(UseCustomVideoCamera));
            }
        }
        public bool UseAutoFocusAssist
        {
            get { return Settings.UseAutoFocusAssist; }
            set
            {
                if (Settings.UseAutoFocusAssist == value) return;

                Settings.UseAutoFocusAssist = value;
                OnPropertyChanged(nameof(UseAutoFocusAssist));
            }
        }
        /// <summary>
        /// Width and height are stored separately, so changing the preview size takes two sets and
        /// raises up to two notifications, one per dimension.
        /// </summary>
        public int PhotoPreviewWidth
        {
            get { return Settings.PhotoPreviewWidth; }
            set
            {
                // Any int is accepted here, including zero or a negative number; only equality
                // with the stored value is checked.
                if (Settings.PhotoPreviewWidth == value) return;

                Settings.PhotoPreviewWidth = value;
                OnPropertyChanged(nameof(PhotoPreviewWidth));
            }
        }
        public int PhotoPreviewHeight
        {
            get { return Settings.PhotoPreviewHeight; }
            set
            {
                if (Settings.PhotoPreviewHeight == value) return;

                Settings.PhotoPreviewHeight = value;
                OnPropertyChanged(nameof(PhotoPreviewHeight));
            }
        }
    }
}
