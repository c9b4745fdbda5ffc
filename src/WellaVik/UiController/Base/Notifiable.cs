/*
 * Base class that raises PropertyChanged for a given property name. Derived classes call or
 * override OnPropertyChanged, and nothing is raised when no handler is subscribed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WellaVik.Common.Interfaces;

namespace WellaVik.UiController.Base
{
    public abstract class Notifiable : INotifyPropertyChanged, INotifiable
    {
        #region Public methods

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new(propertyName));
            }
        }
        #endregion Public methods
    }
}
