using System;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using OrmTest;
using WellaVik.AndroidUI.Interop;
using WellaVik.AndroidUI.Interop.GCM;
using WellaVik.AndroidUI.Interop.GoPro;
using WellaVik.AndroidUI.Helpers;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Business.DataAccess.Repositories;
using WellaVik.Business.Synchronization.CommandStack.Handlers.Hub;
using WellaVik.Business.Logic.GoPro;
using WellaVik.Business.Logic.Push;
using WellaVik.Common.Helpers;
using WellaVik.Common.Hub;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Common.Logging;
using WellaVik.Common.Other;
using WellaVik.Common.Shared.Interops;
using WellaVik.Common.WebProxies;
using WellaVik.DataContract.WebApi.Appointment;
using WellaVik.DataContract.WebApi.External.PlateRecognizerApi;
using WellaVik.DataContract.WebApi.Offers;
using WellaVik.DataContract.WebApi.OrderHistory;
using WellaVik.DataContract.WebApi.OrderTypes;
using WellaVik.DataContract.WebApi.RealTimeNotifications;
using WellaVik.DataContract.WebApi.TowerStatus;
using WellaVik.DataContract.WebApi.VehicleInfo;
using WellaVik.DataContract.WebApi.Version;
using WellaVik.DataContract.WebApi.Warranties;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController;
using WellaVik.UiController.Helpers;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.Models.Main;
using WellaVik.UiController.ViewModels.Notifications.Items;
using WellaVik.WcfClient.Api.OrderTypes;
using WellaVik.WcfClient.Clients.Interfaces;
using WellaVik.WcfClient.Common;
using WellaVik.WcfClient.WebApi.Appointment;
using WellaVik.WcfClient.WebApi.Offers;
using WellaVik.WcfClient.WebApi.OrderHistory;
using WellaVik.WcfClient.WebApi.PlateRecognizer;
using WellaVik.WcfClient.WebApi.RealTimeNotifications;
using WellaVik.WcfClient.WebApi.TowerStatus;
using WellaVik.WcfClient.WebApi.VehicleInfo;
using WellaVik.WcfClient.WebApi.Version;
using WellaVik.WcfClient.WebApi.Warranties;
using WellaVik.WcfClient.WebApi.CustomerSearch;
using WellaVik.WebApi.PublicInterfaces.Orders;
using WellaVik.WebApi.WebProxies.Orders;
using WellaVik.Stubs.Hub;
using WellaVik.Stubs.Mail;

namespace WellaVik.AndroidUI
{
    /// <summary>
    /// The app's start: opens the database and fills IocHelper with every implementation the code
    /// resolves or injects, then subscribes the command handlers to the bus. Runs once per process,
    /// whichever component (application, push service) starts first. Each kind of registration has
    /// its method below; new implementations go there.
    /// </summary>
    public static class Initialization
    {
        private static readonly object _Locker = new object();
        private static bool _IsInitialized;

        /// <summary>
        /// isApplicationStart: called by the application (not by a service), which also routes
        /// unhandled exceptions to OnUncaughtException.
        /// </summary>
        public static void InitialSetup(Context context, bool isApplicationStart)
        {
            lock (_Locker)
            {
                if (_IsInitialized)
                {
                    return;
                }

                context = context.ApplicationContext ?? context;
                RegisterPlatformServices(context);
                DbContext.Initialize(IocHelper.Get<IDirectoryProvider>());
                RegisterInfrastructure();
                RegisterRepositories();
                RegisterServerAccess();
                RegisterQueryServices();
                RegisterViewModels();
                SubscribeCommandHandlers();

                IocHelper.Get<ICloudLoggerInterop>().Init();
                if (isApplicationStart)
                {
                    AppDomain.CurrentDomain.UnhandledException += (s, e) => OnUncaughtException("DOMAIN", e.ExceptionObject as Exception);
                    TaskScheduler.UnobservedTaskException += (s, e) => OnUncaughtException("TASK", e.Exception);
                    IocHelper.Get<IBackgroundThreadRunner>().RunOnBackgroundThread(() => AuthenticationLogic.Check(), "InitialSetup");
                    PushHandlerInitializer.Init(context);
                }

                _IsInitialized = true;
                LogHelper.Info("Started; server {0}", IocHelper.Get<IAppInfo>().BaseApiUrl);
            }
        }

