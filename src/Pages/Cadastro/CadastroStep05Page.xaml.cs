namespace Melnolix.Pages.Cadastro;
public partial class CadastroStep05Page : ContentPage
{
    private readonly ViewModels.CadastroViewModel _cadastroView;

    public CadastroStep05Page() : this(Provider.ServicesProvider.GetService<ViewModels.CadastroViewModel>())
    {
    }

    public CadastroStep05Page(ViewModels.CadastroViewModel cadastroView)
    {
        InitializeComponent();
        // Passo das atividades do tempo livre, lidas da API pelo view model compartilhado.
        cadastroView.Step = 5;
        BindingContext = _cadastroView = cadastroView;
    }

    private void Atividade_OnCheckedChanged(object sender, CheckedChangedEventArgs e)
    {
        // A marcação já chegou à Atividade pela binding; refaz o texto "a;b;c" das escolhidas.
        _cadastroView.UpdateTextosSelecionados();
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PushAsync(new CadastroStep06Page());
    }

    private async void Pular_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PushAsync(new CadastroStep06Page());
    }
}
