/*
 * Declares app-level contracts: enums for dialog results and app-kill reasons, and interfaces to
 * show views by view-model type, open the store, end the app, and show a dialog that reports its
 * outcome through a callback.
 */
#nullable enable
using System;
using WellaVik.UiController.Interfaces;

namespace OrmTest;

public enum DialogResult
{
    Yes,
    No,
    Cancel,
    /// <summary>
    /// OK and Positive are aliases with the same value as Yes, so code cannot tell them apart, and
    /// a switch with cases for both Yes and OK will not compile.
    /// </summary>
    OK = Yes,
    Positive = Yes
}

public enum KillAppReason
{
    ForceUpgrade,
    SqliteError,
    InactiveShop
}

public interface IApp
{
    void ShowView<TViewModel>(IView view, object? args, bool animate = true) where TViewModel : class;
    void ShowView(Type viewModelType, IView view, object? args, bool animate = true);
    void GoToStore();
    void KillApp(KillAppReason reason);
}

public interface IDialogInterop
{
    void ShowDialog(IView view, string title, string message, Action<DialogEventArgs> onFinish, string? yesText = null,
       string? noText = null, string? cancelText = null);
}
