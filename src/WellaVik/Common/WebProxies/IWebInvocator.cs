namespace WellaVik.Common.WebProxies
{
    /// <summary>
    /// Sends a web API request to a full url and returns the deserialized answer.
    /// </summary>
    public interface IWebInvocator
    {
        Task<TResult> Get<TResult>(string url);

        Task<TResult> Post<TResult>(string url, object request);

        Task<TResult> Put<TResult>(string url, object request);

        Task<TResult> Delete<TResult>(string url);

        Task<TResult> UploadFile<TResult>(string url, object request, string localFilePath);
    }
}
