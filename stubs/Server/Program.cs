// Stand-in for the app's back-ends; start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
WellaVik.Stubs.Server.ServerApp.Build(args).Run();
