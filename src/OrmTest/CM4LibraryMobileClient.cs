/*
 * Core of the mobile API client and the Call helper that the other partial parts use. Its services
 * come from IocHelper whenever a client is constructed, so each new CM4LibraryMobileClient takes
 * what is registered at that moment. Call serializes a request, posts it under IAppInfo.BaseApiUrl
 * to the named operation and returns the typed answer. Only UploadFileChunk bypasses Call, to
 * write raw bytes instead.
 */
#region

using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.DataContract.Api.New;
using WellaVik.WcfClient.Common;

#endregion

namespace OrmTest
{
    /// <summary>
    /// Client of the main mobile API: each operation posts its request to {IAppInfo.BaseApiUrl}/{operation name}
    /// through the registered IRequestHelper and returns the answer.
    /// </summary>
    public partial class CM4LibraryMobileClient
    {
        /// <summary>
        /// Sends every request. UploadFileChunk also uses it directly, with canAbort.
        /// </summary>
        private readonly IRequestHelper _RequestHelper = IocHelper.Get<IRequestHelper>();
        /// <summary>
        /// Used only by Call, to turn request objects into post content.
        /// </summary>
        private readonly ISerializer _Serializer = IocHelper.Get<ISerializer>();
        /// <summary>
        /// BaseApiUrl is read anew on each request, not kept by the client.
        /// </summary>
        private readonly IAppInfo _AppInfo = IocHelper.Get<IAppInfo>();

        public GetAppointmentListResult GetAppointments(GetAppointmentListInfo info)
        {
            return Call<GetAppointmentListResult>(nameof(GetAppointments), info);
        }

        public GetAppointmentDetailsResult GetAppointmentsDetails(GetAppointmentDetailsInfo info)
        {
            return Call<GetAppointmentDetailsResult>(nameof(GetAppointmentsDetails), info);
        }

        public GetJobTypeListResult GetJobTypeList()
        {
            return Call<GetJobTypeListResult>(nameof(GetJobTypeList), null);
        }

        public AdditionalNoteListResult GetAdditionalNoteList()
        {
            return Call<AdditionalNoteListResult>(nameof(GetAdditionalNoteList), null);
        }

        public ManufacturerApprovedTemplateResult GetManufacturerApprovedTemplate(ManufacturerApprovedTemplateInfo info)
        {
            return Call<ManufacturerApprovedTemplateResult>(nameof(GetManufacturerApprovedTemplate), info);
        }

        public CmApiVechicleInfoResponse GetVehicleData(CmApiVechicleInfoRequest request)
        {
            return Call<CmApiVechicleInfoResponse>(nameof(GetVehicleData), request);
        }

        public MobileApiResult PauseOrder(PauseOrderInfo info)
        {
            return Call<MobileApiResult>(nameof(PauseOrder), info);
        }

        public MobileApiResult ResumeOrder(ResumeOrderInfo info)
        {
            return Call<MobileApiResult>(nameof(ResumeOrder), info);
        }

        public MobileApiResult SetOrderPhase(SetPhaseRequest request)
        {
            return Call<MobileApiResult>(nameof(SetOrderPhase), request);
        }

        public MobileApiResult ContactUs(ContactUsInfo info)
        {
            return Call<MobileApiResult>(nameof(ContactUs), info);
        }

        public MobileApiResult SetDevicePushNotificationKey(string key)
        {
            // Wraps the bare key in a DevicePushNotificationKeyInfo so it is serialized like any
            // other request.
            return Call<MobileApiResult>(nameof(SetDevicePushNotificationKey), new DevicePushNotificationKeyInfo { DevicePushNotificationKey = key });
        }

        /// <summary>
        /// Returns whatever IRequestHelper.Request gives, with no check of its ErrorCode; callers
        /// such as AuthenticationLogic.Check read it themselves.
        /// </summary>
        private TResult Call<TResult>(string operation, object request)
            where TResult : class, new()
        {
            // A null request sends no content; forcePost: true is passed for every operation, with
            // content or without.
            var postContent = request == null ? null : _Serializer.Serialize(request);
            return _RequestHelper.Request<TResult>(_AppInfo.BaseApiUrl, operation, null, postContent, forcePost: true);
        }
    }
}
