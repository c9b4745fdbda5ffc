using System;

namespace WellaVik.Business.Logic
{
    /// <summary>
    /// Argument of EmailSent event.
    /// </summary>
    public class EmailSentEventArgs : EventArgs
    {
        /// <summary>
        /// Tells event handlers whether the email actually went out.
        /// </summary>
        public bool SentSuccessfully { get; set; }
    }
}
