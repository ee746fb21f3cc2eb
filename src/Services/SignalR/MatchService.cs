using Microsoft.AspNetCore.SignalR.Client;

namespace Melnolix.Services.SignalR;

public class MatchService
{
    private HubConnection? _connection;

    public event Action<List<string>> OnMatchResultReceived;
    public event Action<List<string>> OnItemsReceived;
    public event Action<string> OnError;
    public event Action<string> OnConnectionStateChanged;
    public event Action OnPartnerConnected;

    /// <summary>
    /// Must finish before Connect, SelectItem or Disconnect is called, since those dereference
    /// _connection.
    /// </summary>
    public async Task InitializeAsync()
    {
        _connection = new HubConnectionBuilder()
            .WithUrl((Environment.GetEnvironmentVariable("MELNOLIX_MATCH_URL") ?? "https://match-api.example") + "/matchHub")
            .WithAutomaticReconnect()
            .Build();

        // Register event handlers
        _connection.On<List<string>>("ReceiveMatchResult", matches =>
        {
            OnMatchResultReceived?.Invoke(matches);
        });

        _connection.On<List<string>>("ReceiveItems", items =>
        {
            OnItemsReceived?.Invoke(items);
        });

        _connection.On<string>("Error", message =>
        {
            OnError?.Invoke(message);
        });

        _connection.On("PartnerConnected", () =>
        {
            OnPartnerConnected?.Invoke();
        });
        // Closed fires once automatic reconnect gives up or the connection stops. A connection lost
        // with an error is restarted after a second; a stop made by Disconnect comes with no error
        // and ends the connection.
        _connection.Closed += async (error) =>
        {
            OnConnectionStateChanged?.Invoke("Desconectado");
            if (error == null)
                return;
            await Task.Delay(1000);
            await _connection.StartAsync();
        };

        _connection.Reconnecting += error =>
        {
            OnConnectionStateChanged?.Invoke("Reconectando");
            return Task.CompletedTask;
        };

        _connection.Reconnected += connectionId =>
        {
            OnConnectionStateChanged?.Invoke("Conectado");
            return Task.CompletedTask;
        };

       
        
        await _connection.StartAsync();
        // Reported only after StartAsync succeeds; if it throws, the exception reaches the caller
        // and no state is raised.
        OnConnectionStateChanged?.Invoke("Conectado");
    }

    public async Task Connect(string clientId, string partnerId)
    {
        try
        {
            // Joining is skipped silently unless the connection is currently Connected.
            if (_connection.State == HubConnectionState.Connected)
            {
                await _connection.InvokeAsync("Connect", clientId, partnerId);
            }
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
    }

    public async Task Disconnect()
    {
        try
        {
            if (_connection.State == HubConnectionState.Connected)
            {
                await _connection.StopAsync();
            }
        }
        catch (Exception e)
        {
           
            throw;
        }
    }

    public async Task SelectItem(string clientId, string selectedItem)
    {
        try
        {
            // Unlike Connect, this does not check the state; an invoke on a closed connection
            // throws, is sent to Sentry and reaches the caller.
            await _connection.InvokeAsync("SelectItem", clientId, selectedItem);
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
            throw;
        }
    }
}
