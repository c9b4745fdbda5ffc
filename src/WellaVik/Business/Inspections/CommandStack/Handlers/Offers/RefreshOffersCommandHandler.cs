/*
 * Starts an offers refresh from the server and turns changes in the refreshing state of
 * OffersLogic into bus events. Each instance subscribes to the static IsRefreshingChanged event in
 * its constructor, and the handler publishes OffersSyncStartedEvent or OffersSyncFinishedEvent
 * only when the state differs from the last one it saw.
 */
namespace WellaVik.Business.Inspections.CommandStack.Handlers.Offers
{
    using System;

    using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Offers;
    using WellaVik.Business.Inspections.CommandStack.Messages.Events.Offers;
    using WellaVik.Business.Logic.Offers;
    using WellaVik.Infrastructure.Messaging;

    public class RefreshOffersCommandHandler : IHandleMessage<RefreshOffersCommand>
    {
        #region Fields

        /// <summary>
        /// Last refreshing state seen. It is static, so it is shared by all instances, and a
        /// repeated report of the same state publishes nothing.
        /// </summary>
        private static bool _IsRefreshing;

        private static object _locker = new object();

        private readonly IMessageBus _bus;

        #endregion

        #region Constructors and Destructors

        public RefreshOffersCommandHandler(IMessageBus bus)
        {
            if (bus == null) throw new ArgumentNullException("bus");

            _bus = bus;

            OffersLogic.IsRefreshingChanged += this.OffersLogic_IsRefreshingChanged;
        }

        #endregion

        #region Methods

        private void OffersLogic_IsRefreshingChanged(object sender, EventArgs e)
        {
            // Example: reported states false, true, true, false publish started once and finished
            // once.
            if (_IsRefreshing != OffersLogic.IsRefreshing)
            {
                _IsRefreshing = OffersLogic.IsRefreshing;

                if (_IsRefreshing)
                {
                    _bus.Publish(new OffersSyncStartedEvent());
                }
                else
                {
                    _bus.Publish(new OffersSyncFinishedEvent());
                }
            }
        }

        /// <summary>
        /// Because this is async void, Handle returns to the bus at the first await inside
        /// RefreshFromServer, and completion is reported only through the events.
        /// </summary>
        async void IHandleMessage<RefreshOffersCommand>.Handle(RefreshOffersCommand cmd)
        {
            await OffersLogic.RefreshFromServer();
        }

        #endregion
    }
}
