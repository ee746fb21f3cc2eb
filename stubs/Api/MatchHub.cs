// Stand-in for the match game's SignalR hub: two partners who name each other get the same
// options, each picks 3, and both then get the picks they share.
using Microsoft.AspNetCore.SignalR;

namespace Melnolix.Api;

/// <summary>The players, keyed by their person id: the app reconnects without calling Connect again.</summary>
public class Partidas
{
    public class Jogador
    {
        public string ConexaoId { get; set; }
        public string ParceiroId { get; set; }
        public List<string> Escolhas { get; } = new();
    }

    public Dictionary<string, Jogador> Jogadores { get; } = new();

    /// <summary>The hub's open connections.</summary>
    public HashSet<string> Conexoes { get; } = new();
}

public class MatchHub(Partidas partidas, Banco banco) : Hub
{
    public const int EscolhasPorJogador = 3;

    public override Task OnConnectedAsync()
    {
        lock (partidas) partidas.Conexoes.Add(Context.ConnectionId);
        return base.OnConnectedAsync();
    }

    public override Task OnDisconnectedAsync(Exception exception)
    {
        lock (partidas) partidas.Conexoes.Remove(Context.ConnectionId);
        return base.OnDisconnectedAsync(exception);
    }

    public async Task Connect(string clientId, string partnerId)
    {
        Partidas.Jogador parceiro;
        lock (partidas)
        {
            partidas.Jogadores[clientId] = new Partidas.Jogador { ConexaoId = Context.ConnectionId, ParceiroId = partnerId };
            parceiro = partnerId != null && partidas.Jogadores.TryGetValue(partnerId, out var p) && p.ParceiroId == clientId ? p : null;
        }

        if (string.IsNullOrEmpty(partnerId))
        {
            await Clients.Caller.SendAsync("Error", "Conecte-se com o seu amor para jogar.");
            return;
        }
        if (parceiro == null)
        {
            await Clients.Caller.SendAsync("Error", "Seu amor ainda não entrou no jogo.");
            return;
        }

        var conexoes = new[] { Context.ConnectionId, parceiro.ConexaoId };
        await Clients.Clients(conexoes).SendAsync("PartnerConnected");
        await Clients.Clients(conexoes).SendAsync("ReceiveItems", banco.Dados.OpcoesJogo);
    }

    public async Task SelectItem(string clientId, string selectedItem)
    {
        List<string> comuns = null;
        string[] conexoes = null;
        lock (partidas)
        {
            if (!partidas.Jogadores.TryGetValue(clientId, out var jogador))
                return;
            jogador.ConexaoId = Context.ConnectionId;
            if (jogador.Escolhas.Count < EscolhasPorJogador && !jogador.Escolhas.Contains(selectedItem))
                jogador.Escolhas.Add(selectedItem);

            if (partidas.Jogadores.TryGetValue(jogador.ParceiroId ?? "", out var parceiro)
                && jogador.Escolhas.Count == EscolhasPorJogador && parceiro.Escolhas.Count == EscolhasPorJogador)
            {
                comuns = jogador.Escolhas.Intersect(parceiro.Escolhas).ToList();
                conexoes = [jogador.ConexaoId, parceiro.ConexaoId];
                // A new round starts with the next picks.
                jogador.Escolhas.Clear();
                parceiro.Escolhas.Clear();
            }
        }

        if (comuns != null)
            await Clients.Clients(conexoes).SendAsync("ReceiveMatchResult", comuns);
    }
}
