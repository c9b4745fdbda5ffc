/*
 * Event data that carries the server's mobile API result to handlers of a failed login.
 */
namespace WellaVik.Business.Logic
{
    public class PendingUserLoginFailedEventArgs : System.EventArgs
    {
        public PendingUserLoginFailedEventArgs(RepairLibrary.DataContract.API.Mobile.New.MobileApiResult serverResponse)
        {
            ServerResponse = serverResponse;
        }

        /// <summary>
        /// The constructor stores its argument here without any check, so this can be null.
        /// </summary>
        public RepairLibrary.DataContract.API.Mobile.New.MobileApiResult ServerResponse { get; private set; }
    }
}
