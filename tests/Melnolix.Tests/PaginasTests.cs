using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Melnolix.Tests;

public class PaginasTests : TesteDoApp
{
    [Fact]
    public async Task Toda_pagina_do_app_e_criada_como_o_app_a_cria()
    {
        var (ela, _) = await CasalPareado();
        await Entra(ela);

        var criadas = await Ui(() =>
        {
            var servicos = App.Window.Handler.MauiContext.Services;
            var rotas = (IEnumerable<string>)typeof(Routing).GetMethod("GetRouteKeys", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)!.Invoke(null, null);
            // The app never navigates to "parceirosMelnolix": it builds ParceirosPage with its list (below).
            var paginas = rotas.Where(r => r != "parceirosMelnolix").Select(rota => (Page)Routing.GetOrCreateContent(rota, servicos)).ToList();

            var usuario = Melnolix.App.GetUserContext();
            var wish = new WishListViewModel(servicos.GetRequiredService<Services.Interfaces.IWishService>(), usuario.User.PessoaId);
            paginas.AddRange(new Page[]
            {
                new AppShell(), new UnauthenticatedAppShell(), new MatchGame(), new NavegadorWebView("https://conta.example"),
                new ArtigoDetalhePage(new Artigo { Id = "a1", Titulo = "T", CorpoArtigo = "### T\ntexto" }),
                new FornecerFeedBackPage(true, "#Bug"), new ParceirosPage([new Categoria { Descricao = "C", Parceiros = [] }]),
                new Pages.Vacilos.MelnolixExplicaPage("v1"), new AddWishItemPage(wish),
                new Pages.Cadastro.CadastroStep02Page(), new Pages.Cadastro.CadastroStep03Page(), new Pages.Cadastro.CadastroStep04Page(),
                new Pages.Cadastro.CadastroStep05Page(), new Pages.Cadastro.CadastroStep06Page(), new Pages.Cadastro.CadastroStep07Page(),
                new Pages.Popups.OnboardingPopUp(), new Pages.Popups.AguardePopup(), new Pages.Popups.FeedbackContentPopup(),
                new Pages.Popups.InfoModalPopup("Título", "Texto")
            });
            return paginas.Select(p => p.GetType()).ToHashSet();
        });

        var todas = typeof(Melnolix.App).Assembly.GetTypes().Where(t => typeof(Page).IsAssignableFrom(t) && !t.IsAbstract);
        Assert.Empty(todas.Where(t => !criadas.Contains(t)));
    }
}
