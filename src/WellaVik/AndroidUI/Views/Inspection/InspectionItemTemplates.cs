/*
 * Row templates for the inspection lists, each built on CaptionItemTemplate. Each Bind passes
 * three things to Show: a caption, a second text or null, and a selected flag. Item rows are never
 * marked selected. Template, schedule criterion, operation, job variant and job rows pass their
 * model's IsSelected.
 */
using Android.Content;
using OrmTest;
using WellaVik.AndroidUI.Views.Base;
using WellaVik.UiController.Models.Inspection;
using WellaVik.UiController.ViewModels.Inspection.Estimates.Jobs;
using WellaVik.UiController.ViewModels.Inspection.Estimates.JobVariants;
using WellaVik.UiController.ViewModels.Inspection.Estimates.Operations;

namespace WellaVik.AndroidUI.Views.Inspection
{
    /// <summary>
    /// A system of the checklist: its name and how many of its items the inspection has.
    /// </summary>
    public class InspectionSystemItemTemplate : CaptionItemTemplate<InspectionSystemModel>
    {
        public InspectionSystemItemTemplate(Context context) : base(context) { }

        /// <summary>
        /// The item count appears only when ShowItemsCount is set; otherwise null goes as the
        /// second text.
        /// </summary>
        protected override void Bind(InspectionSystemModel model) => Show(model.Caption, model.ShowItemsCount ? model.SelectedItemsCount.ToString() : null, model.IsSelected);
    }

    /// <summary>
    /// An item of an inspection: its type and priority.
    /// </summary>
    public class InspectionItemTemplate : CaptionItemTemplate<InspectionItemModel>
    {
        public InspectionItemTemplate(Context context) : base(context) { }

        /// <summary>
        /// The second text joins the priority's caption with ", jobs" when the item has jobs. For
        /// example, a Yellow item with jobs shows "Yellow, jobs".
        /// </summary>
        protected override void Bind(InspectionItemModel model) => Show(model.Caption, Caption(model.Priority) + (model.HasJobs ? ", jobs" : ""), false);

        /// <summary>
        /// Red, Yellow and Green map to their names; any other priority value gives "N/A".
        /// </summary>
        public static string Caption(InspectionItemPriority priority)
        {
            return priority == InspectionItemPriority.Red ? "Red" : priority == InspectionItemPriority.Yellow ? "Yellow" : priority == InspectionItemPriority.Green ? "Green" : "N/A";
        }
    }

    /// <summary>
    /// A row in the template choice list, shown selected while it is the chosen template.
    /// </summary>
    public class InspectionFormTemplateItemTemplate : CaptionItemTemplate<InspectionFormTemplateModel>
    {
        public InspectionFormTemplateItemTemplate(Context context) : base(context) { }

        protected override void Bind(InspectionFormTemplateModel model) => Show(model.Caption, null, model.IsSelected);
    }

    /// <summary>
    /// A schedule criterion row shows its Details as the second text.
    /// </summary>
    public class ScheduleSelectionCriterionItemTemplate : CaptionItemTemplate<ScheduleSelectionCriterionModel>
    {
        public ScheduleSelectionCriterionItemTemplate(Context context) : base(context) { }

        protected override void Bind(ScheduleSelectionCriterionModel model) => Show(model.Caption, model.Details, model.IsSelected);
    }

    /// <summary>
    /// The rows of the operation, job variant and job screens show only their Description and
    /// selection.
    /// </summary>
    public class OperationItemTemplate : CaptionItemTemplate<OperationItemViewModel>
    {
        public OperationItemTemplate(Context context) : base(context) { }

        protected override void Bind(OperationItemViewModel model) => Show(model.Description, null, model.IsSelected);
    }

    public class JobVariantItemTemplate : CaptionItemTemplate<JobVariantItemViewModel>
    {
        public JobVariantItemTemplate(Context context) : base(context) { }

        protected override void Bind(JobVariantItemViewModel model) => Show(model.Description, null, model.IsSelected);
    }

    public class JobItemTemplate : CaptionItemTemplate<JobItemViewModel>
    {
        public JobItemTemplate(Context context) : base(context) { }

        protected override void Bind(JobItemViewModel model) => Show(model.Description, null, model.IsSelected);
    }
}
