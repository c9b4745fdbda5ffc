/*
 * Combines change notification, argument passing and lifecycle callbacks with a settable IView.
 */
using System.ComponentModel;
using WellaVik.Common.Interfaces;

namespace WellaVik.UiController.Interfaces
{
    public interface IViewModel : INotifyPropertyChanged, IHaveArg, IHaveLifecycle
    {
        #region Properties

        IView View { get; set; }

        #endregion
    }
}
