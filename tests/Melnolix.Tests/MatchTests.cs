using Melnolix.Api;
using Melnolix.Services.SignalR;
using Xunit;

namespace Melnolix.Tests;

/// <summary>Job 48: the match game, Ana on the app and Bruno through the app's own MatchService.</summary>
public class MatchTests : TesteDoApp
{
    [Fact]
    public async Task Jogo_do_match_com_o_parceiro()
    {
        var (ela, ele) = await CasalPareado();
        await Entra(ela);
        var partidas = await Servidores.Partidas();
        var conexoesAntes = partidas.Conexoes.Count;

        await Ui(() => Toca(Rotulo(Pagina<MainPage>(), "🎲")));
        await EsperaPagina<MatchGame>();
        await EsperaLinha("ALERT: Error | Seu amor ainda não entrou no jogo.");
        Assert.Equal("Aguardando a outra pessoa...", await Ui(() => Todos<Label>((View)Todos<CollectionView>(App.CurrentPage)[0].EmptyView)[0].Text));

        // Bruno plays through the app's own client.
        var bruno = new MatchService();
        List<string> opcoesDele = null, resultadoDele = null;
        bruno.OnItemsReceived += itens => opcoesDele = itens;
        bruno.OnMatchResultReceived += itens => resultadoDele = itens;
        await bruno.InitializeAsync();
        await bruno.Connect(PessoaDe(ele), PessoaDe(ela));

        await EsperaLinha("TOAST: Seu amor conectou");
        var jogo = await Ui(() => Pagina<MatchGame>());
        await Espera(() => jogo.Items.Count == 10 && opcoesDele != null, "options");
        Assert.Equal(opcoesDele, jogo.Items.Select(i => i.Texto));

        await Ui(() => Clica(jogo.FindByName<Button>("btnFinalizar")));
        await EsperaLinha("ALERT: Aviso | Você precisa selecionar 3 opções");
        await Ui(() =>
        {
            var grade = Todos<CollectionView>(jogo)[0];
            // A second tap on the last-tapped option unpicks it; a fourth pick is refused.
            foreach (var opcao in new[] { "Jantar fora", "Cinema", "Noite de jogos", "Noite de jogos", "Piquenique", "Viagem curta" })
                grade.SelectedItem = jogo.Items.First(i => i.Texto == opcao);
        });
        Assert.Equal(["Jantar fora", "Cinema", "Piquenique"], jogo.Items.Where(i => i.IsSelected).Select(i => i.Texto));

        await Ui(() => Clica(jogo.FindByName<Button>("btnFinalizar")));
        foreach (var opcao in new[] { "Cinema", "Piquenique", "Viagem curta" })
            await bruno.SelectItem(PessoaDe(ele), opcao);
        // The app's picks and Bruno's reach the server in either order, and so may the common ones.
        await Espera(() => resultadoDele != null && App.Output.Any(l => l is "ALERT: Resultado | Deu o Match: Cinema, Piquenique" or "ALERT: Resultado | Deu o Match: Piquenique, Cinema"), "the match");
        Assert.Equal(["Cinema", "Piquenique"], resultadoDele.Order());

        // Another round with nothing in common.
        await Ui(() => Clica(jogo.FindByName<Button>("btnFinalizar")));
        foreach (var opcao in new[] { "Show de música", "Dia de spa", "Viagem curta" })
            await bruno.SelectItem(PessoaDe(ele), opcao);
        await EsperaLinha("ALERT: Nenhum Match | Nenhum Match.");

        // A menu page over the game and back: the game connects and joins again.
        await Ui(() => ((ViewModels.AppShellViewModel)App.Window.Page.BindingContext).NavigateToQuemSomosCommand.Execute(null));
        await EsperaPagina<QuemSomosPage>();
        await Espera(() => partidas.Conexoes.Count == conexoesAntes + 1, "the app's connection closed");
        await Ui(() => App.Window.Page.Navigation.PopAsync());
        await EsperaPagina<MatchGame>();
        await Espera(() => App.Output.Count(l => l == "TOAST: Seu amor conectou") == 2, "joined again");

        // Leaving the page stops its connection for good.
        await Ui(() => App.Window.Page.Navigation.PopAsync());
        await EsperaPagina<MainPage>();
        await Espera(() => partidas.Conexoes.Count == conexoesAntes + 1, "the app's connection closed");
        await Task.Delay(1500);
        Assert.Equal(conexoesAntes + 1, partidas.Conexoes.Count);
        await bruno.Disconnect();
    }
}
