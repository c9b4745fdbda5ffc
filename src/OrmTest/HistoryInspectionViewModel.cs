using System.Linq;
using System.Runtime.Serialization;
using WellaVik.Business.ApplicationState.CommandStack.Messages.Commands;
using WellaVik.Common.Ioc;
using WellaVik.Infrastructure.Messaging;

namespace OrmTest
{
	/// <summary>
	/// A past inspection, read-only, found by id or else by order number (fetched from the server
	/// when it isn't here); opened from order notifications and pushes, which may carry a message
	/// to show first.
	/// </summary>
	public class HistoryInspectionViewModel : InspectionViewModelBase
	{
		private readonly ConstructorArg _Arg;
		private readonly IMessageBus _Bus;

		public HistoryInspectionViewModel(ConstructorArg arg, IMessageBus bus) : base(null, null)
		{
			_Arg = arg;
			_Bus = bus;
		}

		public override void OnShow()
		{
			if (FindInspection() == null && !string.IsNullOrEmpty(_Arg.InspectionRoNumber))
				_Bus.Run(new RefreshInspectionFromServerCommand(_Arg.InspectionRoNumber));

			if (FindInspection() == null)
			{
				// Not on the server either: the user is told, and the screen closes once shown.
				IocHelper.Get<IDialogInterop>().ShowDialog(View, null, "The inspection of order " + _Arg.InspectionRoNumber + " was not found.", x => { }, "OK");
				RunOnUiThread(() => View?.Close(false), nameof(OnShow));
				return;
			}

			base.OnShow();

			var notification = _Arg.ServerNotification;
			if (notification != null && notification.NeedToShow)
			{
				notification.NeedToShow = false;
				IocHelper.Get<IDialogInterop>().ShowDialog(View, notification.Title, notification.Message, x => { }, "OK");
			}
		}

		protected override Inspection GetInspection()
		{
			return FindInspection();
		}

		protected override InspectionItemModel CreateInspectionItemModel(ShortInspectionItemInfo inspectionItemInfo)
		{
			return new HistoryInspectionItemModel(inspectionItemInfo);
		}

		private Inspection FindInspection()
		{
			return InspectionLogic.GetById(_Arg.InspectionId)
				?? (string.IsNullOrEmpty(_Arg.InspectionRoNumber) ? null : InspectionLogic.GetByRoNumber(_Arg.InspectionRoNumber, true).FirstOrDefault());
		}

		[DataContract]
		public class ConstructorArg
		{
			[DataMember]
			public int InspectionId { get; set; }

			[DataMember]
			public string InspectionRoNumber { get; set; }

			[DataMember]
			public ServerNotificationInfo ServerNotification { get; set; }
		}

		[DataContract]
		public class ServerNotificationInfo
		{
			[DataMember]
			public bool NeedToShow { get; set; }

			[DataMember]
			public string Title { get; set; }

			[DataMember]
			public string Message { get; set; }
		}
	}
}
