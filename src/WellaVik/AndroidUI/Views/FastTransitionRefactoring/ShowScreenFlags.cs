using System;

namespace WellaVik.AndroidUI.Views.FastTransitionRefactoring
{
    /// <summary>
    /// How ScreenManager and ScreenStack show, preload and hide a screen; the values combine.
    /// </summary>
    [Flags]
    public enum ShowScreenFlags
    {
        None = 0,
        OpenNew = 1,
        GoBack = 2,
        SaveAndGoBack = 4,
        CreateViewModel = 8,
        DestroyModelOnHide = 16,
        RemoveFromParentView = 32,
        LeaveVisibilityOnHide = 64,
        PreloadModelData = 128,
        DelayedComplete = 256,
        InsertViewBeforeOld = 512,
        BringNewToTop = 1024
    }
}
