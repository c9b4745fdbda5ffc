/*
 * Checks that the connected camera records while an inspection is edited and that the recording
 * times reach the server. A camera is made reachable and connected; adding an item to the edited
 * inspection opens the shutter and stores a start date, and clearing the edited inspection closes
 * it and stores an end date. Enqueuing the inspection uploads both dates, which must equal the
 * local ones. Disconnecting and emptying the cameras in reach at the end leaves later tests with
 * no camera.
 */
using Com.Gopro.Wsdk.Domain.Camera.Discover;
using OrmTest;
using WellaVik.Business.Logic.GoPro;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands;
using WellaVik.Common.Ioc;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Tests.Server;
using Xunit;
using static WellaVik.Tests.Android.HostStartTests;

namespace WellaVik.Tests.Android
{
	/// <summary>
	/// The GoPro camera recording an inspection, in the app started on the tests' server.
	/// </summary>
	public class GoProRecordingTests : IClassFixture<ServerFixture>
	{
		private readonly ServerFixture _Server;

		public GoProRecordingTests(ServerFixture server) => _Server = server;

		[Fact]
		public void AnItemAddedOpensTheShutter_ChangingTheEditedInspectionClosesIt_TheUploadSendsBothTimes()
		{
			var host = StartOn(_Server);
			GpCameraDiscoverer.SetCamerasInReach("HERO9 Taller");
			var goPro = IocHelper.Get<IGoProInterop>();
			goPro.ConnectToCamera(goPro.AvailableCamList.Single());
			Until(() => goPro.ConnectedCamera != null);

			var inspection = InspectionEditLogic.GetOrCreateCurrentlyEdited();
			inspection.Plates = "GPR-918";
			InspectionLogic.Save(inspection);
			var type = new InspectionType { Name = "Frenos delanteros", ServerId = 7 };
			InspectionTypeLogic.Save(type);
			InspectionItemLogic.Create(inspection.Id, type.Id, InspectionItemPriority.Red);
			// Adding an item is what starts recording; the wait covers both the open shutter and
			// the stored start date.
			Until(() => goPro.ConnectedCamera.IsShutterOpen && InspectionEditLogic.GetEditStartInfo(inspection.Id).RecordingStartDate != null);

			InspectionEditLogic.EditInspection(null);
			Until(() => !goPro.ConnectedCamera.IsShutterOpen && InspectionEditLogic.GetEditStartInfo(inspection.Id).RecordingEndDate != null);

			// Running the enqueue command on the message bus starts the upload; the form is then
			// found on the server by its plates.
			IocHelper.Get<IMessageBus>().Run(new EnqueueInspectionCommand(inspection.Id));
			Until(() => _Server.State.Forms.Any(x => x.Details?.Plates == "GPR-918"));
			var recorded = InspectionEditLogic.GetEditStartInfo(inspection.Id);
			var stored = _Server.State.Forms.Single(x => x.Details?.Plates == "GPR-918").Details;
			Assert.Equal((recorded.RecordingStartDate, recorded.RecordingEndDate), (stored.RecordingStartDate, stored.RecordingEndDate));
			goPro.Disconnect();
			GpCameraDiscoverer.SetCamerasInReach();
			Close(host);
		}
	}
}
