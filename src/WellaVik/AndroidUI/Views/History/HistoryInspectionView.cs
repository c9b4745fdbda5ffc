/*
 * Fills the shared list screen with a past inspection's items under the title Inspection, with its
 * order number as the subtitle.
 */
using System.Collections;
using Android.Content;
using OrmTest;
using WellaVik.AndroidUI.Views.Base;

namespace WellaVik.AndroidUI.Views.History
{
    /// <summary>
    /// A past inspection, read only: its order number and items.
    /// </summary>
    public class HistoryInspectionView : ItemsScreenBase<HistoryInspectionViewModel>
    {
        public HistoryInspectionView(Context context)
            : base(context)
        {
        }

        protected override string Title => "Inspection";

        protected override IList Items => (IList)ViewModel.Items;

        protected override void UpdateViews()
        {
            // A null Inspection gives an empty subtitle, yet Show still gets true.
            lblSubtitle.Text = ViewModel.Inspection?.RoNumber;
            Show(lblSubtitle, true);
        }
    }
}
