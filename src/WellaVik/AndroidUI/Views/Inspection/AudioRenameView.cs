/*
 * Binds the rename screen to its model in both directions. The filter field writes into the
 * model's Filter and is rewritten from it, the type list is rebound whenever Types is replaced,
 * and Done is enabled by IsReady. Back closes the screen, Done calls Apply, and Delete calls the
 * model's Delete.
 */
using System.Collections;
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Inspection;

namespace WellaVik.AndroidUI.Views.Inspection
{
    /// <summary>
    /// Names an audio note: a typed name (which also filters the types) or a tapped type; Done
    /// renames it, Delete removes it after confirmation.
    /// </summary>
    public class AudioRenameView : ScreenBase<AudioRenameViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private EditText etFilter;
        private VirtualizedRepeater lvTypes;
        private Button btnDelete;

        public AudioRenameView(Context context)
            : base(context, Resource.Layout.audio_rename_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref etFilter, Resource.Id.etFilter);
            this.SetLayoutPart(ref lvTypes, Resource.Id.lvTypes);
            this.SetLayoutPart(ref btnDelete, Resource.Id.btnDelete);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            // Close hides the keyboards and, for a tab's page, returns to the tab host instead of
            // the stack.
            navBar.btnLeftButton.Click += (s, e) => Close();
            navBar.btnRightButton.Click += (s, e) => ViewModel.Apply();
            btnDelete.Click += (s, e) => ViewModel.Delete();
            etFilter.TextChanged += (s, e) =>
            {
                // Skips a value the model already holds, so text that came from the model is not
                // set back on it. Typing while no model is attached is ignored.
                if (ViewModel != null && ViewModel.Filter != etFilter.Text)
                    ViewModel.Filter = etFilter.Text;
            };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // With no model nothing is bound, and the list keeps whatever source it had.
            if (ViewModel == null)
                return;
            ShowFilter();
            // The source is set here and again whenever Types is replaced, so a new collection is
            // picked up without reopening the screen.
            lvTypes.ItemsSource = (IList)ViewModel.Types;
            navBar.btnRightButton.Enabled = ViewModel.IsReady;
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            // Only Filter, Types and IsReady are handled; other property changes leave the screen
            // unchanged.
            if (e.PropertyName == nameof(AudioRenameViewModel.Filter))
                ShowFilter();
            else if (e.PropertyName == nameof(AudioRenameViewModel.Types))
                lvTypes.ItemsSource = (IList)ViewModel.Types;
            else if (e.PropertyName == nameof(AudioRenameViewModel.IsReady))
                navBar.btnRightButton.Enabled = ViewModel.IsReady;
        }

        private void ShowFilter()
        {
            SetText(etFilter, ViewModel.Filter);
        }
    }
}
