/*
 * Event arguments that carry the status of a call-initiation result. The constructor rejects the
 * None status with an ArgumentException, so every instance holds a real outcome, and Status can't
 * change after construction.
 */
using WellaVik.DataContract.Api.LocalResults;
using System.Diagnostics.CodeAnalysis;

namespace WellaVik.UiController.ViewModels.History
{
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Checked on run time")]
    public class CallInitiateResultReceivedEventArgs : System.EventArgs
    {
        public CallInitiateResultReceivedEventArgs(InitiateCallResultStatus status)
        {
            if (status == InitiateCallResultStatus.None)
            {
                throw new System.ArgumentException("status can not ne None");
            }
            Status = status;
        }

        public InitiateCallResultStatus Status { get; private set; }
    }
}
