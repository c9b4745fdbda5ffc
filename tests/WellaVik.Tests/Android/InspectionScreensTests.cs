using Android.OS;
using Android.Views;
using Android.Widget;
using OrmTest;
using WellaVik.AndroidUI;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Common.Ioc;
using WellaVik.Tests.Server;
using WellaVik.UiController.Models.Main;
using Xunit;
using static WellaVik.Tests.Android.HostStartTests;

namespace WellaVik.Tests.Android
{
	/// <summary>
	/// The inspection's screens driven on the started app: signed in (as the sign-in screen would)
	/// with a reception done (the edited inspection with an order number and VIN, the Jobs tab
	/// shown, as the reception screen does), against the tests' server.
	/// </summary>
	[Collection("Database")]
	public class InspectionScreensTests : IClassFixture<ServerFixture>
	{
		private readonly HostActivity _Host;

		public InspectionScreensTests(ServerFixture server)
		{
			_Host = Start(server: server.AppInfo.BaseApiUrl);
			InspectionEditLogic.EditInspection(null);
			Assert.NotNull(UserLogic.LogIn(null, "ana.torres@taller-demo.example", "Recepcion#2026", "Taller Demo Norte", false));
			var inspection = InspectionEditLogic.GetOrCreateCurrentlyEdited();
			inspection.RoNumber = "20001";
			inspection.Vin = "3N1CN7AD5JL812345";
			InspectionLogic.Save(inspection);
			IocHelper.Get<MainViewModel>().CurrentPage = MainTabPage.Jobs;
			Looper.MainLooper.RunPendingMessages();
		}

		private ScreenBase Screen => _Host.ScreenStack.CurrentScreen;

		private void TapText(string text) => Tap(Shown<TextView>(Screen, 0, text));

		private void TapId(int id) => Tap(Shown<View>(Screen, id));

		private void Type(int id, string text)
		{
			Shown<EditText>(Screen, id).Text = text;
			Looper.MainLooper.RunPendingMessages();
		}

		private string[] Texts(int listId) => ((ViewGroup)Shown<View>(Screen, listId)).Children().Select(x => x.FindViewById<TextView>(Resource.Id.lblCaption).Text + (x.Selected ? " *" : "")).ToArray();

		private void Until(Func<bool> condition)
		{
			for (int i = 0; i < 250 && !condition(); i++)
			{
				Thread.Sleep(20);
				Looper.MainLooper.RunPendingMessages();
			}
			Assert.True(condition());
		}

		[Fact]
		public void ChecklistShowsTheSystems_APriorityAddsAnItem_ACommentIsShownAgain()
		{
			Assert.Equal(new[] { "Frenos", "Motor", "Exterior" }, Texts(Resource.Id.lvSystems).Skip(1));
			TapText("Frenos");
			TapText("Pastillas de freno");
			TapId(Resource.Id.btnRed);
			TapId(Resource.Id.btnComments);
			Type(Resource.Id.etNewComment, "Ruido al frenar");
			TapId(Resource.Id.btnAdd);
			TapId(Resource.Id.btnRightButton);
			Until(() => Screen.DataContext is WellaVik.UiController.ViewModels.Inspection.InspectionTypesViewModel);

			TapText("Pastillas de freno");
			TapId(Resource.Id.btnComments);
			Assert.Contains("Ruido al frenar *", Texts(Resource.Id.lvComments));
			_Host.OnBackPressed();
			_Host.OnBackPressed();
			Looper.MainLooper.RunPendingMessages();
			Assert.Equal(new[] { "Pastillas de freno" }, Texts(Resource.Id.lvItems));
			Assert.Equal("Red 1", Shown<Button>(Screen, Resource.Id.btnRed).Text);
		}
	}

	internal static class ViewGroupExtensions
	{
		public static IEnumerable<View> Children(this ViewGroup group) => Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt);
	}
}
