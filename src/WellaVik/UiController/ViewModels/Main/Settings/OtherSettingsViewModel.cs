/*
 * Exposes general preferences as bindable booleans backed by Settings, raising change notification
 * only on a real change. The live stream switch combines a per-user nullable setting with the
 * application-wide AppStateLogic flag: the flag decides whether the switch is shown and whether it
 * can be written.
 */
using OrmTest;

namespace WellaVik.UiController.ViewModels.Main.Settings
{
    public class OtherSettingsViewModel : SettingsViewModelBase
    {
        public bool ShowRecentlyUsed
        {
            get { return Settings.ShowRecentlyUsed; }
            set
            {
                if (Settings.ShowRecentlyUsed == value) return;

                Settings.ShowRecentlyUsed = value;
                OnPropertyChanged(nameof(ShowRecentlyUsed));
            }
        }

        public bool UsePreviousInspectionForm
        {
            get { return Settings.UsePreviousInspectionForm; }
            set
            {
                if (Settings.UsePreviousInspectionForm == value) return;

                Settings.UsePreviousInspectionForm = value;
                OnPropertyChanged(nameof(UsePreviousInspectionForm));
            }
        }

        public bool ShowOnlyOpenRo
        {
            get { return Settings.ShowOnlyOpenRo; }
            set
            {
                if (Settings.ShowOnlyOpenRo == value) return;

                Settings.ShowOnlyOpenRo = value;
                OnPropertyChanged(nameof(ShowOnlyOpenRo));
            }
        }

        /// <summary>
        /// Live stream feature enable switch will be shown only if the feature is enabled on configuration level
        /// </summary>
        public bool ShowEnableLiveStreamFeature => AppStateLogic.Instance.EnableLiveStreamFeature;
        /// <summary>
        /// Live stream feature enable switch value reflects the configuration.
        /// </summary>
        public bool EnableLiveStreamFeature
        {
            get
            {
                // With no stored value, the application-wide value is shown.
                return Settings.EnableLiveStreamFeature ?? AppStateLogic.Instance.EnableLiveStreamFeature;
            }
            set
            {
                // While the feature is off application-wide, writes are dropped without
                // notification.
                if (!AppStateLogic.Instance.EnableLiveStreamFeature)
                    return;

                // Compares the nullable setting with the bool: with nothing stored and the feature
                // on, the getter shows true, yet setting true still passes this check and stores
                // an explicit true.
                if (Settings.EnableLiveStreamFeature == value)
                    return;

                Settings.EnableLiveStreamFeature = value;

                OnPropertyChanged(nameof(EnableLiveStreamFeature));
            }
        }

    }
}
