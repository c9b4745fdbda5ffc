using System;
using WellaVik.Business.ApplicationState.CommandStack.Messages.Events;
using WellaVik.Common.Hub;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Handlers.Hub
{
	/// <summary>
	/// Keeps the real-time channel open while a user's session runs: the hub clients are subscribed
	/// and the channel started when a session starts (sign-in, or a session confirmed at start),
	/// paused while the app sleeps and closed on sign-out.
	/// </summary>
	public class HubLifecycleHandler : IHandleMessage<SessionStartedEvent>, IHandleMessage<AppSleepEvent>,
		IHandleMessage<AppResumeEvent>, IHandleMessage<LoggedOutEvent>
	{
		private readonly IHubProxy _HubProxy;
		private readonly IHubClientManager _HubClientManager;
		private bool _IsSubscribed;

		public HubLifecycleHandler(IHubProxy hubProxy, IHubClientManager hubClientManager)
		{
			_HubProxy = hubProxy ?? throw new ArgumentNullException(nameof(hubProxy));
			_HubClientManager = hubClientManager ?? throw new ArgumentNullException(nameof(hubClientManager));
		}

		public void Handle(SessionStartedEvent msg)
		{
			lock (this)
			{
				if (!_IsSubscribed)
				{
					_HubClientManager.SubscribeAll();
					_IsSubscribed = true;
				}

				_HubProxy.StartIfNeeded();
			}
		}

		public void Handle(AppSleepEvent msg)
		{
			_HubProxy.Pause();
		}

		public void Handle(AppResumeEvent msg)
		{
			lock (this)
			{
				if (_IsSubscribed)
					_HubProxy.StartIfNeeded();
			}
		}

		public void Handle(LoggedOutEvent msg)
		{
			lock (this)
			{
				_HubProxy.Stop();
				if (_IsSubscribed)
				{
					_HubClientManager.UnsubscribeAll();
					_IsSubscribed = false;
				}
			}
		}
	}
}
