/*
 * Fetches a version string from the version web service and saves it in the app state when a
 * SyncCmosVersionCommand arrives. Handle passes HandleSync and the message to the safe runner,
 * which runs the fetch and the save.
 */
using System;
using System.Threading.Tasks;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands;
using WellaVik.Common.Interfaces;
using WellaVik.DataContract.WebApi.Version;
using WellaVik.Infrastructure.Messaging;
using OrmTest;

namespace WellaVik.Business.Synchronization.CommandStack.Handlers
{
    public class SyncCmosVersionCommandHandler : IHandleMessage<SyncCmosVersionCommand>
    {
        private readonly IVersionWebService _versionWebService;
        private readonly ISafeRunner _safeRunner;

        public SyncCmosVersionCommandHandler(IVersionWebService versionWebService, ISafeRunner safeRunner)
        {
            _versionWebService = versionWebService ?? throw new ArgumentNullException(nameof(versionWebService));
            _safeRunner = safeRunner ?? throw new ArgumentNullException(nameof(safeRunner));
        }

        private async Task HandleSync()
        {
            var response = await _versionWebService.GetVersion();
            // A null or empty response leaves the stored VersionString unchanged and skips saving.
            if (string.IsNullOrEmpty(response))
                return;

            var state = AppStateLogic.Instance;
            state.VersionString = response;

            AppStateLogic.Save();
        }

        async void IHandleMessage<SyncCmosVersionCommand>.Handle(SyncCmosVersionCommand msg)
        {
            // Handle is async void, so callers cannot await the sync.
            await _safeRunner.RunSafelly(x => HandleSync(), msg);
        }
    }
}
