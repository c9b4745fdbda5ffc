/*
 * Gathers device and app details for user feedback, using Android build values and the package
 * manager. GetDeviceInfo joins the manufacturer, model and Android release into one line.
 * GetProductVersion looks up the app's version name through the current activity or, if none, the
 * app context.
 */
using System.Text;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using WellaVik.Common.Ioc;
using WellaVik.Common.Logging;
using WellaVik.UiController;
using WellaVik.Common.Interfaces;

namespace WellaVik.AndroidUI.Interop
{
    public class UserFeedbackHelper : IUserFeedbackHelper
    {
        /// <summary>
        /// Gets the Device Manufacturer
        /// </summary>
        /// <value>The manufacturer.</value>
        public string Manufacturer =>
            Build.Manufacturer;

        /// <summary>
        /// Gets the device model/serial number
        /// </summary>
        /// <value>The device model.</value>
        public string DeviceModel =>
            Build.Model;

        /// <summary>
        /// Get the device Brand
        /// </summary>
        /// <value>The brand.</value>
        public string Brand =>
            Build.Brand;

        /// <summary>
        /// Gets the device info.
        /// </summary>
        /// <returns>The device info.</returns>
        public string GetDeviceInfo()
        {
            var builder = new StringBuilder();
            // For example, manufacturer "M", model "X1" and release "13" give "M X1 Android 13".
            builder.AppendFormat("{0} {1} Android {2}", Manufacturer,  DeviceModel, Build.VERSION.Release);
            return builder.ToString();
        }

        public string GetProductVersion()
        {
            // The empty string is returned when the registered app is not an AppImplementation or
            // when neither source is a ContextWrapper.
            var productVersion = "";
            var app = IocHelper.Get<OrmTest.IApp>();
                
            if (app != null && app as AppImplementation != null)
            {
                var appImplementation = app as AppImplementation;

                var androidPrimaryActivity = appImplementation?.CurrentActivity ?? appImplementation?.Context;

                    // Activities and the Application both derive from ContextWrapper, so either
                    // source provides PackageManager and PackageName.
                    if (androidPrimaryActivity is ContextWrapper globalContext)
                    {
                        // Flags of 0 request only basic package info; VersionName is the
                        // manifest's versionName.
                        productVersion = globalContext.PackageManager.GetPackageInfo(globalContext.PackageName, 0).VersionName;
                    }

            }

            return productVersion;
        }
    }
}
