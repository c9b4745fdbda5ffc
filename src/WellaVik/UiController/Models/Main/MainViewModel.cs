using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.Models.Main
{
    /// <summary>
    /// Model of the tab host; one shared instance that other screens switch the tab and tab bar of.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        private bool _IsTabBarVisible = true;
        private MainTabPage _CurrentPage;

        public bool IsTabBarVisible
        {
            get { return _IsTabBarVisible; }
            set
            {
                if (_IsTabBarVisible == value)
                    return;

                _IsTabBarVisible = value;
                OnPropertyChanged(nameof(IsTabBarVisible));
            }
        }

        public MainTabPage CurrentPage
        {
            get { return _CurrentPage; }
            set
            {
                if (_CurrentPage == value)
                    return;

                _CurrentPage = value;
                OnPropertyChanged(nameof(CurrentPage));
            }
        }
    }
}
