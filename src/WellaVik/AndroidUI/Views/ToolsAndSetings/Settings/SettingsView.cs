/*
 * Shows the settings menu. OnSetupStaticContent binds the repeater to ViewModel.Items once, and a
 * finished tap on an entry calls that entry's Goto with this screen, so each model decides where
 * navigation leads.
 */
using System.Collections;
using Android.Content;
using Android.Views;
using App3.Controls.ContentControls;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Main.Settings;
using WellaVik.UiController.ViewModels.Main.Settings.DataModels;

namespace WellaVik.AndroidUI.Views.ToolsAndSetings.Settings
{
    /// <summary>
    /// The settings menu: a tap on an entry opens its settings screen.
    /// </summary>
    public class SettingsView : ScreenBase<SettingsViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private VirtualizedRepeater lvItems;

        public SettingsView(Context context)
            : base(context, Resource.Layout.settings_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref navBar, Resource.Id.navBar);
            SetLayoutPart(ref lvItems, Resource.Id.lvItems);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            lvItems.ItemTouchEvent += (s, e) =>
            {
                // Reacting only to Up makes one tap navigate once; the cast requires every row to
                // be an ItemTemplateBase<SettingsItemModel>.
                if (e.OriginalEventArgs.Event.Action == MotionEventActions.Up)
                    ((ItemTemplateBase<SettingsItemModel>)e.SenderItemView).Model.Goto(this);
            };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // No property changes are observed, so replacing Items later does not update the list.
            if (ViewModel != null)
                lvItems.ItemsSource = (IList)ViewModel.Items;
        }
    }
}
