/*
 * UI tests drive the app through the goals tab. Each test pairs a couple and signs one partner in.
 * It then reaches the goals page and taps, types and refreshes through the visual tree, checking
 * labels, alerts and the database. AbreMetas reaches MetasCasalPage from MainPage's tab bar, and
 * AbreDetalhe waits for a goal card by title and opens its detail page, so they are called in that
 * order after sign-in. Goals set up with CriaMeta do not go through the UI, so a page already on
 * screen only shows them after a refresh.
 */
using Melnolix.SDK.Controls;
using Melnolix.SDK.UI;
using Xunit;

namespace Melnolix.Tests;

/// <summary>Jobs 18–23: the couple's goals and deposits.</summary>
public class MetasTests : TesteDoApp
{
    async Task AbreMetas()
    {
        // Taps the image named tabMetas inside the first TabbarView on MainPage; the wait after it
        // blocks until navigation has really reached the goals page.
        await Ui(() => Toca(Todos<TabbarView>(Pagina<MainPage>())[0].FindByName<Image>("tabMetas")));
        await EsperaPagina<MetasCasalPage>();
    }

    /// <summary>The goal cards' titles (the cards are the goals list's children).</summary>
    List<string> Objetivos() => Todos<Frame>(Todos<MetasDoCasalView>(App.CurrentPage)[0]).Where(f => f.BackgroundColor == Colors.White)
        .Select(f => Todos<Label>(f)[0].Text).ToList();

    async Task AbreDetalhe(string objetivo)
    {
        // The card must be listed before it can be tapped, so this polls Objetivos until the title
        // shows up.
        await Espera(() => Objetivos().Contains(objetivo), objetivo);
        // The tap lands on the title label's third ancestor, the card view that carries the tap
        // handler, not on the label itself.
        await Ui(() => Toca((View)Todos<Label>(Todos<MetasDoCasalView>(App.CurrentPage)[0]).First(l => l.Text == objetivo).Parent.Parent.Parent));
        await EsperaPagina<DetalheMetaPage>();
    }

    [Fact]
    public async Task Metas_do_casal_listadas_ou_o_aviso_de_nenhuma()
    {
        var (ela, _) = await CasalPareado();
        await Entra(ela);
        await AbreMetas();
        // With no goals yet, the empty view must become visible before its title text is checked.
        await Espera(() => Todos<EmptView>(App.CurrentPage).Single().IsVisible, "empty view");
        Assert.Equal("Nenhuma meta cadastrada", await Ui(() => Todos<EmptView>(App.CurrentPage).Single().TitleText));

        await CriaMeta(ela, "Viagem", 1000, 250);
        // The goal was created outside the UI, so the list is reloaded by setting IsRefreshing
        // instead of reopening the page.
        await Ui(() => Todos<RefreshView>(App.CurrentPage)[0].IsRefreshing = true);
        await Espera(() => Objetivos().SequenceEqual(["Viagem"]), "goal listed");
        // Labels may carry plain Text or FormattedText, so both are read to collect every visible
        // string on the card.
        var textos = await Ui(() => Todos<Label>(Todos<MetasDoCasalView>(App.CurrentPage)[0]).Select(l => l.Text ?? l.FormattedText?.ToString()).ToList());
        // CriaMeta was given a total of 1000 and 250 saved, so the card is expected to show 250 /
        // 1000 and 25%.
        Assert.Contains("25%", textos);
        Assert.Contains("250 / 1000", textos);
        Assert.False(await Ui(() => Todos<EmptView>(App.CurrentPage).Single().IsVisible));
    }

    [Fact]
    public async Task Criar_meta_pelo_formulario_e_o_parceiro_tambem_a_ve()
    {
        var (ela, ele) = await CasalPareado();
        await Entra(ela);
        await AbreMetas();
        await Ui(() => Toca(Todos<BannerDivisorView>(App.CurrentPage)[0]));
        await EsperaPagina<CriarMetaCasalPage>();

        // Runs the whole fill-and-submit sequence on the UI thread and blocks on Wait, so each
        // call finishes before the next alert is awaited.
        void Preenche(string objetivo, DateTime limite) => Ui(() =>
        {
            var pagina = Pagina<CriarMetaCasalPage>();
            Digita(Todos<EntryView>(pagina)[0], objetivo);
            Digita(pagina.FindByName<EntryView>("txtValorTotal"), "500000");
            Digita(pagina.FindByName<EntryView>("txtValorPoupar"), "50000");
            Todos<PickerItemsView>(pagina)[0].SelectedItem = 30;
            pagina.FindByName<PickerDateView>("pickerDataLimite").SelectedDate = limite;
            Clica(Botao(pagina, "Criar"));
        }).Wait();

        // An empty objective is tried first, then a deadline of today, and each must raise its own
        // validation alert before the valid form goes through.
        Preenche("", DateTime.Today.AddMonths(6));
        await EsperaLinha("ALERT: Aviso | Objetivo não pode ser vazio.");
        Preenche("Casa nova", DateTime.Today);
        await EsperaLinha("ALERT: Aviso | DataLimite deve ser uma data futura.");
        Preenche("Casa nova", DateTime.Today.AddMonths(6));
        await EsperaLinha("ALERT: Aviso | Confirma a criação da meta?");
        await EsperaPagina<MetasCasalPage>();
        await Espera(() => Objetivos().SequenceEqual(["Casa nova"]), "new goal listed");
        await AbreDetalhe("Casa nova");
        // Checks that the earlier deadline error text is not carried over onto the detail page.
        Assert.False(await Ui(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "DataLimite deve ser uma data futura.")));

