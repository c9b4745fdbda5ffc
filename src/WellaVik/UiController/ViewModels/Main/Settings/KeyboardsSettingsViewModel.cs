/*
 * Exposes the keyboard preferences as bindable booleans that read and write Settings directly,
 * with no fields of their own. Each setter returns early when the value is unchanged, so a change
 * notification is raised only on a real change.
 */
namespace WellaVik.UiController.ViewModels.Main.Settings
{
    public class KeyboardsSettingsViewModel : SettingsViewModelBase
    {
        public bool UseCustomRoKeyboard
        {
            get { return Settings.UseCustomRoKeyboard; }
            set
            {
                if (Settings.UseCustomRoKeyboard == value) return;

                Settings.UseCustomRoKeyboard = value;
                OnPropertyChanged(nameof(UseCustomRoKeyboard));
            }
        }
        public bool UseNumericKeyboardForComments
        {
            get { return Settings.UseNumericKeyboardForComments; }
            set
            {
                if (Settings.UseNumericKeyboardForComments == value) return;

                Settings.UseNumericKeyboardForComments = value;
                OnPropertyChanged(nameof(UseNumericKeyboardForComments));
            }
        }

        /// <summary>
        /// Backed by Settings.UseNumericTowerKeyboard, whose name differs from this property's.
        /// </summary>
        public bool UseNumericKeyboardForTower
        {
            get { return Settings.UseNumericTowerKeyboard; }
            set
            {
                if (Settings.UseNumericTowerKeyboard == value) return;

                Settings.UseNumericTowerKeyboard = value;
                OnPropertyChanged(nameof(UseNumericKeyboardForTower));
            }
        }

        /// <summary>
        /// Read-only and never announced here, so bindings pick up a changed ShowKbaField only when
        /// they read it again.
        /// </summary>
        public bool ShowUseAbcKeyboardForKba => Settings.ShowKbaField;

        /// <summary>
        /// Stays writable whether or not ShowUseAbcKeyboardForKba is true.
        /// </summary>
        public bool UseAbcKeyboardForKba
        {
            get { return Settings.UseAbcKeyboardForKba; }
            set
            {
                if (Settings.UseAbcKeyboardForKba == value) return;

                Settings.UseAbcKeyboardForKba = value;
                OnPropertyChanged(nameof(UseAbcKeyboardForKba));
            }
        }
    }
}
