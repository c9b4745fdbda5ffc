/*
 * Decides when to ask the user to rate the app and shows the rating dialog. RateAppIfNeeded checks
 * persisted app state under a lock, stamps and saves the prompt time, and then posts PromptRateApp
 * to the UI thread. If the prompt cannot be shown, the earlier time is restored so a later check
 * can try again. PromptRateApp shows a three-button popup whose callback records Rated, NotNow or
 * RemindLater and saves on a background thread.
 */
using System;
using Android.App;
using Android.Content;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.AndroidUI.Helpers;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Common.Constants;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.DataContract.Other;
using Java.Lang;
using Object = Java.Lang.Object;

namespace WellaVik.AndroidUI.Interop
{
    public class RateAppInterop : IRateAppInterop
    {
        /// <summary>
        /// Static, so every instance shares one popup reference, which ShowModal receives by ref.
        /// </summary>
        private static YesNoDialoguePopup _YesNoDialoguePopup;
        /// <summary>
        /// Covers the check and the stamping of LastRateAppPromptDateTime together, so two
        /// concurrent calls cannot both pass the day check.
        /// </summary>
        private object _LastRateAppPromptDateTimeLocker = new object();
        private bool _CalledByUser = true;

        public RateAppInterop()
        {
        }

        public void RateAppIfNeeded()
        {
            DateTime? lastRateAppPromptDateTime;

            lock (_LastRateAppPromptDateTimeLocker)
            {
                // Once the user has rated or chosen "not now", no automatic prompt appears again;
                // otherwise the configured count of successfully sent inspections must be reached.
                if (OrmTest.AppStateLogic.Instance.RateAppState != RateAppState.NotNow &&
                    OrmTest.AppStateLogic.Instance.RateAppState != RateAppState.Rated &&
                    OrmTest.AppStateLogic.Instance.SuccessfullySentInspectionsCount >= SettingsConstants.RateUsShowAfterSuccessfullySentInspectionsCount)
                {
                    // For example, with RateUsShowAfterDays at 7, a prompt shown 3 days ago is
                    // skipped while one shown 8 days ago passes; having no earlier prompt passes.
                    if (OrmTest.AppStateLogic.Instance.LastRateAppPromptDateTime == null ||
                        (DateTime.Now - OrmTest.AppStateLogic.Instance.LastRateAppPromptDateTime.Value).TotalDays >= SettingsConstants.RateUsShowAfterDays)
                    {
                        // The old value is kept so it can be restored if the dialog cannot be
                        // shown.
                        lastRateAppPromptDateTime = OrmTest.AppStateLogic.Instance.LastRateAppPromptDateTime;
                        // The time is stamped and saved before the UI post, so calls made in the
                        // meantime fail the day check instead of queuing more prompts.
                        OrmTest.AppStateLogic.Instance.LastRateAppPromptDateTime = DateTime.Now;
                        OrmTest.AppStateLogic.Save();

                        IocHelper.Get<IBackgroundThreadRunner>().RunOnUiThread(() =>
                        {
                            // The flag is cleared while the automatic prompt runs. It is set back
                            // when the dialog answers or the prompt throws, but it stays false if
                            // PromptRateApp returns false.
                            _CalledByUser = false;
                            try
                            {
                                if (!PromptRateApp())
                                {
                                    // This runs later on the UI thread, outside the outer lock, so
                                    // the lock is taken again to guard the rollback.
                                    lock (_LastRateAppPromptDateTimeLocker)
                                    {
                                        OrmTest.AppStateLogic.Instance.LastRateAppPromptDateTime = lastRateAppPromptDateTime;
                                        OrmTest.AppStateLogic.Save();
                                    }
                                }
                            }
                            catch (System.Exception)
                            {
                                _CalledByUser = true;
                                throw;
                            }
                        }, "RateAppIfNeeded");
                    }
                }
            }
        }

        public bool PromptRateApp()
        {
            var app = (AppImplementation)IocHelper.Get<OrmTest.IApp>();

            // Any object that is not a HostActivity, including the fallback context, makes this
            // method return false and shows no dialog.
            var androidPrimaryActivity = app.CurrentActivity ?? app.Context;

            if (androidPrimaryActivity is HostActivity activity)
            {
                // Returning false makes RateAppIfNeeded roll back the prompt time.
                if (!activity.CanShowRateAppDialog())
                    return false;
            }
            else
            {
                return false;
            }

            // Prompt
            YesNoDialoguePopup.ShowModal(activity.FlyoutMenuContainer, ref _YesNoDialoguePopup,
                                         message: CmMessages.RateAlert.Message,
                                         messageTitle: CmMessages.RateAlert.MessageTitle,
                                         successText: CmMessages.RateAlert.AndroidRateButtonLabel,
                                         negativeText: CmMessages.RateAlert.CancelButtonLabel,
                                         neutralText: CmMessages.RateAlert.RemindButtonLabel,
                                         callback: (s, e) =>
                                         {
                                             // Any result other than Success or Negative,
                                             // including the neutral remind button, becomes
                                             // RemindLater, so later checks can prompt again after
                                             // the day interval.
                                             if (e.Result == PopupResult.Success)
                                             {
                                                 AppImplementation.GoToStore((Context)androidPrimaryActivity);
                                                 OrmTest.AppStateLogic.Instance.RateAppState = RateAppState.Rated;
                                             }
                                             else if (e.Result == PopupResult.Negative)
                                             {
                                                 OrmTest.AppStateLogic.Instance.RateAppState = RateAppState.NotNow;
                                             }
                                             else
                                             {
                                                 OrmTest.AppStateLogic.Instance.RateAppState = RateAppState.RemindLater;
                                             }

                                             if (!_CalledByUser)
                                             {
                                                 _CalledByUser = true;
                                             }

                                             // The state changes above apply in memory at once,
                                             // and only the save is moved off the UI thread.
                                             IocHelper.Get<IBackgroundThreadRunner>().RunOnBackgroundThread(() => { OrmTest.AppStateLogic.Save(); }, "PromptRateApp");
                                         });
            // True only means the popup was requested, not that the user has answered.
            return true;
        }
    }
}
