using WellaVik.Business.Inspections.CommandStack.Messages.Events.OrderTypes;
using WellaVik.Business.Inspections.CommandStack.Messages.OrderTypes;
using WellaVik.Business.Inspections.QueryStack.Services.OrderTypes;
using WellaVik.Common.Helpers;
using WellaVik.DataContract.WebApi.OrderTypes;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Handlers.OrderTypes
{
	/// <summary>
	/// Reloads the order types from the server between a started and a finished event; the finished
	/// event comes also when the call fails.
	/// </summary>
	public class RefreshOrderTypesCommandHandler : IHandleMessage<RefreshOrderTypesCommand>
	{
		private readonly IMessageBus _bus;
		private readonly IOrderTypesWebService _webService;

		public RefreshOrderTypesCommandHandler(IMessageBus bus, IOrderTypesWebService webService)
		{
			_bus = bus ?? throw new ArgumentNullException(nameof(bus));
			_webService = webService ?? throw new ArgumentNullException(nameof(webService));
		}

		public void Handle(RefreshOrderTypesCommand cmd)
		{
			_bus.Publish(new OrderTypesSyncStartedEvent());
			try
			{
				OrderTypeService.Refresh(_webService).GetAwaiter().GetResult();
			}
			catch (Exception ex)
			{
				LogHelper.WarnException(ex);
			}
			finally
			{
				_bus.Publish(new OrderTypesSyncFinishedEvent());
			}
		}
	}
}
