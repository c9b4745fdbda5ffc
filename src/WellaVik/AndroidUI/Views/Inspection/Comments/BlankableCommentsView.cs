/*
 * Edits the comment list of a BlankableCommentsViewModelBase. The title comes from the view
 * model's runtime type, and a read-only model hides the new-comment row. The new-comment text is
 * pushed to the model on each keystroke and read back after every model change, together with
 * whether Add is enabled. The list is rebound only when Comments is reported changed.
 */
using System.Collections;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.Models.Inspection;

namespace WellaVik.AndroidUI.Views.Inspection.Comments
{
    /// <summary>
    /// The comments of an item, or the other notes of an inspection: the stored ones and the
    /// templates, each selected or not, and a new one typed and added; Save stores them.
    /// </summary>
    public class BlankableCommentsView : ScreenBase<BlankableCommentsViewModelBase>
    {
        private CmNavBarTextTitleText navBar;
        private LinearLayout llNewComment;
        private EditText etNewComment;
        private Button btnAdd;
        private VirtualizedRepeater lvComments;

        public BlankableCommentsView(Context context)
            : base(context, Resource.Layout.comments_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref llNewComment, Resource.Id.llNewComment);
            this.SetLayoutPart(ref etNewComment, Resource.Id.etNewComment);
            this.SetLayoutPart(ref btnAdd, Resource.Id.btnAdd);
            this.SetLayoutPart(ref lvComments, Resource.Id.lvComments);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            // Left closes without saving; right saves and leaves the screen open.
            navBar.btnLeftButton.Click += (s, e) => Close();
            navBar.btnRightButton.Click += (s, e) => ViewModel.Save();
            btnAdd.Click += (s, e) => ViewModel.AddNewComment();
            // The typed text goes to the model at once. Any change the model reports then runs
            // UpdateNewComment, which writes NewCommentText back into this same field.
            etNewComment.TextChanged += (s, e) =>
            {
                if (ViewModel != null)
                    ViewModel.NewCommentText = etNewComment.Text;
            };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            // Only an InspectionOtherNotesViewModel gets "Other notes"; any other subclass is
            // titled "Comments".
            navBar.FindViewById<TextView>(Resource.Id.lblTitle).Text = ViewModel is InspectionOtherNotesViewModel ? "Other notes" : "Comments";
            // A read-only model hides the whole add row, but its comments are still listed.
            llNewComment.Visibility = ViewModel.IsReadonly ? ViewStates.Gone : ViewStates.Visible;
            lvComments.ItemsSource = (IList)ViewModel.Comments;
            UpdateNewComment();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            if (e.PropertyName == nameof(BlankableCommentsViewModelBase.Comments))
                lvComments.ItemsSource = (IList)ViewModel.Comments;
            UpdateNewComment();
        }

        /// <summary>
        /// Called on setup and after every model change. It keeps the field and the Add button's
        /// enabled state matching NewCommentText and CanAddNewComment.
        /// </summary>
        private void UpdateNewComment()
        {
            SetText(etNewComment, ViewModel.NewCommentText);
            btnAdd.Enabled = ViewModel.CanAddNewComment;
        }
    }
}