        // The goal is read through the partner's couple id, so both partners must share it.
        var meta = Banco.Com(() => Banco.Metas.Single(m => m.CasalId == CasalDe(ele)));
        // The typed 500000 and 50000 are expected back as 5000 and 500, a factor of 100, along
        // with the 30-day reminder and the chosen deadline.
        Assert.Equal((5000m, 500m, 30, DateTime.Today.AddMonths(6)), (meta.ValorTotal, meta.ValorPoupar, meta.DiasLembrete, meta.DataLimite));
    }

    [Fact]
    public async Task Detalhe_da_meta_mostra_lancamentos_e_lembretes()
    {
        var (ela, ele) = await CasalPareado();
        await CriaMeta(ela, "Viagem", 1000, 250);
        await Entra(ela);
        await AbreDetalhe("Viagem");

        var pagina = await Ui(() => Pagina<DetalheMetaPage>());
        // The reminders block loads after the page appears, so the test waits for its header
        // before reading any labels.
        await Espera(() => Todos<Label>(pagina).Any(l => l.Text == "Lembretes:" && l.IsVisible), "reminders");
        var textos = await Ui(() => Todos<Label>(pagina).Select(l => l.Text).ToList());
        Assert.Contains("Viagem", textos);
        // The single deposit of 250 from CriaMeta shows up as a line for the depositor and as 250
        // points.
        Assert.Contains("Ana poupou R$ 250,00", textos);
        Assert.Contains("250 pts", textos);
        // Every 30 days from its creation up to 90 days on: 2 reminders, the first paid by the deposit.
        Assert.Equal([true, false], await Ui(() => ((MetasDoCasalViewModel)pagina.BindingContext).StatusLancamentos.Select(s => s.Paid).ToList()));
        Assert.Contains("Poupado", textos);
    }

    [Fact]
    public async Task Novo_lancamento_atualiza_os_totais_e_os_pontos()
    {
        var (ela, _) = await CasalPareado();
        await CriaMeta(ela, "Viagem", 1000);
        await Entra(ela);
        await AbreDetalhe("Viagem");
        // On the detail page the first BannerDivisorView opens the form for a new deposit.
        await Ui(() => Toca(Todos<BannerDivisorView>(App.CurrentPage)[0]));
        await EsperaPagina<NovoLancamentoMetaPage>();

        // Submitting the empty form must not navigate away and must show the error text instead.
        await Ui(() => Clica(Botao(Pagina<NovoLancamentoMetaPage>(), "Criar")));
        await Espera(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Preenha todos os campos"), "error text");

        await Ui(() =>
        {
            var campos = Todos<EntryView>(Pagina<NovoLancamentoMetaPage>());
            // Typing 10000 counts as 100 here: against the total of 1000 the remaining amount
            // becomes R$ 900,00 and the points 100.
            Digita(campos[0], "10000");
            Digita(campos[1], "Primeiro depósito");
            Clica(Botao(Pagina<NovoLancamentoMetaPage>(), "Criar"));
        });
        await EsperaPagina<DetalheMetaPage>();
        await Espera(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Falta: R$ 900,00"), "totals");
        Assert.Contains("Pontos: 100", await Ui(() => Todos<Label>(App.CurrentPage).Select(l => l.Text).ToList()));

        // Pops back to MainPage and forces a refresh so the ranking there picks up the new points.
        await Ui(() => App.Window.Page.Navigation.PopAsync());
        await EsperaPagina<MainPage>();
        await Ui(() => Todos<RefreshView>(App.CurrentPage)[0].IsRefreshing = true);
        await Espera(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Pontos: 100"), "ranking points");
    }

    [Fact]
    public async Task Remover_meta_e_remover_lancamento()
    {
        var (ela, _) = await CasalPareado();
        await CriaMeta(ela, "Viagem", 1000, 250);
        await CriaMeta(ela, "Carro", 1000);
        await Entra(ela);
        await AbreDetalhe("Viagem");

        // Swiping the only deposit card asks for confirmation; once it is gone, the remaining
        // amount goes back to the full R$ 1.000,00.
        await Ui(() => Desliza(Todos<CardDetalheMetaView>(App.CurrentPage).Single()));
        await EsperaLinha("ALERT: Remover | Deseja realmente remover este lançamento?");
        await Espera(() => !Todos<CardDetalheMetaView>(App.CurrentPage).Any(), "deposit gone");
        await Espera(() => Todos<Label>(App.CurrentPage).Any(l => l.Text == "Falta: R$ 1.000,00"), "totals");

        // Removing the goal asks for confirmation and returns to MainPage, where only the second
        // goal, Carro, must remain.
        await Ui(() => Clica(Botao(App.CurrentPage, "Remover meta")));
        await EsperaLinha("ALERT: Remover a meta | Deseja realmente apagar a meta selecionada?");
        await EsperaPagina<MainPage>();
        await Espera(() => !Todos<Label>(App.CurrentPage).Any(l => l.Text == "Viagem") && Todos<Label>(App.CurrentPage).Any(l => l.Text == "Carro"), "goal gone");
        // Checks the database too, so the goal is really deleted and not just hidden.
        Assert.Equal(["Carro"], Banco.Com(() => Banco.Metas.Where(m => m.CasalId == CasalDe(ela)).Select(m => m.Objetivo).ToList()));
    }
}
