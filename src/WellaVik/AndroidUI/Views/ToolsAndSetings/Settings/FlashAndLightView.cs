/*
 * Lists flash modes or light options, takes the screen title from ViewModel.Title, and sets
 * SelectedFlashMode from the row the user taps. The list is bound once in OnSetupStaticContent. No
 * property changes are observed, so Items is read only at setup.
 */
using System.Collections;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Business.DataAccess.Entities.Enums;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Main.Settings;

namespace WellaVik.AndroidUI.Views.ToolsAndSetings.Settings
{
    /// <summary>
    /// The flash mode for photos, or the light for videos; a tap selects one.
    /// </summary>
    public class FlashAndLightView : ScreenBase<FlashAndLightViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private VirtualizedRepeater lvItems;

        public FlashAndLightView(Context context)
            : base(context, Resource.Layout.flash_and_light_view)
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
                // Only a lifted finger counts as a tap. The row's model is cast twice, first
                // through the template type and then to ValuableSelectableItemModel<FlashMode>, so
                // every item in Items must be of that second type or the cast throws.
                if (e.OriginalEventArgs.Event.Action == MotionEventActions.Up)
                    ViewModel.SelectedFlashMode = (ValuableSelectableItemModel<FlashMode>)((ItemTemplateBase<SelectableItemModel>)e.SenderItemView).Model;
            };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            // The title label is looked up inside the nav bar by id each time setup runs.
            navBar.FindViewById<TextView>(Resource.Id.lblTitle).Text = ViewModel.Title;
            lvItems.ItemsSource = (IList)ViewModel.Items;
        }
    }
}
