/*
 * Bridges the static shared-inspection logic in OrmTest to the message bus: incoming commands
 * start a full or single-inspection refresh, and the logic's static events are turned back into
 * bus events. The constructor subscribes to those static events, so each instance created adds its
 * own pair of handlers. _IsRefreshing keeps the last seen refresh flag, so a start or finished
 * event is published only when the flag actually changes.
 */
using WellaVik.Business.ApplicationState.CommandStack.Messages.Commands;
using WellaVik.Business.ApplicationState.CommandStack.Messages.Events.SharedInspections;
using WellaVik.Business.Synchronization.CommandStack.Messages.Events.SaredInspections;
using WellaVik.Infrastructure.Messaging;
using System;

namespace WellaVik.Business.ApplicationState.CommandStack.Handlers
{
    internal class RefreshSharedInspectionsCommandHandler :
        IHandleMessage < RefreshSharedInspectionsCommand >,
        IHandleMessage < RefreshInspectionFromServerCommand >
    {
        private IMessageBus _Bus;
        private Boolean _IsRefreshing;

        public RefreshSharedInspectionsCommandHandler( IMessageBus bus )
        {
            WellaVik.Common.Helpers.Contract.Requires.NotNull( bus, "bus", null );

            _Bus = bus;

            OrmTest.SharedInspectionLogic.IsRefreshingChanged       += SharedInspectionLogic_IsRefreshingChanged;
            OrmTest.SharedInspectionLogic.InspectionRefreshedFromServer += SharedInspectionLogic_InspectionRefreshedFromServer;
        }

        private void SharedInspectionLogic_InspectionRefreshedFromServer( Object sender, OrmTest.InspectionRefreshedFromServerEventArgs e )
        {
            _Bus.Publish( new InspectionRefreshedFromServerEvent( e.RoNumber ) );
            // The list-level refreshed event follows the per-inspection one, so a single refresh
            // also reaches listeners of the whole list.
            _Bus.Publish( new SharedInspectionsRefreshedEvent() );
        }

        private void SharedInspectionLogic_IsRefreshingChanged( Object sender, EventArgs e )
        {
            // Repeated notifications with an unchanged flag publish nothing; two changes to true
            // in a row give one start event.
            if( _IsRefreshing == OrmTest.SharedInspectionLogic.IsRefreshing )
            {
                return;
            }

            _IsRefreshing = OrmTest.SharedInspectionLogic.IsRefreshing;

            if( _IsRefreshing )
            {
                _Bus.Publish( new SharedInspectionsRefreshStartedEvent() );
            }
            else
            {
                _Bus.Publish( new SharedInspectionsRefreshedEvent() );
            }
        }

        public void Handle( RefreshSharedInspectionsCommand cmd )
        {
            OrmTest.SharedInspectionLogic.RefreshFromServer();
        }

        public void Handle( RefreshInspectionFromServerCommand cmd )
        {
            // Only the RO number is passed on; the command carries nothing else.
            OrmTest.SharedInspectionLogic.RefreshSingleFromServer( cmd.RoNumber );
        }
    }
}
