namespace WellaVik.UiController.Interfaces
{
    /// <summary>
    /// Generic contract for any view (i.e. a window, page, control etc)
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// OPTIONAL: Tells the Shell to repaint the current page (if any). 
        /// This will result in the OnShowPage() invocation of the current VM, if any.
        /// This is helpful when a VM has updated itself through data binding
        /// and we need to show updated the screen.
        /// Ideally this should not be needed, but sometimes we do get bad bindings issues 
        /// or it is easier to just force a re-show instead of dealing with some sort of corner case
        /// </summary>
        void RefreshScreen();

        /// <summary>
        /// OPTIONAL: Tells the Shell to close the current page (if any). 
        /// This will result in the OnHidePage() invocation of the current VM, if any.
        /// This is helpful when a VM has updated itself through data binding
        /// and we need to close the current screen.
        /// </summary>
        void Close(bool goToMainScreen = false);
    }
}
