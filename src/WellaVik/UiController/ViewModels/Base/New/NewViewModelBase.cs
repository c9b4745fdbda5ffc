using System.Runtime.CompilerServices;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Base.New
{
    /// <summary>
    /// Newer screen model base: Task based loading and SetProperty for change notification.
    /// </summary>
    public abstract class NewViewModelBase : ViewModelBase
    {
        #region Constructors

        protected NewViewModelBase(bool logConstructor, IView view, IBackgroundThreadRunner backgroundThreadRunner)
            : base(view, backgroundThreadRunner)
        {
            if (logConstructor)
            {
                LogHelper.Info("{0} created", GetType().Name);
            }
        }

        #endregion

        #region Protected methods

        internal virtual Task LoadData()
        {
            return LoadDataImplement();
        }

        protected virtual Task LoadDataImplement()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reloads the data after a refresh reported by the bus; called on the UI thread.
        /// </summary>
        protected virtual async void HandleDataRefreshedEvent()
        {
            await LoadData();
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion
    }
}
