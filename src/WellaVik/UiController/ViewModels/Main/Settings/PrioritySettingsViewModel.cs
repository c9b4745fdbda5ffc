/*
 * Holds the three default InspectionItemPriority values, for a full inspection, a single item and
 * unselected items, as bindable properties that read and write Settings directly. Each setter
 * skips equal values, so change notification is raised only when the stored priority actually
 * changes.
 */
using OrmTest;

namespace WellaVik.UiController.ViewModels.Main.Settings
{
    public class PrioritySettingsViewModel : SettingsViewModelBase
    {
        public InspectionItemPriority DefaultPriorityForFullInspection
        {
            get { return Settings.DefaultPriorityForFullInspection; }
            set
            {
                // Values compare with ==, so assigning the current priority again does nothing.
                if (Settings.DefaultPriorityForFullInspection == value) return;

                Settings.DefaultPriorityForFullInspection = value;
                OnPropertyChanged(nameof(DefaultPriorityForFullInspection));
            }
        }

        public InspectionItemPriority DefaultPriorityForSingleItem
        {
            get { return Settings.DefaultPriorityForSingleItem; }
            set
            {
                if (Settings.DefaultPriorityForSingleItem == value) return;

                Settings.DefaultPriorityForSingleItem = value;
                OnPropertyChanged(nameof(DefaultPriorityForSingleItem));
            }
        }

        public InspectionItemPriority DefaultPriorityForUnselectedItems
        {
            get { return Settings.DefaultPriorityForUnselectedItems; }
            set
            {
                if (Settings.DefaultPriorityForUnselectedItems == value) return;

                Settings.DefaultPriorityForUnselectedItems = value;
                OnPropertyChanged(nameof(DefaultPriorityForUnselectedItems));
            }
        }
    }
}
