/*
 * Timing data for an upload. It carries no data contract attributes, unlike the other types here.
 */
namespace WellaVik.DataContract.Api.Mobile.Base
{
    public class UploadResultDebugInfo
    {
        public long ServerExecutionTimeMilliseconds { get; set; }
    }
}
