/*
 * Collects a feedback message, e-mail address and device description, and sends it to a mobile
 * service client on a background thread. The outcome is reported through RequestFinished on the UI
 * thread. OnShow fills the fields from the current user and the feedback helper. The editable
 * setters clear AlreadySent and raise CanSend, so a finished send can be repeated once the user
 * edits something. SendFeedback sets AlreadySent before the background work starts, which blocks
 * repeat calls until a failure resets it. If a snapshot is attached it is e-mailed first, and the
 * log goes into the service request when AttachLog is set or that e-mail failed.
 */
using System;
using System.Text.RegularExpressions;
using WellaVik.Business.Logic;
using OrmTest;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Models.Base;
using WellaVik.WcfClient.Common;
using mobileApi = RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.UiController
{
    public class ContactUsViewModel : ViewModelBase
    {
        private string _UserEmail;
        private string _MobileDeviceType;
        private string _Comments;
        private bool _AlreadySent;
        private bool _AttachLog = true;
        private bool _AttachSnapshot;
        private bool _IsLoading;

        public ContactUsViewModel() : base(null, null)
        {
        }

        /// <summary>
        /// Writes the backing fields directly, so no PropertyChanged is raised here and AlreadySent
        /// is left as it was.
        /// </summary>
        private void LoadDataImplement()
        {
            var currentUser = UserLogic.CurrentUser;
            _UserEmail = currentUser?.Email;
            var helper = IocHelper.Get<IUserFeedbackHelper>();
            _MobileDeviceType = helper.GetDeviceInfo();
            _Comments = string.Empty;
        }

        public override void OnShow()
        {
            base.OnShow();
            LoadDataImplement();
        }

        #region Properties

        public string UserEmail
        {
            get { return _UserEmail; }
            set
            {
                if (_UserEmail == value)
                    return;
                _UserEmail = value;
                AlreadySent = false;
                OnPropertyChanged("UserEmail");
                OnPropertyChanged("CanSend");
            }
        }

        public string MobileDeviceType
        {
            get { return _MobileDeviceType; }
            set
            {
                if (_MobileDeviceType == value)
                    return;
                _MobileDeviceType = value;
                AlreadySent = false;
                OnPropertyChanged("MobileDeviceType");
                OnPropertyChanged("CanSend");
            }
        }

        public string Comments
        {
            get { return _Comments; }
            set
            {
                if (_Comments == value)
                    return;
                _Comments = value;
                AlreadySent = false;
                OnPropertyChanged("Comments");
                OnPropertyChanged("CanSend");
            }
        }

        public bool AlreadySent
        {
            get { return _AlreadySent; }
            private set
            {
                if (_AlreadySent == value)
                    return;
                _AlreadySent = value;
                OnPropertyChanged("AlreadySent");
                OnPropertyChanged("CanSend");
            }
        }

        /// <summary>
        /// All four conditions must hold: for example, a valid email and device type with empty
        /// Comments gives false.
        /// </summary>
        public bool CanSend => !AlreadySent &&
                               !string.IsNullOrEmpty(UserEmail) &&
                               !string.IsNullOrEmpty(MobileDeviceType) && !string.IsNullOrEmpty(Comments);

        public bool IsLoading
        {
            get { return _IsLoading; }
            private set
            {
                if (_IsLoading == value)
                    return;
                _IsLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        public bool AttachLog
        {
            get { return _AttachLog; }
            set
            {
                if (_AttachLog == value)
                    return;

                _AttachLog = value;
            }
        }

        public bool AttachSnapshot
        {
            get { return _AttachSnapshot; }
            set
            {
                if (_AttachSnapshot == value)
                    return;

                _AttachSnapshot = value;
            }
        }

        #endregion

        public event EventHandler<RequestFinishedEventArgs> RequestFinished;

        /// <summary>
        /// Calls made while a send is pending or after a success return at once, because
        /// AlreadySent is true from the moment the work is queued.
        /// </summary>
        public void SendFeedback()
        {
            if (AlreadySent)
                return;

            if (!ValidateEmail())
            {
                RequestFinished?.Invoke(this, new RequestFinishedEventArgs(RequestFinishedReason.InvalidEmail));
                AlreadySent = false;
                IsLoading = false;
                return;
            }

            // Both flags are set before the background work is queued, so a second tap returns at
            // the AlreadySent check instead of sending twice.
            IsLoading = true;
            AlreadySent = true;

            // The client is created on the calling thread and captured by the background lambda.
            CM4LibraryMobileClient client = new CM4LibraryMobileClient();

            RunOnBackgroundThread(
                () =>
                {
                    mobileApi.MobileApiResult res = null;

                    var mailFailed = false;
                    // The snapshot mail runs first because its result decides whether the log must
                    // also go through the service request.
                    if (AttachSnapshot)
                    {
                        mailFailed = !SendFileByEmail();
                    }

                    // The log is added to the request when the user asked for it, or as a fallback
                    // when the snapshot mail failed.
                    if (AttachLog || mailFailed)
                    {
                        res = client.ContactUs(GetContactUsContent());
                    }
                    else
                    {
                        res = client.ContactUs(new mobileApi.ContactUsInfo
                        {
                            Message = Comments,
                            UserEmail = UserEmail,
                            DeviceType = IocHelper.Get<IAppInfo>().DeviceType
                        });
                    }

                    RunOnUiThread(() =>
                    {
                        // A successful snapshot mail counts as sent even if the service call
                        // returned an error; for example, AttachSnapshot true, mail succeeded,
                        // ErrorCode not NoError gives Sent.
                        if ((res != null && res.ErrorCode == mobileApi.MobileApiErrorCode.NoError) || (AttachSnapshot && !mailFailed))
                        {
                            RequestFinished?.Invoke(this, new RequestFinishedEventArgs(RequestFinishedReason.Sent));
                        }
                        else
                        {
                            RequestFinished?.Invoke(this, new RequestFinishedEventArgs(RequestFinishedReason.Failed));
                            // Clearing AlreadySent on failure makes CanSend true again, so the
                            // user can retry.
                            AlreadySent = false;
                        }
                        IsLoading = false;
                    }, "SendFeedback");
                }, "SendFeedback");
        }

        private bool SendFileByEmail()
        {
            return SendEmailLogic.SendDatabaseSnapshot(UserEmail, Comments);
        }

        private bool ValidateEmail()
        {
            // The pattern is anchored with \A and \Z, so the whole string must match. IgnoreCase
            // lets the lowercase character classes accept uppercase letters.
            const string pattern = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
            return Regex.IsMatch(UserEmail, pattern, RegexOptions.IgnoreCase);
        }

        private mobileApi.ContactUsInfo GetContactUsContent()
        {
            var content = new mobileApi.ContactUsInfo();

            content.Message = Comments;
            content.UserEmail = UserEmail;
            content.DeviceType = IocHelper.Get<IAppInfo>().DeviceType;
            // If the log cannot be prepared, the error is logged and the request still goes out
            // with a null Log.
            try
            {
                content.Log = UserFeedbackLogic.GetLogForSend();
            }
            catch (Exception ex)
            {
                LogHelper.ErrorException("Preparing log to send failed", ex);
                content.Log = null;
            }
            return content;
        }
    }

    /// <summary>
    /// Carries the outcome SendFeedback reports: InvalidEmail, Sent or Failed.
    /// </summary>
    public class RequestFinishedEventArgs : EventArgs
    {
        public RequestFinishedEventArgs(RequestFinishedReason reason)
        {
            Reason = reason;
        }

        public RequestFinishedReason Reason { get; private set; }
    }
}
