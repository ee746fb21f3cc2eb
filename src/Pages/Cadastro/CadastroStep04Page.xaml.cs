/*
 * Fourth screen of a multi-step registration flow: it takes a shared registration view model,
 * marks it as step 4 and binds it, then moves to step five. Both the continue and skip handlers
 * push the same next page. Five tap handlers each open a modal popup with a title and explanatory
 * text for one love language.
 */
using Mopups.Services;
using Melnolix.Pages.Cadastro;
using Melnolix.Pages.Popups;
using System.Runtime.CompilerServices;

namespace Melnolix.Pages.Cadastro;
public partial class CadastroStep04Page : ContentPage
{
	/// <summary>
	/// Resolves the view model from the app's service provider, so the page can be built without
	/// arguments.
	/// </summary>
	public CadastroStep04Page() : this(Provider.ServicesProvider.GetService<ViewModels.CadastroViewModel>())
	{
	}
	public CadastroStep04Page(ViewModels.CadastroViewModel cadastroView)
	{
        InitializeComponent();
        // The step is set before BindingContext is assigned, so bindings see step 4 when they
        // first evaluate.
        cadastroView.Step = 4;
        BindingContext = cadastroView;
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        // The next page is built with its parameterless constructor, so it resolves its view model
        // from the service provider as well.
        await Shell.Current.Navigation.PushAsync(new CadastroStep05Page());
    }

    private void palavras_Tapped(object sender, TappedEventArgs e)
    {
        // The popup push is not awaited, so the handler returns right away while the popup opens.
        MopupService.Instance.PushAsync(new InfoModalPopup("Palavras de afirmação","Expressar amor e apreço por meio de palavras encorajadoras, elogios e agradecimentos.\nExemplos: dizer \"eu te amo\", elogiar as qualidades e conquistas do parceiro, deixar bilhetes ou mensagens carinhosas.\n"));
    }

    private void tempo_Tapped(object sender, TappedEventArgs e)
    {
        MopupService.Instance.PushAsync(new InfoModalPopup("Qualidade de Tempo", "Demonstrar amor dedicando tempo exclusivo e atenção total ao parceiro.\nExemplos: ter conversas significativas, fazer atividades juntos, planejar encontros ou viagens especiais.\n"));
    }

    private void toque_Tapped(object sender, TappedEventArgs e)
    {
        MopupService.Instance.PushAsync(new InfoModalPopup("Toque Físico", "Expressar amor através de contato físico e afeição.\nExemplos: abraçar, beijar, segurar as mãos, dar carinhos e massagens.\nIdentificar a(s) linguagem(ns) do amor predominante(s) do seu parceiro pode ajudar a fortalecer o relacionamento, permitindo que ambos se sintam mais amados e valorizados."));
    }

    private void atos_Tapped(object sender, TappedEventArgs e)
    {
        MopupService.Instance.PushAsync(new InfoModalPopup("Atos de serviços", "Mostrar amor realizando ações úteis e práticas para ajudar o parceiro.\nExemplos: fazer tarefas domésticas, cozinhar uma refeição especial, cuidar de algo que o parceiro acha estressante.\n"));
    }

    private void presentes_Tapped(object sender, TappedEventArgs e)
    {
        MopupService.Instance.PushAsync(new InfoModalPopup("Presentes", "Expressar amor através de presentes significativos que mostram que você estava pensando no parceiro.\nExemplos: dar um presente de aniversário, trazer um souvenir de uma viagem, surpreender com um presente sem motivo especial.\n"));
    }

    private async  void Pular_Clicked(object sender, EventArgs e)
    {
        // Skipping navigates exactly as the continue button does.
        await Shell.Current.Navigation.PushAsync(new CadastroStep05Page());
    }
}