        /// <summary>
        /// Logs the exception and sends it to the cloud log; the session stays marked as running, so
        /// the next start reports the crash.
        /// </summary>
        public static void OnUncaughtException(string source, Exception exception)
        {
            if (exception == null)
            {
                return;
            }

            LogHelper.ErrorException("Uncaught exception (" + source + ")", exception);
            IocHelper.Get<ICloudLoggerInterop>()?.TrackError(exception, new Dictionary<string, string> { { "Source", source } });
        }

        #region Registrations, one method for each kind

        /// <summary>
        /// The Android implementations of the app's interop interfaces, and the Android services.
        /// </summary>
        private static void RegisterPlatformServices(Context context)
        {
            IocHelper.RegisterInstance(context);
            IocHelper.RegisterInstance((PowerManager)context.GetSystemService(Context.PowerService));
            IocHelper.Register<IApp, AppImplementation>();
            IocHelper.Register<IDirectoryProvider, DirectoryProviderImplementation>();
            IocHelper.Register<IDialogInterop, DialogInterop>();
            IocHelper.Register<IAppInfo, AppInfoImplementation>();
            IocHelper.Register<ICloudLoggerInterop, CloudLoggerInteropImplementation>();
            IocHelper.Register<IAudioPlayer, AudioPlayerImplement>();
            IocHelper.Register<IAudioRecorder, AudioRecorderImplementation>();
            IocHelper.Register<IFlashModeProvider, FlashModeProvider>();
            IocHelper.Register<IUserFeedbackHelper, UserFeedbackHelper>();
            IocHelper.Register<IMixpanelAPI, MixpanelImplementation>();
            IocHelper.Register<IGoProInterop, AndroidGoProInterop>();
            IocHelper.Register<IGoProCamSettingsProvider, GoProCamSettingsProvider>();
            IocHelper.Register<IRateAppInterop, RateAppInterop>();
            IocHelper.Register<IPushNotifier, PushNotifierImplementation>();
            IocHelper.Register<IPushServiceInterop, PushServiceInterop>();
            IocHelper.Register<IPushService, PushService>();
            IocHelper.RegisterInstance<IMailSender>(new OutboxMailSender(System.IO.Path.Combine(IocHelper.Get<IDirectoryProvider>().GetDataRootDirectory(), "outbox")));
            IocHelper.RegisterType<ScreenFactory>(true);
        }

        /// <summary>
        /// Threads, logging, serialization, the clock, the bus and the safe runner. The runner is
        /// built here, on the main thread, which it takes as the UI thread.
        /// </summary>
        private static void RegisterInfrastructure()
        {
            var backgroundThreadRunner = new BackgroundThreadRunnerImplementation();
            IocHelper.RegisterInstance<IBackgroundThreadRunner>(backgroundThreadRunner);
            IocHelper.Register<ISerializer, JsonSerializerImplementation>();
            IocHelper.Register<IDateTimeProvider, DateTimeProvider>();
            IocHelper.Register<ILogger, SqliteLogger>();
            backgroundThreadRunner.Logger = IocHelper.Get<ILogger>();
            IocHelper.Register<IMessageBus, MessageBus>();
            IocHelper.Register<ISafeRunner, SafeRunner>();
            IocHelper.Register<ICommandFactory, CommandFactory>();
        }

        /// <summary>
        /// The repositories over the local database.
        /// </summary>
        private static void RegisterRepositories()
        {
            IocHelper.Register<IInspectionFormTemplateRepository, InspectionFormTemplateRepository>();
            IocHelper.Register<IInspectionTypeRepository, InspectionTypeRepository>();
        }

