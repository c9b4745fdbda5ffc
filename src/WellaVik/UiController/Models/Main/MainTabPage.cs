namespace WellaVik.UiController.Models.Main
{
    /// <summary>
    /// Tabs of the main screen.
    /// </summary>
    public enum MainTabPage
    {
        Home,
        Jobs
    }
}
