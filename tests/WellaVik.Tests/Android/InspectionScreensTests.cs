/*
 * Drives the inspection checklist, item details, estimate, notes, template and push-opened history
 * screens of a signed-in app against the shared server. The constructor signs in through the
 * sign-in screen, clears the edited inspection and gives a new one an order number and VIN, then
 * switches the shared model to the Jobs tab; Dispose closes the host after each test. Views are
 * found by walking the visible tree of the top screen, and a text is tapped through its row or its
 * nearest clickable ancestor. The Database collection keeps these tests from running in parallel
 * with others in that collection.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using App3.Interfaces;
using OrmTest;
using WellaVik.AndroidUI;
using WellaVik.AndroidUI.Interop;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.Main;
using WellaVik.Common.Ioc;
using WellaVik.Tests.Server;
using WellaVik.UiController.Models.Inspection;
using WellaVik.UiController.Models.Main;
using Xunit;
using static WellaVik.Tests.Android.HostStartTests;

namespace WellaVik.Tests.Android
{
	/// <summary>
	/// The inspection's screens driven on the started app against the tests' server: signed in
	/// through the sign-in screen, with a reception done as the reception screen does it (the edited
	/// inspection gets an order number and VIN, the Jobs tab is shown).
	/// </summary>
	[Collection("Database")]
	public class InspectionScreensTests : IClassFixture<ServerFixture>, IDisposable
	{
		private readonly HostActivity _Host;

		public InspectionScreensTests(ServerFixture server)
		{
			_Host = StartOn(server);
			TapId(Resource.Id.btnSignIn);
			Type(Resource.Id.etAccountName, "Taller Demo Norte");
			Type(Resource.Id.etEmail, "ana.torres@taller-demo.example");
			Type(Resource.Id.etPassword, "Recepcion#2026");
			TapId(Resource.Id.btnLogIn);
			// Sign-in finishes in the background, so both the tab host screen and a current user
			// are awaited.
			Until(() => Screen is MainViewNew && UserLogic.CurrentUser != null);

			// Clears the edited inspection so the next call starts from none rather than one left
			// by an earlier test.
			InspectionEditLogic.EditInspection(null);
			var inspection = InspectionEditLogic.GetOrCreateCurrentlyEdited();
			inspection.RoNumber = "20001";
			inspection.Vin = "3N1CN7AD5JL812345";
			InspectionLogic.Save(inspection);
			// Switching tabs posts work to the UI thread; running pending messages shows the Jobs
			// tab before the test begins.
			IocHelper.Get<MainViewModel>().CurrentPage = MainTabPage.Jobs;
			Looper.MainLooper.RunPendingMessages();
		}

		public void Dispose() => Close(_Host);

		private ScreenBase Screen => _Host.ScreenStack.CurrentScreen;

		/// <summary>
		/// Taps the text's row (a list's item view), else the clickable view holding it, as the host does.
		/// </summary>
		private void TapText(string text)
		{
			// Searches by text with id 0, then climbs the parents to a list item template or a
			// clickable view; a text that is not shown gives a null view and the walk fails.
			View view = Shown<TextView>(Screen, 0, text);
			while (!(view is IItemTemplate || view.Clickable))
				view = (View)view.Parent;
			Tap(view);
		}

		/// <summary>
		/// The last shown view under the root with the id, or (id 0) the text.
		/// </summary>
		private static TView Shown<TView>(View root, int id, string text = null) where TView : View
		{
			// A view that is not visible hides its whole subtree, so nothing under it is returned.
			if (root == null || root.Visibility != ViewStates.Visible)
				return null;
			var group = root as ViewGroup;
			// Children are searched first and the last match wins, so with the same id or text in
			// several places the later one in child order is returned; only when no child matches
			// is the root checked, by id when id is non-zero, else by its text.
			return Enumerable.Range(0, group?.ChildCount ?? 0).Select(i => Shown<TView>(group.GetChildAt(i), id, text)).LastOrDefault(v => v != null)
				?? (root is TView view && (id != 0 ? root.Id == id : root is TextView tv && tv.Text == text) ? view : null);
		}

		private void TapId(int id) => Tap(Shown<View>(Screen, id));

		private void Type(int id, string text)
		{
			Shown<EditText>(Screen, id).Text = text;
			// Setting the text may post bound updates, which run here so the model has the value
			// before the next tap.
			Looper.MainLooper.RunPendingMessages();
		}

		/// <summary>
		/// Each row's caption with " *" added when the row is selected, e.g. a selected "Ruido al
		/// frenar" row gives "Ruido al frenar *".
		/// </summary>
		private string[] Texts(int listId) => ((ViewGroup)Shown<View>(Screen, listId)).Children().Select(x => x.FindViewById<TextView>(Resource.Id.lblCaption).Text + (x.Selected ? " *" : "")).ToArray();

		[Fact]
		public void ChecklistShowsTheSystems_APriorityAddsAnItem_ACommentIsShownAgain()
		{
			// The first row is left out; the three systems follow in this order.
			Assert.Equal(new[] { "Frenos", "Motor", "Exterior" }, Texts(Resource.Id.lvSystems).Skip(1));
			TapText("Frenos");
			TapText("Pastillas de freno");
			TapId(Resource.Id.btnRed);
			TapId(Resource.Id.btnComments);
			Type(Resource.Id.etNewComment, "Ruido al frenar");
			TapId(Resource.Id.btnAdd);
			// The right button confirms and leaves the item's screens; the inspection types model
			// as data context marks the return to the list.
			TapId(Resource.Id.btnRightButton);
			Until(() => Screen.DataContext is WellaVik.UiController.ViewModels.Inspection.InspectionTypesViewModel);

			TapText("Pastillas de freno");
			TapId(Resource.Id.btnComments);
			// The added comment is listed again, and selected, when the item is reopened.
			Assert.Contains("Ruido al frenar *", Texts(Resource.Id.lvComments));
			_Host.OnBackPressed();
			_Host.OnBackPressed();
			Looper.MainLooper.RunPendingMessages();
			Assert.Equal(new[] { "Pastillas de freno" }, Texts(Resource.Id.lvItems));
			// Two backs return to the checklist, where the red button's text counts red items,
			// here one.
			Assert.Equal("Red 1", Shown<Button>(Screen, Resource.Id.btnRed).Text);
		}

		private void OpenItem(string system, string type, int action)
		{
			TapText(system);
			TapText(type);
			// A new item shows the priority buttons first, so red is tapped only while the
			// comments button is missing; an item that already exists is opened directly.
			if (Shown<View>(Screen, Resource.Id.btnComments) == null)
				TapId(Resource.Id.btnRed);
			TapId(action);
		}

		[Fact]
		public void PartsQuantityAndASelectedJobAreShownAgain()
		{
			OpenItem("Frenos", "Pastillas de freno", Resource.Id.btnParts);
			Type(Resource.Id.etPartsQuantity, "4");
			TapId(Resource.Id.btnRightButton);
			TapText("Pastillas de freno");
			TapId(Resource.Id.btnParts);
			Assert.Equal("4", Shown<EditText>(Screen, Resource.Id.etPartsQuantity).Text);
			_Host.OnBackPressed();

			TapText("Pastillas de freno");
			TapId(Resource.Id.btnJobs);
			TapText("Reemplazar pastillas");
			TapText("Eje delantero");
			TapText("Pastillas delanteras");
			for (int i = 0; i < 3; i++)
				TapId(Resource.Id.btnRightButton);
			Assert.Equal("Red, Medir espesor, 4 parts, 1 jobs", ((ViewGroup)Shown<View>(Screen, Resource.Id.lvTypes)).GetChildAt(0).FindViewById<TextView>(Resource.Id.lblDetails).Text);
			TapText("Pastillas de freno");
			TapId(Resource.Id.btnJobs);
			TapText("Reemplazar pastillas");
			TapText("Eje delantero");
			// Reopening shows the chosen part selected and the other one not.
			Assert.Equal(new[] { "Pastillas delanteras *", "Sensor de desgaste" }, Texts(Resource.Id.lvItems));
		}

		[Fact]
		public void PartsAndLabourOfAnEstimateAreShownAgain()
		{
			AppStateLogic.Instance.EnableItemJobs = false;
			OpenItem("Frenos", "Discos de freno", Resource.Id.btnEstimate);
			Type(Resource.Id.etPartsPrice, "120.50");
			Type(Resource.Id.etLaborPrice, "300");
			Type(Resource.Id.etLaborTime, "0,5");
			TapId(Resource.Id.btnRightButton);
			TapText("Discos de freno");
			TapId(Resource.Id.btnEstimate);
			// The values come back in invariant form: "120.50" becomes "120.5" and the comma entry
			// "0,5" becomes "0.5", so the comma was read as a decimal mark.
			Assert.Equal(new[] { "120.5", "300", "0.5" }, new[] { Resource.Id.etPartsPrice, Resource.Id.etLaborPrice, Resource.Id.etLaborTime }.Select(x => Shown<EditText>(Screen, x).Text));
		}

		[Fact]
		public void NotesOpenedAsTheReceptionOpensThemAreShownAgain()
		{
			var arg = new InspectionOtherNotesViewModel.ConstructorArg { InspectionId = InspectionEditLogic.EditedInspectionId };
			void OpenNotes()
			{
				// Preloads the notes screen with the inspection id and shows it; both openings use
				// this same sequence.
				IocHelper.Get<ScreenManager>().PreloadScreen(typeof(InspectionOtherNotesViewModel), arg, null);
				_Host.ScreenStack.ShowLastPreloaded(true);
				Looper.MainLooper.RunPendingMessages();
			}

			// A shop's Plates template with no blank, stored as the data refresh stores it.
			DbContext.Insert(new FillInBlankOtherNoteTemplate { Text = "Placas", IsFillInBlank = false, ServerTemplateId = 4, Type = FillInBlankOtherNoteTemplateType.Plates, OrderIndex = 3 });

			OpenNotes();
			Type(Resource.Id.etNewComment, "Ruido en la suspensión");
			TapId(Resource.Id.btnAdd);
			TapText("El cliente espera en sucursal");
			TapText("Kilometraje: ___");
			Type(Resource.Id.etParameter, "45000");
			TapId(Resource.Id.btnRightButton);
			// The parameter typed into the mileage note is stored on the inspection as its
			// mileage, 45000.
			Assert.Equal(45000, InspectionLogic.GetById(arg.InspectionId).Mileage);
			OpenNotes();
			Assert.Contains("El cliente espera en sucursal *", Texts(Resource.Id.lvComments));
			Assert.Contains("Ruido en la suspensión *", Texts(Resource.Id.lvComments));
			Assert.Contains("Placas", Texts(Resource.Id.lvComments));
			// Only the start and end are matched, leaving out however the thousands are formatted
			// in between.
			Assert.Contains(Texts(Resource.Id.lvComments), x => x.StartsWith("Kilometraje: 45") && x.EndsWith("000 *"));
		}

		[Fact]
		public void ChosenTemplateGivesTheChecklistItsSystems_RefreshingEndsItsWait()
		{
			TapId(Resource.Id.btnTemplate);
			TapId(Resource.Id.btnAction);
			// Refreshing the templates shows a wait label; choosing waits until it is gone.
			Until(() => Shown<View>(Screen, Resource.Id.lblPleaseWait) == null);
			TapText("Servicio rápido");
			TapId(Resource.Id.btnRightButton);
			Until(() => Screen is MainViewNew);
			Assert.Equal("Servicio rápido", Shown<Button>(Screen, Resource.Id.btnTemplate).Text);
			// The first system after the left-out row is now the one the template gives.
			Assert.Equal(new[] { "Motor" }, Texts(Resource.Id.lvSystems).Skip(1).Take(1));
		}

		[Fact]
		public void APushOfAnOrderOpensItsInspectionFromHistory_OneTheServerHasNotIsToldAndClosed()
		{
			void Push(string roNumber)
			{
				// Posts a notification carrying the order number and sends its content intent, as
				// a tap would.
				PushNotifierImplementation.ShowNotificationImpl(_Host, "Orden " + roNumber, "Lista", "InspectionDetails", new Dictionary<string, string> { { "InspectionRoNumber", roNumber } });
				((NotificationManager)_Host.GetSystemService(global::Android.Content.Context.NotificationService)).ActiveNotifications.Values.Last().ContentIntent.Send();
				Looper.MainLooper.RunPendingMessages();
			}

			Push("99999");
			// An unknown order returns to the tab host with an alert; button -1 is Android's
			// positive button, and tapping it closes the alert.
			Until(() => Screen is MainViewNew);
			Tap(Dialog.ShownDialogs.OfType<AlertDialog>().Single(x => x.Message == "The inspection of order 99999 was not found.").GetButton(-1));

			Push("10041");
			// A known order opens its history inspection with the order number as subtitle and its
			// items listed.
			Assert.IsType<HistoryInspectionViewModel>(Screen.DataContext);
			Assert.Equal("10041", Shown<TextView>(Screen, Resource.Id.lblSubtitle).Text);
			Assert.NotEmpty(Texts(Resource.Id.lvItems));
		}
	}

	internal static class ViewGroupExtensions
	{
		/// <summary>
		/// Child views in index order, read from the group only as the sequence is enumerated.
		/// </summary>
		public static IEnumerable<View> Children(this ViewGroup group) => Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt);
	}
}
