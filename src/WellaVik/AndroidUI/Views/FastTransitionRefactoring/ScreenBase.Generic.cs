using Android.Content;

namespace WellaVik.AndroidUI.Views.FastTransitionRefactoring
{
    /// <summary>
    /// A screen bound to a view model of TViewModel (or a type derived from it).
    /// </summary>
    public abstract class ScreenBase<TViewModel> : ScreenBase where TViewModel : class
    {
        protected ScreenBase(Context context, int layoutId)
            : base(context, layoutId)
        {
        }

        public TViewModel ViewModel
        {
            get { return DataContext as TViewModel; }
        }

        public TViewModel Model
        {
            get { return ViewModel; }
        }
    }
}
