using System;
using System.Collections;
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Controls;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Base;

namespace WellaVik.AndroidUI.Views.Base
{
    /// <summary>
    /// A list screen of an ItemsViewModelBase: its items in lvItems (each in the row template of its
    /// type), the loading panel while they load, and the nav bar's back button where the layout has one.
    /// </summary>
    public abstract class ItemsScreenBase<TViewModel, TDataContract, TItemModel> : ScreenBase<TViewModel>
        where TViewModel : ItemsViewModelBase<TDataContract, TItemModel>
        where TDataContract : class
        where TItemModel : ModelBase
    {
        private CmNavBarTextTitleText navBar;
        private VirtualizedRepeater lvItems;
        private RelativeLayout rlRoot;
        private LoadingPanel vwLoadingPanel;

        protected ItemsScreenBase(Context context, int layoutId)
            : base(context, layoutId)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref lvItems, Resource.Id.lvItems);
            this.SetLayoutPart(ref rlRoot, Resource.Id.rlRoot);
        }

        public override void OnDestroyLayoutParts()
        {
            base.OnDestroyLayoutParts();
            this.DestroyLayoutPart(ref navBar);
            this.DestroyLayoutPart(ref lvItems);
            this.DestroyLayoutPart(ref rlRoot);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            if (navBar != null)
                navBar.btnLeftButton.Click += BtnBack_Click;
        }

        public override void OnUnsubscribeControlEvents()
        {
            base.OnUnsubscribeControlEvents();
            if (navBar != null)
                navBar.btnLeftButton.Click -= BtnBack_Click;
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            lvItems.ItemsSource = (IList)ViewModel.Items;
            ShowLoading();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            if (e.PropertyName == nameof(ViewModel.Items))
                lvItems.ItemsSource = (IList)ViewModel.Items;
            else if (e.PropertyName == nameof(ViewModel.IsLoading))
                ShowLoading();
        }

        private void ShowLoading()
        {
            if (ViewModel.IsLoading)
                LoadingPanel.Show(rlRoot, ref vwLoadingPanel);
            else
                LoadingPanel.Hide(vwLoadingPanel);
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
