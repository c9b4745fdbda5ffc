/*
 * Defines a view model that passes null for both base constructor arguments.
 */
using WellaVik.UiController.Models.Base;

namespace OrmTest
{
    public class SlideMenuViewModel : ViewModelBase
    {
        public SlideMenuViewModel()
            : base(null, null)
        {
        }
    }
}
