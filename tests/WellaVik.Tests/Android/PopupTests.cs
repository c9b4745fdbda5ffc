/*
 * Drives the single-selection popup with an add-custom option through its views. Show places the
 * popup on a bare layout with three makes and records every close event, and the helpers read the
 * captions of the rows the list shows. Each test then acts as a user would: it types in the filter
 * box, taps a row, presses add or touches outside. It then checks the rows shown, whether the
 * popup is visible, and the result and item carried by the single close event.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Other;
using Xunit;

namespace WellaVik.Tests.Android
{
	public class PopupTests
	{
		static SingleSelectionAndAddCustomViewModel Makes() => new SingleSelectionAndAddCustomViewModel(new SingleSelectionAndAddCustomViewModelArguments
		{
			NoItemsInfo = "No makes",
			Items = new[] { "Audi", "BMW", "Opel" }.Select(x => new SelectableItemModel { Caption = x }).ToList(),
		});

		/// <summary>
		/// The popup variable starts null and Show fills it through the ref parameter. Asserting
		/// that the root is its parent confirms the popup was attached to the layout the test
		/// created.
		/// </summary>
		static (CmSingleSelectionAndAddCustomPopup Popup, List<PopupClosedEventArgs> Closed) Show(SingleSelectionAndAddCustomViewModel viewModel)
		{
			var root = new FrameLayout(new Activity());
			CmSingleSelectionAndAddCustomPopup popup = null;
			var closed = new List<PopupClosedEventArgs>();
			CmSingleSelectionAndAddCustomPopup.Show(root, ref popup, "Make", "Type a make", viewModel, (s, e) => closed.Add(e), global::Android.Text.InputTypes.ClassText);
			Assert.Same(root, popup.Parent);
			return (popup, closed);
		}

		static List<View> RowViews(View popup)
		{
			var list = (ViewGroup)popup.FindViewById(WellaVik.AndroidUI.Resource.Id.vr_items);
			// Reads the children of the items list in order, so index 0 is the top row shown.
			return Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).ToList();
		}

		static List<string> Rows(View popup) => RowViews(popup).Select(x => x.FindViewById<TextView>(WellaVik.AndroidUI.Resource.Id.lblCaption).Text).ToList();

		[Fact]
		public void FilterNarrowsTheRows_AndTappingOneClosesWithIt()
		{
			var (popup, closed) = Show(Makes());
			Assert.Equal(new[] { "Audi", "BMW", "Opel" }, Rows(popup));

			// Setting the filter text alone refilters the rows. Lowercase "m" keeps only BMW out
			// of Audi, BMW and Opel, so the match ignores case and is not limited to the start of
			// a caption.
			popup.FindViewById<EditText>(WellaVik.AndroidUI.Resource.Id.etFilter).Text = "m";
			Assert.Equal(new[] { "BMW" }, Rows(popup));

			// A single Up event at a point inside the row counts as the tap that picks it.
			RowViews(popup)[0].DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 1, 1, 0));

			Assert.False(popup.IsVisible);
			Assert.Equal(PopupResult.Success, closed.Single().Result);
			Assert.Equal("BMW", ((SelectableItemModel)closed.Single().SelectedItem).Caption);
		}

		[Fact]
		public void UnknownTextShowsNoRows_AndAddClosesWithItAsCustomItem()
		{
			var (popup, closed) = Show(Makes());
			var add = popup.FindViewById<Button>(WellaVik.AndroidUI.Resource.Id.btnAdd);
			// With an empty filter the add button starts disabled.
			Assert.False(add.Enabled);

			popup.FindViewById<EditText>(WellaVik.AndroidUI.Resource.Id.etFilter).Text = "Lada";
			Assert.Empty(Rows(popup));
			Assert.Equal(ViewStates.Visible, popup.FindViewById(WellaVik.AndroidUI.Resource.Id.no_items_info_tv).Visibility);
			// PerformClick returns true only when a click listener handled the click, so this also
			// proves the button was enabled by the typed text.
			Assert.True(add.PerformClick());

			Assert.Equal("Lada", ((SelectableItemModel)closed.Single().SelectedItem).Caption);
		}

		[Fact]
		public void TapBesideANonModalPopupCancelsIt()
		{
			var (popup, closed) = Show(Makes());

			// An Up event at (500, 1500), outside the popup's content, counts as a tap beside it.
			// Since nothing was picked, the close carries Cancel and a null item.
			popup.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 500, 1500, 0));

			Assert.Equal(PopupResult.Cancel, closed.Single().Result);
			Assert.Null(closed.Single().SelectedItem);
		}
	}
}
