/*
 * A row template for InspectionItemCommentModel. Bind redraws the caption, the selection and the
 * blank editor. It runs on setup, on each model property change, and right after a fill-in-blank
 * tap. A tap does nothing on a read-only model. A fill-in-blank row toggles its editor; any other
 * row toggles its selection. Text typed in the editor is formatted and stored as the blank's
 * Parameter only while editing.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.UiController.ViewModels.Inspection.Comments;

namespace WellaVik.AndroidUI.Views.Inspection.Comments
{
    /// <summary>
    /// A comment row, checked while selected; a tap selects or unselects it. A fill-in-the-blank
    /// row opens its blank on a tap instead: what is typed there fills it (and selects it).
    /// </summary>
    public class CommentItemView : ItemTemplateBase<InspectionItemCommentModel>
    {
        private TextView lblCaption;
        private EditText etParameter;

        public CommentItemView(Context context)
            : base(context, Resource.Layout.comment_item)
        {
            Click += (s, e) =>
            {
                if (Model.IsReadonly)
                    return;
                // The editor is refilled from the stored Parameter on each toggle. Bind is called
                // directly so the editor's visibility follows IsEditing at once.
                if (Model is InspectionItemBlankableCommentModel blankable && blankable.IsFillInBlank)
                {
                    blankable.IsEditing = !blankable.IsEditing;
                    etParameter.Text = blankable.Parameter;
                    Bind();
                }
                else
                {
                    // The checked look is redrawn when the model reports the change through
                    // OnModelPropertyChanged.
                    Model.IsSelected = !Model.IsSelected;
                }
            };
        }

        protected override void SetLayoutParts()
        {
            base.SetLayoutParts();
            SetLayoutPart(ref lblCaption, Resource.Id.lblCaption);
            SetLayoutPart(ref etParameter, Resource.Id.etParameter);
            // Text reaches the model only while editing, so the text set in code while not editing
            // is never written back. Text set in code while editing also goes through
            // FormatParameter.
            etParameter.TextChanged += (s, e) =>
            {
                if (Model is InspectionItemBlankableCommentModel blankable && blankable.IsEditing)
                    blankable.Parameter = blankable.FormatParameter(etParameter.Text);
            };
        }

        public override void SetupDataModel(InspectionItemCommentModel model)
        {
            base.SetupDataModel(model);
            // A comment that is not blankable leaves the editor with null text.
            etParameter.Text = (model as InspectionItemBlankableCommentModel)?.Parameter;
            Bind();
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            Bind();
        }

        private void Bind()
        {
            lblCaption.Text = Model.CommentText;
            Selected = Model.IsSelected;
            // The `== true` turns a non-blankable row's null into hidden.
            etParameter.Visibility = (Model as InspectionItemBlankableCommentModel)?.IsEditing == true ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
