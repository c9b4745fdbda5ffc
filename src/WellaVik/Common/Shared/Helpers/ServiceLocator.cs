/*
 * Gives static, lazily resolved access to the logger, the message bus, the background thread
 * runner and the safe runner. Each is fetched from IocHelper on first read and then cached in a
 * static field.
 */
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Common.Logging;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Common.Shared.Helpers
{
    public static class ServiceLocator
    {
        private static ILogger _logger;
        /// <summary>
        /// If IocHelper returns null, the field stays null, and the next read asks the container
        /// again.
        /// </summary>
        public static ILogger Logger => _logger ?? (_logger = IocHelper.Get<ILogger>());

        private static IMessageBus _bus;
        public static IMessageBus Bus => _bus ?? (_bus = IocHelper.Get<IMessageBus>());

        private static IBackgroundThreadRunner _backgroundThreadRunner;
        public static IBackgroundThreadRunner BackgroundThreadRunner => _backgroundThreadRunner ?? (_backgroundThreadRunner = IocHelper.Get<IBackgroundThreadRunner>());

        private static ISafeRunner _safeRunner;
        public static ISafeRunner SafeRunner => _safeRunner ?? (_safeRunner = IocHelper.Get<ISafeRunner>());
    }

}
