namespace WellaVik.UiController.Interfaces
{
    /// <summary>
    /// Contract for view models that have a Caption property
    /// </summary>
    public interface IHaveCaption
    {
        /// <summary>
        /// It is usually a label that will be displayed at top of the screen for a VM
        /// </summary>
        string Caption { get; }
    }
}
