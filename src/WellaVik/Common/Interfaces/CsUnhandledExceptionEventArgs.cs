namespace WellaVik.Common.Interfaces
{
	/// <summary>
	/// Setting Handled stops the runner's own popup and cloud report.
	/// </summary>
	public class CsUnhandledExceptionEventArgs : EventArgs
	{
		public CsUnhandledExceptionEventArgs(Exception ex)
		{
			Exception = ex;
		}

		public Exception Exception { get; }

		public bool Handled { get; set; }
	}
}
