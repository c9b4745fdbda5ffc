/*
 * Binds one inspection type row to its model and routes each button to the parent model, which
 * owns the item changes. A tap on the row first closes the row the parent reports as edited, if
 * that is another row, and then toggles this row open or shut. After every button click, every
 * model property change and every new model, Bind runs. Bind rebuilds the details line and shows
 * or hides the priority and action panels from the model's state.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using OrmTest;
using WellaVik.UiController.ViewModels.Inspection.Types;

namespace WellaVik.AndroidUI.Views.Inspection.Types
{
    /// <summary>
    /// A type row: its name, the item's priority and what it holds. A tap makes it the row being
    /// edited: its priority buttons add the item or change its priority, and its item's comments,
    /// estimate, parts and jobs open from it (those that apply), or it is deleted.
    /// </summary>
    public class InspectionTypeItemView : ItemTemplateBase<InspectionTypeModel>
    {
        /// <summary>
        /// These are filled from the layout in SetLayoutParts, and Bind is the only code here that
        /// changes them afterwards.
        /// </summary>
        private TextView lblCaption;
        private TextView lblDetails;
        private LinearLayout llPriorities;
        private LinearLayout llActions;
        private Button btnEstimate;
        private Button btnParts;
        private Button btnJobs;
        private Button btnDelete;

        public InspectionTypeItemView(Context context)
            : base(context, Resource.Layout.inspection_type_item)
        {
            Click += (s, e) =>
            {
                var edited = Model.ParentModel.CurrentlyEdited;
                if (edited != null && edited != Model)
                    edited.EditState = InspectionTypeRowEditState.None;
                // The row toggles between None and Priority, and a row in any other edit state is
                // reset to None as well.
                Model.EditState = Model.EditState == InspectionTypeRowEditState.None ? InspectionTypeRowEditState.Priority : InspectionTypeRowEditState.None;
            };
        }

        protected override void SetLayoutParts()
        {
            base.SetLayoutParts();
            SetLayoutPart(ref lblCaption, Resource.Id.lblCaption);
            SetLayoutPart(ref lblDetails, Resource.Id.lblDetails);
            SetLayoutPart(ref llPriorities, Resource.Id.llPriorities);
            SetLayoutPart(ref llActions, Resource.Id.llActions);
            SetLayoutPart(ref btnEstimate, Resource.Id.btnEstimate);
            SetLayoutPart(ref btnParts, Resource.Id.btnParts);
            SetLayoutPart(ref btnJobs, Resource.Id.btnJobs);
            SetLayoutPart(ref btnDelete, Resource.Id.btnDelete);
            // Each priority button hands the row to the parent, which adds the item or changes its
            // priority; N/A maps to Other.
            OnClick(Resource.Id.btnRed, x => x.ParentModel.SetPriority(x, InspectionItemPriority.Red));
            OnClick(Resource.Id.btnYellow, x => x.ParentModel.SetPriority(x, InspectionItemPriority.Yellow));
            OnClick(Resource.Id.btnGreen, x => x.ParentModel.SetPriority(x, InspectionItemPriority.Green));
            OnClick(Resource.Id.btnNa, x => x.ParentModel.SetPriority(x, InspectionItemPriority.Other));
            OnClick(Resource.Id.btnComments, x => x.ParentModel.ShowComments(x));
            OnClick(Resource.Id.btnEstimate, x => x.ParentModel.ShowEstimate(x));
            OnClick(Resource.Id.btnParts, x => x.ParentModel.ShowParts(x));
            OnClick(Resource.Id.btnJobs, x => x.ParentModel.ShowJobs(x));
            OnClick(Resource.Id.btnDelete, x => x.ParentModel.DeleteInspectionItem(x));
        }

        public override void SetupDataModel(InspectionTypeModel model)
        {
            base.SetupDataModel(model);
            Bind();
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            Bind();
        }

        /// <summary>
        /// Wires a button in the layout to an action on the current model and rebinds right after,
        /// so counts and visibility update even when the model raises no property change.
        /// </summary>
        private void OnClick(int id, Action<InspectionTypeModel> action)
        {
            FindViewById(id).Click += (s, e) =>
            {
                action(Model);
                Bind();
            };
        }

        private void Bind()
        {
            var model = Model;
            var parent = model.ParentModel;
            var hasItem = model.InspectionItem != null;
            lblCaption.Text = model.Caption;
            // Only the non-empty parts are joined. For example, a priority, empty Details and 2
            // comments give the priority's caption followed by ", 2 comments".
            lblDetails.Text = string.Join(", ", new[]
            {
                model.Priority.HasValue ? InspectionItemTemplate.Caption(model.Priority.Value) : null,
                model.Details,
                model.CommentsCount > 0 ? model.CommentsCount + " comments" : null,
                model.PartsQuantity > 0 ? model.PartsQuantity + " parts" : null,
                model.JobsCount > 0 ? model.JobsCount + " jobs" : null
            }.Where(x => !string.IsNullOrEmpty(x)));
            Selected = model.IsSelected;
            var isEdited = model.EditState != InspectionTypeRowEditState.None;
            // The priority buttons appear only on the open row and only when it is not read-only.
            // The action panel also needs the row to have an item already.
            llPriorities.Visibility = isEdited && !model.IsReadonly ? ViewStates.Visible : ViewStates.Gone;
            llActions.Visibility = isEdited && hasItem ? ViewStates.Visible : ViewStates.Gone;
            // Each screen button needs an item, and the parent must also report that its screen
            // applies to this row.
            btnEstimate.Visibility = hasItem && parent.GetIsEstimateScreenApplicable(model) ? ViewStates.Visible : ViewStates.Gone;
            btnParts.Visibility = hasItem && parent.GetIsPartsInfoScreenApplicable(model) ? ViewStates.Visible : ViewStates.Gone;
            btnJobs.Visibility = hasItem && parent.GetIsJobSelectionScreenApplicable(model) ? ViewStates.Visible : ViewStates.Gone;
            // Delete does not depend on the row being open.
            btnDelete.Visibility = model.CanDelete && !model.IsReadonly ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
