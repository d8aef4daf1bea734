// Stand-in for the app's REST server. Start: dotnet run --project stubs/BellaTroApi
BellaTroApi.ApiServer.Build(args).Run();
