// Stand-in for the app's servers: `dotnet run --project stubs/Api -- --urls http://127.0.0.1:5080`.
// In memory: every account and record is gone when it stops.
Melnolix.Api.Servidor.Criar(args).Run();