        /// <summary>
        /// The main API's client (over IRequestHelper) under its interfaces, and the web API's proxies.
        /// </summary>
        private static void RegisterServerAccess()
        {
            IocHelper.Register<IRequestHelper, RequestHelper>();
            IocHelper.Get<IRequestHelper>().InactiveShopErrorCodeReturned += (s, e) => IocHelper.Get<IApp>().KillApp(KillAppReason.InactiveShop);
            IocHelper.Register<ITypesAndTemplatesClient, CM4LibraryMobileClient>(false);
            IocHelper.Register<IEstimateJobClient, CM4LibraryMobileClient>(false);
            IocHelper.Register<ISharedInspectionsClient, CM4LibraryMobileClient>(false);
            IocHelper.Register<IWebInvocator, WebInvocator>();
            IocHelper.Register(typeof(IWebInterop), typeof(WebInvocator).Assembly.GetType("WellaVik.Common.Shared.Interops.WebInterop", true));
            IocHelper.Register<IAppointmentWebService, AppointmentWebServiceProxy>();
            IocHelper.Register<ICreateOrderWebService, CreateOrderWebServiceProxy>();
            IocHelper.Register<ICustomerSearchWebService, CustomerSearchWebServiceProxy>();
            IocHelper.Register<IOffersWebService, OffersWebServiceProxy>();
            IocHelper.Register<IOrderHistoryWebService, OrderHistoryWebServiceProxy>();
            IocHelper.Register<IOrderTypesWebService, OrderTypeWebServiceProxy>();
            IocHelper.Register<IPlateRecognizerApiWebService, PlateRecognizerApiWebServiceProxy>();
            IocHelper.Register<IRealTimeNotificationsWebService, RealTimeNotificationsWebServiceProxy>();
            IocHelper.Register<ITowerStatusWebService, TowerStatusWebServiceProxy>();
            IocHelper.Register<IVehicleInfoWebService, VehicleInfoWebServiceProxy>();
            IocHelper.Register<IVersionWebService, VersionWebServiceProxy>();
            IocHelper.Register<IWarrantyWebService, WarrantyWebServiceProxy>();
            IocHelper.RegisterInstance(new HubProxy(IocHelper.Get<IMessageBus>()));
            IocHelper.RegisterInstance<IHubProxy>(IocHelper.Get<HubProxy>());
            IocHelper.Register<IHubClientManager, HubClientManager>();
        }

        /// <summary>
        /// Every interface of the query stack (010) with its one implementation, many of them
        /// internal, so they are found by reflection.
        /// </summary>
        private static void RegisterQueryServices()
        {
            const string queryStack = "WellaVik.Business.Inspections.QueryStack";
            var types = typeof(IHandleMessage<>).Assembly.GetTypes().Where(x => x.Namespace != null && x.Namespace.StartsWith(queryStack)).ToList();
            foreach (var service in types.Where(x => x.IsInterface))
            {
                var implementations = types.Where(x => x.IsClass && !x.IsAbstract && !x.IsGenericTypeDefinition && service.IsAssignableFrom(x)).ToList();
                if (implementations.Count > 1)
                {
                    throw new InvalidOperationException(service + " has more than one implementation");
                }

                if (implementations.Count == 1)
                {
                    IocHelper.Register(service, implementations[0]);
                }
            }
        }

        /// <summary>
        /// Every view model, new on each Get; MainViewModel is one shared instance.
        /// </summary>
        private static void RegisterViewModels()
        {
            foreach (var viewModel in typeof(ViewModelBase).Assembly.GetTypes().Where(x => typeof(ViewModelBase).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition))
            {
                IocHelper.Register(viewModel, viewModel, false);
            }

            IocHelper.RegisterInstance(new MainViewModel());
            IocHelper.Register<INotificationViewModelFactory, NotificationViewModelFactory>(false);
        }

        /// <summary>
        /// One instance of each command handler of the Core assembly, subscribed for all its messages
        /// (two of them subscribe to static events when built, so each is built once). A handler
        /// whose services are missing is logged and left out. Then the hub's lifecycle, and GoProLogic,
        /// which connects saved cameras as they come in reach from now on.
        /// </summary>
        private static void SubscribeCommandHandlers()
        {
            var bus = IocHelper.Get<IMessageBus>();
            var handlers = typeof(IHandleMessage<>).Assembly.GetTypes()
                .Where(x => x.IsClass && !x.IsAbstract && !x.IsGenericTypeDefinition && !typeof(ViewModelBase).IsAssignableFrom(x))
                .Where(x => x.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHandleMessage<>) && typeof(CommandBase).IsAssignableFrom(i.GetGenericArguments()[0])));
            foreach (var handlerType in handlers)
            {
                try
                {
                    bus.Subscribe(IocHelper.Get(handlerType, null));
                }
                catch (Exception ex)
                {
                    LogHelper.WarnException(handlerType.Name + " is not subscribed", ex);
                }
            }

            bus.Subscribe(IocHelper.Get<HubLifecycleHandler>());
            IocHelper.RegisterType<GoProLogic>(true);
            IocHelper.Get<GoProLogic>();
        }

        #endregion
    }
}
