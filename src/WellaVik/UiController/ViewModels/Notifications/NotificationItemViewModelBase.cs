/*
 * Base for a notification list item. It exposes the notification's fields for binding and a read
 * command. The command marks the item read locally, sends a mark-as-read command over the bus,
 * then raises change notices. Subclasses extend Read and call the base so local and server state
 * change together.
 */
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Notifications;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Enums;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UI.UiController.Helpers;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Base.New;
using WellaVik.UiController.ViewModels.Notifications.Items;
using OrmTest;
using System.Windows.Input;

namespace WellaVik.UiController.ViewModels.Notifications
{
	public abstract class NotificationItemViewModelBase : ItemViewModelBase<NotificationDto>, INotificationItemViewModel
	{
		private readonly IMessageBus _bus;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="dto">Модель данных элемента.</param>
		protected NotificationItemViewModelBase(NotificationDto dto, ICommandFactory commandFactory, IMessageBus bus)
			: base(dto, false)
		{
			// The bus is required because Read sends the server update through it.
			_bus = bus ?? throw new ArgumentNullException(nameof(bus));

			// The command wraps the virtual Read, so subclass overrides run when it fires.
			ReadCommand = commandFactory.Create(Read, "Read", this, 500);
		}

		#region properties
		internal int NotificationId => Dto.Id;
		public override string Caption => Dto.Title;
		public override string Details => Dto.Body;
		public bool IsRead => Dto.IsRead;
		public RealTimeNotificationType Type => Dto.Type;
		internal DateTime SendAt => Dto.SentAt;
		public DateTime Date => SendAt;
		/// <summary>
		/// Formatted from SentAt on every get, so the shown text only changes when a change notice
		/// is raised.
		/// </summary>
		public string SendAtCaption => PropertyFormattingHelper.GetLastMessageTimeString(Dto.SentAt);

		internal Dictionary<string, string> Args => Dto.Args;
		#endregion

		/// <summary>
		/// Команда отметки уведомления как прочитанного.
		/// </summary>
		public ICommand ReadCommand { get; protected set; }

		protected virtual void Read()
		{
			// надо локально и на сервере записать, что пользователь видел сообщение
			Dto.IsRead = true;
			// The local flag is set before this call, so the refresh below shows the item as read
			// at once.
			_bus.Run(new MarkNotificationAsReadCommand(NotificationId));

			RefreshProperties();
		}

		/// <summary>
		/// Raises notices for IsRead, Type and SendAtCaption on top of the base ones, so bindings
		/// pick up Dto changes such as the read flag set in Read.
		/// </summary>
		protected override void RefreshProperties()
		{
			base.RefreshProperties();
			OnPropertyChanged(nameof(IsRead));
			OnPropertyChanged(nameof(Type));
			OnPropertyChanged(nameof(SendAtCaption));
		}
	}
}
