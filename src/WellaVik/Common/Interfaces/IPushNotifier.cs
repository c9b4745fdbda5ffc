/*
 * Declares a service that shows a notification with a title, message, target form and extra
 * parameters.
 */
using System.Collections.Generic;

namespace WellaVik.Common.Interfaces
{
    public interface IPushNotifier
    {
        void ShowNotification(string title,string message,string targetForm, IDictionary<string,string> additionalParameters);
    }
}
